using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// ViewModel to display comm error messages to the user
    /// </summary>
    public class CommErrorDisplayViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the dialog's bound properties; each setter raises change notification
        /// only when the value actually differs.
        /// </summary>
        private string _Instrument;
        private string _Connection;
        private string _Error;
        private string _AdditionalInfo;
        private string _Handle;
        private string _Command;
        /// <summary>
        /// Starts at 1 so a freshly built dialog describes a single error: the additional
        /// information link shows and the multiple error message stays hidden.
        /// </summary>
        private int _ErrorCount = 1;
        private bool _ShowAdditionalInformation;
        private RelayCommand<Window> _OK;
        private RelayCommand<Window> _AdditionalInformation;

        public CommErrorDisplayViewModel() : base()
        {
        }

        /// <summary>
        /// Sets every field through its property so each one raises its change notification;
        /// ErrorCount keeps its default of 1.
        /// </summary>
        public CommErrorDisplayViewModel(string instrument, string connection, string error, string additionalinfo, string handle, string command) : base()
        {
            Instrument = instrument;
            Connection = connection;
            Error = error;
            AdditionalInfo = additionalinfo;
            Handle = handle;
            Command = command;
        }

        /// <summary>
        /// Gets or sets the instrument information
        /// </summary>
        public string Instrument
        {
            get
            {
                return _Instrument;
            }
            set
            {
                if (_Instrument != value)
                {
                    _Instrument = value;
                    RaisePropertyChanged("Instrument");
                }
            }
        }

        /// <summary>
        /// Gets or sets the connection information
        /// </summary>
        public string Connection
        {
            get
            {
                return _Connection;
            }
            set
            {
                if (_Connection != value)
                {
                    _Connection = value;
                    RaisePropertyChanged("Connection");
                }
            }
        }

        /// <summary>
        /// Gets or sets the error information
        /// </summary>
        public string Error
        {
            get
            {
                return _Error;
            }
            set
            {
                if (_Error != value)
                {
                    _Error = value;
                    RaisePropertyChanged("Error");
                }
            }
        }
        /// <summary>
        /// Gets or sets the additional information
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                return _AdditionalInfo;
            }
            set
            {
                if (_AdditionalInfo != value)
                {
                    _AdditionalInfo = value;
                    RaisePropertyChanged("AdditionalInfo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of errors that exist
        /// </summary>
        public int ErrorCount
        {
            get
            {
                return _ErrorCount;
            }
            set
            {
                if (_ErrorCount != value)
                {
                    // The three derived properties read ErrorCount, so they are re-raised here or
                    // the view keeps showing the old count and visibility.
                    _ErrorCount = value;
                    RaisePropertyChanged("ErrorCount");
                    RaisePropertyChanged("ShowAdditionalInformationLink");
                    RaisePropertyChanged("ShowMultipleErrorMessage");
                    RaisePropertyChanged("MultipleErrorMessage");
                }
            }
        }

        /// <summary>
        /// Gets or sets the handle used for the errors
        /// </summary>
        public string Handle
        {
            get
            {
                return _Handle;
            }
            set
            {
                if (_Handle != value)
                {
                    _Handle = value;
                    RaisePropertyChanged("Handle");
                }
            }
        }

        /// <summary>
        /// Gets or sets the command being used for the errors
        /// </summary>
        public string Command
        {
            get
            {
                return _Command;
            }
            set
            {
                if (_Command != value)
                {
                    _Command = value;
                    RaisePropertyChanged("Command");
                }
            }
        }

        public string MultipleErrorMessage
        {
            get
            {
                // With ErrorCount 3 this gives "3 " followed by the localized
                // MultipleCommErrorMessage text; the number always comes first, so the resource
                // text should read as a suffix.
                return (ErrorCount.ToString() + " " + App.GetUIString("MultipleCommErrorMessage", false));
            }
        }

        /// <summary>
        /// Gets if the multiple error messages should be displayed to the user
        /// </summary>
        public bool ShowMultipleErrorMessage
        {
            get
            {
                // Exactly opposite to ShowAdditionalInformationLink for any count of 1 or more:
                // with 2 or more errors the count message replaces the details link.
                return (ErrorCount > 1);
            }
        }

        public string AdditionalInformationText
        {
            get
            {
                // Link text names the action the next click performs, so it reads "hide" while
                // details are shown.
                if (ShowAdditionalInformation)
                {
                    return (App.GetUIString("HideAdditionalInfo", false));
                }
                else
                {
                    return (App.GetUIString("ShowAdditionalInfo", false));
                }
            }
        }

        /// <summary>
        /// Gets or sets if the additional information should be displayed to the user
        /// </summary>
        public bool ShowAdditionalInformation
        {
            get
            {
                return (_ShowAdditionalInformation);
            }
            set
            {
                // No equality check, unlike the other setters, so both notifications fire on every
                // assignment, even with an unchanged value.
                _ShowAdditionalInformation = value;
                RaisePropertyChanged("ShowAdditionalInformation");
                // AdditionalInformationText depends on this flag and must be re-raised with it.
                RaisePropertyChanged("AdditionalInformationText");
            }
        }

        /// <summary>
        /// Gets if the additional information link should be shown to the user
        /// </summary>
        public bool ShowAdditionalInformationLink
        {
            get
            {
                // Only true for exactly one error; a count of 0 or below hides both the link and
                // the multiple error message.
                return (ErrorCount == 1);
            }
        }

        /// <summary>
        /// Gets the OK button function
        /// </summary>
        public ICommand OK
        {
            get
            {
                // Created once on first access so bindings keep receiving the same command
                // instance.
                if (_OK == null)
                {
                    _OK = new RelayCommand<Window>(OnOk);
                }
                return (_OK);
            }
        }

        /// <summary>
        /// Call function when the OK button is pressed
        /// </summary>
        public void OnOk(Window window)
        {
            try
            {
                // Any exception while closing is replaced by a localized message box and not
                // rethrown.
                CloseWindow(window);
            }
            catch
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("CommErrorCloseWindow", false));
            }
        }

        /// <summary>
        /// Gets the Additional Information link function
        /// </summary>
        public ICommand AdditionalInformation
        {
            get
            {
                if (_AdditionalInformation == null)
                {
                    _AdditionalInformation = new RelayCommand<Window>(OnAdditionalInformation);
                }
                return (_AdditionalInformation);
            }
        }

        /// <summary>
        /// Call function when the Additional Information link is pressed
        /// </summary>
        public void OnAdditionalInformation(Window window)
        {
            // The window parameter is ignored; the command only flips the details flag, which also
            // updates the link text.
            ShowAdditionalInformation = !ShowAdditionalInformation;
        }

        /// <summary>
        /// Close window method
        /// </summary>
        private void CloseWindow(Window window)
        {
            // A null window, for example from a missing command parameter binding, is silently
            // ignored.
            if (window != null)
            {
                window.Close();
            }
        }
    }
}
