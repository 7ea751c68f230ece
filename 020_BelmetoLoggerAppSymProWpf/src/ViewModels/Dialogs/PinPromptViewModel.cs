/*
 * Drives the modal prompt that asks for a connected logger's PIN. The constructor stores the site
 * and subscribes to the logger's info updates so the attempts text is re-read. It fills the
 * site-name and serial labels, shows the lockout or incorrect-PIN state, and listens for
 * DeviceDisconnected messages. AuthenticateCommand passes the entered PIN to the logger's Unlock
 * and reports any error. It then decides from the site's state: while authentication is still
 * required it clears the PIN and shows the error; otherwise it saves the PIN to the data store and
 * closes the prompt. Uninitialize removes the DeviceDisconnected registration.
 */
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using System;
using System.Linq;
using System.Windows.Input;
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class PinPromptViewModel : BaseViewModel
    {
        /// <summary>
        /// Used only to log the lockout message against the site number.
        /// </summary>
        protected readonly IMessageLogger Messagelogger;
        private string _ErrorPrefix;
        private bool _Lockedout;
        private string _LockoutMessage;
        private string _LoggerDetails;
        private string _LoggerSerialNumber;
        /// <summary>
        /// Nullable so an empty entry can be told apart from a value; null makes Authenticate show
        /// PinPromptRequired.
        /// </summary>
        private uint? _Pin;
        private ISymPROSite _SymPROSite;
        private RelayCommand _AuthenticateCommand;
        public string ModalControl { get; private set; }
        public string Title { get; private set; }
        /// <summary>
        /// firstAttemptFailed decides whether the IncorrectPIN prefix shows when the prompt first
        /// opens.
        /// </summary>
        public PinPromptViewModel(bool firstAttemptFailed, ISymPROSite site, IMessageLogger messageLogger)
        {
            SymPROSite = site;
            Messagelogger = messageLogger;

            if (SymPROSite.HasLogger())
            {
                // Error is computed from the logger descriptor, so this handler only raises
                // PropertyChanged("Error") to make the view re-read the attempts count.
                SymPROSite.ConnectedDevices.Logger.UpdateLoggerInfo += OnUpdateLoggerInfo;
            }

            ModalControl = "PinPrompt";
            Title = App.GetUIString("PinPromptTitle", false);
            // Example: the localized "Site" label, a space, then the site's display name.
            LoggerDetails = $"{App.GetUIString("Site", false)} {SymPROSite.GetDisplayName()}";
            LoggerSerialNumber = $"{App.GetUIString("PinPromptLoggerSN", false)}{SymPROSite.ConnectedDevices.Logger.Descriptor.SerialWithModel}";
            ShowAuthenticationError(site, firstAttemptFailed);
            MessengerInstance.Register<ISymPROSite>(this, MessengerType.DeviceDisconnected, HandleDeviceDisconnected);
        }

        private void OnUpdateLoggerInfo(object s, EventArgs e)
        {
            RaisePropertyChanged("Error");
        }

        /// <summary>
        /// A non-null site closes the prompt only if its display name matches this prompt's site. A
        /// null site closes it only when no site in the manager still has this display name.
        /// </summary>
        private void HandleDeviceDisconnected(ISymPROSite site)
        {
            if (site != null)
            {
                //make sure this is the device being prompted for
                if (site.GetDisplayName() == SymPROSite.GetDisplayName())
                {
                    SymProAppContext.Instance.ClosePinPrompt();
                }
            }
            else if (SymProAppContext.Instance.SymPROSiteManager.AllSites.FirstOrDefault(s => s.GetDisplayName() == SymPROSite.GetDisplayName()) == null)
            {
                //Logger was removed from SymPROSites. Close prompt.
                SymProAppContext.Instance.ClosePinPrompt();
            }
        }

        /// <summary>
        /// Unregisters with the same token and handler that were used in the constructor.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<ISymPROSite>(this, MessengerType.DeviceDisconnected, HandleDeviceDisconnected);
        }

        public string Error
        {
            get
            {
                // Example: 3 attempts left formats PinPromptAttempts with 3; exactly 1 gives the
                // last-attempt text; 0 is formatted like any other count.
                if (SymPROSite.ConnectedDevices.Logger.Descriptor.AttemptsRemaining != 1)
                    return string.Format(App.GetUIString("PinPromptAttempts", false), SymPROSite.ConnectedDevices.Logger.Descriptor.AttemptsRemaining);

                return App.GetUIString("PinPromptLastAttempt", false);
            }
        }

        public string ErrorPrefix
        {
            get { return _ErrorPrefix; }
            set
            {
                if (value == _ErrorPrefix)
                    return;

                _ErrorPrefix = value;
                RaisePropertyChanged("ErrorPrefix");
            }
        }

        public bool LockedOut
        {
            get { return _Lockedout; }
            set
            {
                if (value == _Lockedout)
                    return;

                _Lockedout = value;
                RaisePropertyChanged("LockedOut");
            }
        }

        public string LockOutMessage
        {
            get { return _LockoutMessage; }

            set
            {
                if (value == _LockoutMessage)
                    return;

                _LockoutMessage = value;
                RaisePropertyChanged("LockOutMessage");
            }
        }

        public string LoggerDetails
        {
            get { return _LoggerDetails; }
            set
            {
                if (value == _LoggerDetails)
                    return;

                _LoggerDetails = value;
                RaisePropertyChanged("LoggerDetails");
            }
        }

        public string LoggerSerialNumber
        {
            get { return _LoggerSerialNumber; }
            set
            {
                if (value == _LoggerSerialNumber)
                    return;

                _LoggerSerialNumber = value;
                RaisePropertyChanged("LoggerSerialNumber");
            }
        }

        public uint? PIN
        {
            get { return _Pin; }
            set
            {
                if (value == _Pin)
                    return;

                _Pin = value;
                RaisePropertyChanged("PIN");
            }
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

        public ICommand AuthenticateCommand
        {
            get
            {
                if (_AuthenticateCommand != null)
                {
                    return _AuthenticateCommand;
                }

                _AuthenticateCommand = new RelayCommand(Authenticate);
                return _AuthenticateCommand;
            }
        }

        /// <summary>
        /// Unlock exceptions do not end the method; after reporting them, the outcome is judged
        /// from the site's authentication state.
        /// </summary>
        private void Authenticate()
        {
            if (!this.PIN.HasValue)
            {
                // No Unlock call is made without a PIN; only the error prefix changes.
                ErrorPrefix = App.GetUIString("PinPromptRequired", false);
                return;
            }

            try
            {
                // Unlock is called synchronously on the command's thread, and the UI waits until
                // it returns.
                SymPROSite.ConnectedDevices.Logger.Unlock(this.PIN.Value);
            }
            catch (GppiException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (SymComException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorAuthenticating", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }

            // Check if we failed.
            if (SymPROSite.AuthenticationRequired())
            {
                // Clearing the PIN empties the entry box, and the next attempt starts without a
                // value.
                this.PIN = null;
                ShowAuthenticationError(this.SymPROSite, true);
                return;
            }

            // Update PIN entry in database if present.
            if (SymPROSite.HasDataStore())
            {
                // The PIN is saved only after a successful unlock and only when the site has a
                // data store.
                SymPROSite.DataStore.UpdateSitePropertyPin((int?)(this.PIN.Value));
            }

            // Reached only on success; failures return early and leave the prompt open.
            SymProAppContext.Instance.ClosePinPrompt();
        }

        /// <summary>
        /// A lockout takes precedence: it sets LockedOut, formats the day count into the message
        /// and logs it, leaving ErrorPrefix unchanged. For example, 2 lockout days gives
        /// PinPromptLockout formatted with 2. This method never sets LockedOut back to false.
        /// </summary>
        internal void ShowAuthenticationError(ISymPROSite site, bool failedAttempt)
        {
            byte lockoutDays = site.ConnectedDevices.Logger.Descriptor.LockoutDays;
            if (lockoutDays > 0)
            {
                LockedOut = true;
                LockOutMessage = string.Format(App.GetUIString("PinPromptLockout", false), lockoutDays);
                Messagelogger.LogInfoMessage(site.CommonDescriptor.Identification.SiteNumber, this.LockOutMessage);
                return;
            }
            // With no lockout, a failed attempt shows the IncorrectPIN prefix; otherwise the
            // prefix is cleared.
            ErrorPrefix = failedAttempt ? App.GetUIString("IncorrectPIN", false) : string.Empty;
        }

    }
}
