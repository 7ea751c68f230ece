/*
 * Backs a dialog for editing how a site is reached remotely: destination host, phone number,
 * protocol mode, PIN, and the keep-alive and skip-download flags. The constructor fills the bound
 * properties from the site's data store descriptor when a site with a data store is given;
 * otherwise it starts in primary mode. The save, connect-only and save-and-connect commands copy
 * the bound values into one shared RemoteSettingsDescriptor before handing it to the app context,
 * so that descriptor only picks up edits when a command runs. Transfer start and complete messages
 * are forwarded to the base class loading handlers.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class RemoteSettingsViewModel : BaseViewModel
    {
        private bool _keepAlive;
        private bool _skipDownload;
        private String _destinationHost;
        private String _phoneNumber;
        private ConnectionProtocol _remoteMode;
        private String _pin;
        private Boolean _advanced;
        /// <summary>
        /// True when the dialog was opened without a site; ConnectAsync passes it on to the app
        /// context.
        /// </summary>
        private bool _newConnection;
        private string _displayName;
        private ISymPROSite SymProSite { get; }
        public string ModalControl { get; set; }
        /// <summary>
        /// Working descriptor created once per dialog and updated in place by every command; the
        /// app context receives this same instance each time.
        /// </summary>
        private RemoteSettingsDescriptor RemoteSettings { get; }
        public RemoteSettingsViewModel(ISymPROSite symProSite)
        {
            // Registers for both transfer messages with this instance as recipient, so loading
            // feedback reaches the dialog while a connection runs.
            MessengerInstance.Register<string>(this, MessengerType.TransferStart, HandleLoading);
            MessengerInstance.Register<bool>(this, MessengerType.TransferComplete, HandleLoadingComplete);

            SymProSite = symProSite;
            NewConnection = (symProSite == null);
            ModalControl = "RemoteSettings";
            RemoteSettings = new RemoteSettingsDescriptor();
            // Short-circuit evaluation keeps HasDataStore from being called when symProSite is
            // null.
            if (!NewConnection && symProSite.HasDataStore())
            {
                var dsRemoteSettings = SymProSite.DataStore.Descriptor.RemoteSettings;
                DestinationHost = dsRemoteSettings.DestinationHost;
                KeepAlive = dsRemoteSettings.KeepAlive;
                SkipDownload = dsRemoteSettings.SkipDownload;
                PhoneNumber = dsRemoteSettings.PhoneNumber;
                RemoteMode = (ConnectionProtocol)dsRemoteSettings.RemoteMode;
                // The PIN is held as text for binding and is parsed back into a number when a
                // command runs.
                Pin = dsRemoteSettings.Pin.ToString();
                DisplayName = SymProSite.GetDisplayName();
                // Copies the stored settings into the working descriptor, so fields this dialog
                // never writes back keep their stored values.
                dsRemoteSettings.CopyPropertiesTo(RemoteSettings);
            }
            else
            {
                // Sets the view property and the descriptor together so both agree on primary mode
                // before any command runs.
                RemoteMode = ConnectionProtocol.Primary;
                RemoteSettings.RemoteMode = (short)ConnectionProtocol.Primary;
            }
        }
        public bool KeepAlive
        {
            get { return _keepAlive; }
            set
            {
                if (value == _keepAlive) return;
                _keepAlive = value;
                RaisePropertyChanged();
            }
        }
        public bool SkipDownload
        {
            get { return _skipDownload; }
            set
            {
                if (value == _skipDownload) return;
                _skipDownload = value;
                RaisePropertyChanged();
            }
        }
        public string DestinationHost
        {
            get { return _destinationHost; }
            set
            {
                if (value == _destinationHost) return;
                _destinationHost = value;
                RaisePropertyChanged();
            }
        }
        public string PhoneNumber
        {
            get { return _phoneNumber; }
            set
            {
                if (value == _phoneNumber) return;
                _phoneNumber = value;
                RaisePropertyChanged();
            }
        }
        public ConnectionProtocol RemoteMode
        {
            get { return _remoteMode; }
            set
            {
                if (value == _remoteMode) return;
                _remoteMode = value;
                RaisePropertyChanged();
            }
        }
        public string Pin
        {
            get { return _pin; }
            set
            {
                if (value == _pin) return;
                _pin = value;
                RaisePropertyChanged();
            }
        }

        public bool Advanced
        {
            // The getter ignores _advanced and reports whether the global advanced modes include
            // nrgbeta; the setter only stores the value and raises a change notification.
            get { return ViewModelLocator.AdvancedModeStatic.AdvancedModes.Any(x => x.Code == BELMETOAdvancedMode.nrgbeta); }
            set
            {
                if (value == _advanced) return;
                _advanced = value;
                RaisePropertyChanged();
            }
        }
        public bool NewConnection
        {
            get { return _newConnection; }
            set
            {
                if (value == _newConnection) return;
                _newConnection = value;
                RaisePropertyChanged();
            }
        }
        public string DisplayName
        {
            get { return _displayName; }
            set
            {
                if (value == _displayName) return;
                _displayName = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Reports false when there is no site, which is always the case for a new connection.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (SymProSite == null || !SymProSite.IsConnected) return false;
                return true;
            }
        }
        private RelayCommand _saveCommand;

        /// <summary>
        /// Each command is created on first access and reused after that.
        /// </summary>
        public ICommand SaveCommand => _saveCommand
                                       ?? (_saveCommand = new RelayCommand(SaveRemoteSettings));
        private RelayCommand _saveAndConnectCommand;

        public ICommand SaveAndConnectCommand => _saveAndConnectCommand
                                                 ?? (_saveAndConnectCommand = new RelayCommand(async () => await ConnectAsync(true)));
        private RelayCommand _cancelCommand;

        public ICommand CancelCommand => _cancelCommand
                                         ?? (_cancelCommand = new RelayCommand(OnCancelCommand));
        /// <summary>
        /// Close the dialog.
        /// </summary>
        private void OnCancelCommand()
        {
            SymProAppContext.Instance.CloseModalDialog();
        }
        private RelayCommand _connectCommand;

        public ICommand ConnectCommand => _connectCommand
            ?? (_connectCommand = new RelayCommand( async () => await OnConnectOnlyAsync() ));
        /// <summary>
        /// Connect using the settings without saving the settings.
        /// </summary>
        public async Task OnConnectOnlyAsync()
        {
            RemoteSettings.DestinationHost = DestinationHost;
            await ConnectAsync();
        }
        /// <summary>
        /// Connect to the remote site.
        /// </summary>
        internal async Task ConnectAsync(bool saveSettings = false)
        {
            // TryParse gives null for empty or non-numeric text and for values above
            // Int32.MaxValue; for example, "1234" becomes 1234.
            int parsed;
            if (Int32.TryParse(Pin, out parsed))
            {
                RemoteSettings.Pin = (uint?)parsed;
            }
            else
            {
                RemoteSettings.Pin = null;
            }
            // Every bound value except the phone number is written into the descriptor right
            // before connecting, so the context sees the current edits.
            RemoteSettings.DestinationHost = DestinationHost;
            RemoteSettings.RemoteMode = (short)RemoteMode;
            RemoteSettings.KeepAlive = KeepAlive;
            RemoteSettings.SkipDownload = SkipDownload;
            // Only GppiException is caught and shown as a communication error; any other exception
            // propagates to the awaiting command lambda.
            try
            {
                // A null SymProSite together with NewConnection true is what the context receives
                // for a dialog opened without a site.
                await SymProAppContext.Instance.ConnectAsync(SymProSite, RemoteSettings, NewConnection, saveSettings);
            }
            catch (GppiException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
        }
        /// <summary>
        /// Save the remote settings.
        /// </summary>
        private void SaveRemoteSettings()
        {
            // Same PIN conversion as ConnectAsync: text that does not parse as an Int32 is stored
            // as null.
            int parsed;
            if (Int32.TryParse(Pin, out parsed))
            {
                RemoteSettings.Pin = (uint?)parsed;
            }
            else
            {
                RemoteSettings.Pin = null;
            }
            RemoteSettings.DestinationHost = DestinationHost;
            RemoteSettings.RemoteMode = (short)RemoteMode;
            RemoteSettings.KeepAlive = KeepAlive;
            RemoteSettings.SkipDownload = SkipDownload;

            // Saves without connecting; for a new connection the site passed is null.
            SymProAppContext.Instance.SaveRemoteSettings(SymProSite, RemoteSettings);
        }
        /// <summary>
        /// Loading message from the component.
        /// </summary>
        private void HandleLoading(string str)
        {
            OnLoading(str);
        }
        /// <summary>
        /// Done loading message from the component.
        /// </summary>
        private void HandleLoadingComplete(bool isComplete)
        {
            // A false completion flag leaves the loading state as it is.
            if (isComplete) OnLoadingComplete();
        }
    }
}
