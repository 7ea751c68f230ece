/*
 * Holds one user note: an ID, a time stamp, the user name and the note text.
 */
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class Note
    {
        private int _NoteID;
        private DateTime _TimeStamp;
        private string _Username;
        private string _Note;

        public Note()
        {

        }

        public int NoteID
        {
            get { return _NoteID; }
            set { _NoteID = value; }
        }

        public DateTime TimeStamp
        {
            get { return _TimeStamp; }
            set { _TimeStamp = value; }
        }

        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        /// <summary>
        /// The text is exposed as Note1 because C# does not allow a member to share the name of its
        /// enclosing class, Note. It reads and writes the _Note field.
        /// </summary>
        public string Note1
        {
            get { return _Note; }
            set { _Note = value; }
        }
    }
}
