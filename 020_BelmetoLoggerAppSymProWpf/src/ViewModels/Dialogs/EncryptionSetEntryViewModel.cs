/*
 * Backs the modal dialog where a user enters and confirms a password that is written to a logger
 * for a given site. The view binds Password and RetypePassword, then runs ValidatePasswordCommand.
 * That command checks both fields, sets busy text through the messenger, and awaits
 * WritePasswordAsync, which passes the password and SymPROSite to the shared app context. On
 * success it runs CloseCommand. Write failures are shown through the app context instead of
 * propagating, and the busy visibility message is sent with true whether the write succeeds or
 * fails.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    using GalaSoft.MvvmLight.Command;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using Belmeto.SymProCommon;
    using System;
    using System.Windows.Input;

    public class EncryptionSetEntryViewModel: BaseViewModel 
    {
       private ISymPROSite _SymPROSite;

       public string ModalControl { get; private set; }

       public string Title
       {
          get;
          private set;
       }

       public EncryptionSetEntryViewModel(ISymPROSite site)
       {
          // Names the modal control the host displays for this view model; Title comes from the
          // localized UI strings.
          ModalControl = "EncryptionSetEntry";
          Title = App.GetUIString("EncryptionTitle");
          SymPROSite = site;
       }

       public ISymPROSite SymPROSite
       {
          get
          {
             return _SymPROSite;
          }
          set
          {
             _SymPROSite = value;
             RaisePropertyChanged("SymPROSite");
          }

       }


       private string _Password;
       public string Password
       {
          get
          {
             return _Password;
          }
          set
          {
             // Equal values return early so bindings are not notified when nothing changed; string
             // equality compares content, so assigning an identical password raises nothing.
             if (value == _Password)
                return;
             _Password = value;
             RaisePropertyChanged("Password");
          }
       }

       private string _RetypePassword;
       public string RetypePassword
       {
          get
          {
             return _RetypePassword;
          }
          set
          {
             if (value == _RetypePassword)
                return;
             _RetypePassword = value;
             RaisePropertyChanged("RetypePassword");
          }
       }

       private string _Error;
       public string Error
       {
          get
          {
             return _Error;
          }
          set
          {
             if (value == _Error)
                return;
             _Error = value;
             RaisePropertyChanged("Error");
          }
       }

        
        /// <summary>
        /// Created on first read and reused afterwards, so every binding gets the same command
        /// instance.
        /// </summary>
        private RelayCommand _ValidatePasswordCommand;
        public ICommand ValidatePasswordCommand
        {
            get
            {
                if (_ValidatePasswordCommand != null)
                {
                    return _ValidatePasswordCommand;
                }

                _ValidatePasswordCommand = new RelayCommand(OnValidatePassword);
                return _ValidatePasswordCommand; 
}
        }

        /// <summary>
        /// Declared async void because it is the RelayCommand target; the awaited write sits inside
        /// try so its exceptions are reported instead of escaping the void method.
        /// </summary>
        public async void OnValidatePassword()
       {
            App.AnalyticsMonitor.TrackFeature("Logger.EncryptionSet");
       
            // Null means the field was never set by the binding; an empty string passes this check
            // and is caught by the length test below.
            if (Password == null || RetypePassword == null)
          {
             (SymProAppContext.Instance).ShowMessageBox(App.GetUIString("ValidatePasswordRetype"));
             return;
          }

          // Comparison is ordinal and case-sensitive, so "abc" and "ABC" show the match message.
          if (Password != RetypePassword)
          {
              (SymProAppContext.Instance).ShowMessageBox(App.GetUIString("ValidatePasswordMatch"));
             return;
          }

          // Only reached with two equal non-null strings, so an empty pair ends in the length
          // message in the else branch.
          if (Password.Length >= 1)
          {
             try
             {
                MessengerInstance.Send<string>(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicatorText); 
                await WritePasswordAsync(Password);
                  
                // Runs only if the await completed without throwing, so the dialog stays open
                // after a failed write.
                CloseCommand.Execute(null);
             }
             catch (Exception ex)
             {
                (SymProAppContext.Instance).ShowError(ex, string.Format(App.GetUIString("ErrorWritingPWToLog"), ex.Message),
                   App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));

             }
             finally
             {
                // Runs after both success and failure.
                MessengerInstance.Send<Boolean>(true, MessengerType.BusyIndicatorVisibility); 
             }
          }
          else
             (SymProAppContext.Instance).ShowMessageBox(App.GetUIString("ValidatePasswordLength"));
       }


       public async System.Threading.Tasks.Task WritePasswordAsync(string password)
       {
          // Sets the busy text again; OnValidatePassword, the only caller, has already set it.
          MessengerInstance.Send<string>(App.GetUIString("SavingToLogger"), MessengerType.BusyIndicatorText);
          await (SymProAppContext.Instance).WritePasswordToLoggerAsync(SymPROSite, password);
       }

        /// <summary>
        /// Builds a new command on every read; executing it sends true on the busy visibility
        /// message and asks the app context to close the modal dialog.
        /// </summary>
        public ICommand CloseCommand
       {
          get
          {
             return new RelayCommand(() => { MessengerInstance.Send<Boolean>(true, MessengerType.BusyIndicatorVisibility); (SymProAppContext.Instance).CloseModalDialog(); });
          }
       }


    }
}
