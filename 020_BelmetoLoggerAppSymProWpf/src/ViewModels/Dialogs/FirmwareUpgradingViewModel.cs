using System;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// The firmware upgrade of a site's logger or iPack: the user picks a firmware file, the
    /// connected devices manager sends it, and the result is shown.
    /// </summary>
    public class FirmwareUpgradingViewModel : BaseViewModel
    {
        private readonly ISymPROSite _site;
        private readonly bool _isIPack;
        private readonly ICommand _closeCommand;
        private string _filePath = string.Empty;
        private string _status = string.Empty;
        private double _progress;
        private RelayCommand _browseCommand;
        private RelayCommand _upgradeCommand;
        private RelayCommand _closeDialogCommand;

        public event EventHandler FirmwareUpgradingViewModelClosed;

        public FirmwareUpgradingViewModel(ISymPROSite site, bool isIPack, ICommand closeCommand)
        {
            _site = site;
            _isIPack = isIPack;
            _closeCommand = closeCommand;
            ModalControl = "FirmwareUpgrading";
            Title = App.GetUIString(isIPack ? "IPackFirmwareUpgrade" : "LoggerFirmwareUpgrade");
        }

        public string ModalControl { get; }

        public string Title { get; }

        public string FilePath
        {
            get => _filePath;
            set
            {
                _filePath = value;
                RaisePropertyChanged(nameof(FilePath));
            }
        }

        public string Status
        {
            get => _status;
            set
            {
                _status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// The share of the firmware sent, in percent, as the connected devices manager reports it.
        /// </summary>
        public double Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                RaisePropertyChanged(nameof(Progress));
            }
        }

        public ICommand BrowseCommand => _browseCommand ?? (_browseCommand = new RelayCommand(OnBrowse));

        public ICommand UpgradeCommand => _upgradeCommand ?? (_upgradeCommand = new RelayCommand(async () => await UpgradeAsync()));

        public ICommand CloseCommand => _closeDialogCommand ?? (_closeDialogCommand = new RelayCommand(OnClose));

        private void OnBrowse()
        {
            var search = _isIPack ? Resources.IPackFWSearch : Resources.LoggerFWSearch;
            var dialog = new CommonDialog
            {
                InitialDirectory = UserSettings.FirmwareFilePath.Value,
                DefaultExtension = search,
                Title = Title
            };
            dialog.Filter.Add(new FilterEntry(Resources.FirmwareFiles, search));
            if (dialog.ShowOpen())
            {
                FilePath = dialog.FileName;
            }
        }

        /// <summary>
        /// Sends the chosen firmware file; the site view expects the device to disconnect and
        /// reconnect while it restarts.
        /// </summary>
        public async Task UpgradeAsync()
        {
            if (!File.Exists(FilePath))
            {
                Status = string.Format(App.GetUIString("FileNotFound"), FilePath);
                return;
            }
            OnLoading(App.GetUIString("UpdatingFirmware"));
            var devices = _site.ConnectedDevices;
            devices.FirmwareProgress += OnFirmwareProgress;
            devices.FirmwareStatusUpdate += OnFirmwareStatusUpdate;
            try
            {
                var failed = await devices.UpdateFirmwareAsync(FilePath, false, _isIPack);
                Status = failed ? _site.ConnectedDevices.ErrorUpdatingFirmwareMessage : App.GetUIString("FirmwareUpdateComplete");
                App.AnalyticsMonitor.TrackFeature(_isIPack ? "IPack.FirmwareUpgrade" : "Logger.FirmwareUpgrade");
            }
            catch (Exception ex)
            {
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorUpdatingFirmware"), ex.Message),
                    App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
            }
            finally
            {
                devices.FirmwareProgress -= OnFirmwareProgress;
                devices.FirmwareStatusUpdate -= OnFirmwareStatusUpdate;
                OnLoadingComplete();
            }
        }

        private void OnFirmwareProgress(uint? percent, bool isFWUploading, bool isRebooting)
        {
            if (percent.HasValue)
            {
                Progress = percent.Value;
            }
        }

        private void OnFirmwareStatusUpdate(string message, bool summaryMessage)
        {
            Status = App.GetUIString(message);
        }

        private void OnClose()
        {
            _closeCommand?.Execute(null);
            FirmwareUpgradingViewModelClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
