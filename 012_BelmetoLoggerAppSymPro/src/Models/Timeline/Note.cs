/*
 * Represents a user's note on the timeline: Title is the formatted TimeStamp and Text is a
 * shortened note plus a localized user line. StartDate follows TimeStamp, while EndDate and
 * DurationInSeconds are stored separately.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;
using static Belmeto.LoggerApp.SymPro.Properties.Resources;
using Belmeto.PortalStrings;
using System;
using System.Collections.Generic;

#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    public class Note : ITimelineElement
    {
        #region Constructor
        public Note()
        {
        }
        #endregion
        #region Properties - Public
        public ItemTypeEnum ItemType
        {
            get
            {
                return ItemTypeEnum.LoggerNotes;
            }
        }
        public int NoteID { get; set; }
        public DateTime TimeStamp { get; set; }
        public string Note1 { get; set; }
        public string Username { get; set; }
        public string Title
        {
            get { return this.TimeStamp.ToString(Strings.DateTimeInputFormat); }
        }
        public string Text
        {
            get
            {
                string newNote = this.Note1;
                // Counts lines by splitting on the newline character only, so a note with no
                // newline counts as one line.
                int length = this.Note1.Split(new string[] { "\n" }, StringSplitOptions.None).Length;
                // With three lines or fewer only length matters: a 150-character single line
                // becomes its first 100 characters plus "...".
                if (newNote.Length > 100 && length <= 3)
                {
                    newNote = newNote.Substring(0, 100) + "...";
                }
                else if (length > 3)
                {
                    // With more than three lines, the first three are kept and "..." is appended,
                    // so five 10-character lines give a 35-character result; a result over 100
                    // characters is cut again to 100 plus "...".
                    string[] first3Lines = this.Note1.Split(new string[] { "\n" }, StringSplitOptions.None);
                    newNote = first3Lines[0] + "\n" + first3Lines[1] + "\n" + first3Lines[2] + "...";
                    if (newNote.Length > 100)
                    {
                        newNote = newNote.Substring(0, 100) + "...";
                    }
                }
                List<string> text = new List<string>();
                text.Add(newNote);
                // The user line is the localized User label followed by the Username.
                text.Add(App.GetUIString(PortalString.User, false) + ": " + this.Username);
                return string.Join("\n", text.ToArray());
            }
        }
        public System.DateTime StartDate
        {
            get { return this.TimeStamp; }
        }
        public System.DateTime EndDate { get; set; }
        public double DurationInSeconds { get; set; }
        #endregion
    }
}
