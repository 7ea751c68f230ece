/*
 * Drives the modal dialog that sets a new PIN on a site's logger. The user types the PIN twice,
 * and ValidatePINCommand runs OnValidatePIN. That method checks that both entries are present,
 * that they match, that they contain only digits, and that they parse to a nonzero uint. It then
 * shows a loading message, awaits OnWritePinAsync to write the PIN to the logger and update the
 * data store, and closes the dialog. Each failed check shows a localized message box and leaves
 * the dialog open; a mismatch also clears both entries.
 */
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class PINSetEntryViewModel : BaseViewModel
    {
        #region Member Variables
        private ISymPROSite _SymPROSite;
        private string _PIN;
        private string _RetypePIN;
        private string _Error;
        private RelayCommand _ValidatePINCommand;
        #endregion

        #region Public Properties
        /// <summary>
        /// ModalControl and Title are set once in the constructor; their private setters raise no
        /// change notification.
        /// </summary>
        public string ModalControl { get; private set; }
        public string Title { get; private set; }
        #endregion

        #region Constructor
        public PINSetEntryViewModel(ISymPROSite site)
        {
            ModalControl = "PINSetEntry";
            Title = App.GetUIString("PINSetEntryTitle", false);
            this.SymPROSite = site;
        }
        #endregion

        #region Private

        #region Properties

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

        /// <summary>
        /// The PIN is held as text so that non-digit input can be refused with a message rather
        /// than rejected by the binding.
        /// </summary>
        public string PIN
        {
            get { return _PIN; }
            set
            {
                if (value == _PIN)
                    return;

                _PIN = value;
                RaisePropertyChanged("PIN");
            }
        }

        public string RetypePIN
        {
            get { return _RetypePIN; }
            set
            {
                if (value == _RetypePIN)
                    return;

                _RetypePIN = value;
                RaisePropertyChanged("RetypePIN");
            }
        }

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
        #endregion

        #region Methods

        /// <summary>
        /// Created on first access and cached, so every binding gets the same command instance.
        /// </summary>
        public ICommand ValidatePINCommand
        {
            get
            {
                if (_ValidatePINCommand != null)
                {
                    return _ValidatePINCommand;
                }

                _ValidatePINCommand = new RelayCommand(OnValidatePIN);
                return _ValidatePINCommand;
            }
        }

        /// <summary>
        /// This is async void because RelayCommand takes an Action; the awaited write is wrapped in
        /// try/catch so its exceptions are shown here instead of reaching the caller.
        /// </summary>
        public async void OnValidatePIN()
        {
            App.AnalyticsMonitor.TrackFeature("Logger.PINSet");
            // Only null is caught here; empty strings pass this check and the match check, then
            // fail the length check with the numeric message.
            if (PIN == null || RetypePIN == null)
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PINRetype", false));
                return;
            }

            if (PIN != RetypePIN)
            {
                // Clearing both raises PropertyChanged, so the two bound entry fields are emptied
                // before the message appears.
                PIN = null;
                RetypePIN = null;
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PINMismatch", false));
                return;
            }

            bool isNumber = true;
            // Every character must be a digit, so signs, spaces and separators are rejected before
            // the PIN is parsed.
            foreach (char character in PIN)
            {
                isNumber = (isNumber && Char.IsDigit(character));
            }

            // Example: "1234" is all digits and parses to 1234, so it is written; "12a" fails the
            // digit loop and shows PINValidationNumeric.
            if (PIN.Length >= 1 && isNumber)
            {
                // Digit-only text longer than uint can hold fails to parse here; "0" or
                // "000" parse to zero and are refused.
                uint pinValue;
                if (uint.TryParse(PIN, out pinValue) && pinValue > 0)
                {
                    try
                    {
                        this.MessengerInstance.Send(App.GetUIString("SavingToLogger", false), MessengerType.ShowLoading);
                        // The write is awaited so CloseCommand and HideLoading run after it
                        // finishes.
                        await OnWritePinAsync(pinValue);
                        CloseCommand.Execute(null);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from the write or the close shows its message, and the
                        // dialog stays open for another try.
                        SymProAppContext.Instance.ShowMessageBox(ex.Message);
                    }
                    finally
                    {
                        // Runs after success and after failure; on success CloseCommand has
                        // already sent HideLoading, so it is sent twice.
                        this.MessengerInstance.Send(true, MessengerType.HideLoading);
                    }
                }
                else
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PINValidationValue", false));
                    return;
                }
            }
            else
            {
                SymProAppContext.Instance.ShowMessageBox(App.GetUIString("PINValidationNumeric", false));
                return;
            }
        }

        public async Task OnWritePinAsync(uint pin)
        {
            // OnWritePinAsync sends its own ShowLoading message as well as the one from
            // OnValidatePIN, so a direct call also shows the indicator.
            this.MessengerInstance.Send(App.GetUIString("SavingToLogger", false), MessengerType.ShowLoading);

            // If this write throws, the data store is not touched and the exception reaches the
            // caller.
            await SymProAppContext.Instance.WritePinToLoggerAsync(SymPROSite, pin);

            // Only sites with a data store are updated; the stored PIN property is passed null
            // after the logger write.
            if (SymPROSite.HasDataStore())
            {
                SymPROSite.DataStore.UpdateSitePropertyPin(null);
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each get; it hides the loading indicator and then closes
        /// the modal dialog.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        this.MessengerInstance.Send(true, MessengerType.HideLoading);
                        SymProAppContext.Instance.CloseModalDialog();
                    }
                    );
            }
        }
        #endregion
        #endregion
    }
}
