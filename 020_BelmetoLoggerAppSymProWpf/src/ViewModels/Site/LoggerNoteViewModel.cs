/*
 * Backs a modal dialog that either creates a new site note or edits an existing one. One
 * constructor wraps an existing note in edit mode, and the other builds a blank note at a given
 * time in create mode. DisplayEditor then opens the LoggerNoteEdit window with this object as its
 * data context. The window's command calls OnNoteCommand, which on acceptance shifts the time
 * stamp by the site's time-zone offset, copies the note into the repository type, and adds or
 * updates it in the site's data store. In either case it closes the window.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Timeline;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    class LoggerNoteViewModel: BaseViewModel
    {
        private LoggerNoteEdit _EditModal;
        private readonly ISymPROSite _Site;
        private readonly NoteType _NoteType;

        /// <summary>
        /// Set by whichever constructor runs, and decides whether OnNoteCommand adds the note or
        /// updates it.
        /// </summary>
        private enum NoteType { NewNote, EditExisting}

        public LoggerNoteViewModel(Note n, ISymPROSite site)
        {
            Note = n;
            _Site = site;
            _NoteType = NoteType.EditExisting;
            WindowTitle = App.GetUIString("EditNote");
        }

        public LoggerNoteViewModel(ISymPROSite site,DateTime initialDateTime)
        {
            _Site = site;
            Note = new Note{TimeStamp = initialDateTime, Username = string.Empty, Note1 = string.Empty};
            _NoteType = NoteType.NewNote;
            WindowTitle = App.GetUIString("NoteCreate");
        }

        /// <summary>
        /// Created on the first read of NoteCommand and reused after that.
        /// </summary>
        private RelayCommand<bool> _NoteCommand;
        public ICommand NoteCommand
        {
            get
            {
                if (_NoteCommand != null)
                {                    
                    return _NoteCommand;
                }

                _NoteCommand = new RelayCommand<bool>(OnNoteCommand);
                return _NoteCommand;
            }
        }

        public void OnNoteCommand(bool acceptChanges)
        {
            if (acceptChanges)
            {
                // Subtracts the site's offset in hours from the edited time, so with an offset of
                // 2, 14:00 is stored as 12:00. The view model's own Note is changed as well, not
                // just the copy built below.
                Note.TimeStamp = Note.TimeStamp.AddHours(-1 * (double) _Site.CommonDescriptor.Location.TimeZoneOffset);

                var n = new Belmeto.Logger.Repository.SymphoniePro.Types.Note
                        {
                            TimeStamp = Note.TimeStamp,
                            Note1 = Note.Note1,
                            NoteID = Note.NoteID,
                            Username = Note.Username
                        };

                switch (_NoteType)
                {
                    
                    case NoteType.NewNote:
                        _Site.DataStore.Add(n);
                        break;
                    case NoteType.EditExisting:
                        _Site.DataStore.UpdateNote(n);
                        break;
                }

                _Site.RefreshLastKnownEquipmentInfo();
            }
            // Runs whether or not changes were accepted, so DisplayEditor must have opened the
            // window before this command fires.
            _EditModal.Close();
        }

        public void DisplayEditor()
        {            

            _EditModal = new LoggerNoteEdit {Owner = Application.Current.MainWindow, DataContext = this};
            // Blocks until the window closes.
            _EditModal.ShowDialog();

        }

        public Note Note { get; set; }

        public string WindowTitle { get; private set; }

        
    }
}
