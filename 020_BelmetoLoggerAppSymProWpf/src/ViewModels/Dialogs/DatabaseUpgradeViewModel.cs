using System;
using System.Collections.Generic;
using System.Linq;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// View model for the upgrade prompt. It has two modes: the upgrade offer, or a warning about
    /// newer files.
    /// </summary>
    public class DatabaseUpgradeViewModel : BaseViewModel
    {
        private bool _displayCancelButton = false;
        private bool _displayUpgradeMessages = false;
        private bool _displayOkButton = false;

        List<string> _sites;

        public string ModalControl { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// Display a warning that there are newer versions of files than anticipated by the application. 
        /// This indicates that new features will be unavailable.
        /// </summary>
        public bool DisplayNewerVersionWarning { get; set; }

        /// <summary>
        /// Display the cancel button for the upgrade message.
        /// </summary>
        public bool DisplayCancelButton
        {
            get { return _displayCancelButton; }
            set
            {
                // Setters only raise change notifications when the value actually changes, so
                // repeated progress events do not cause extra refreshes.
                if (value != _displayCancelButton)
                {
                    _displayCancelButton = value;
                    RaisePropertyChanged("DisplayCancelButton");
                }
            }
        }

        /// <summary>
        /// Display the paragraphs about upgrading and backup up. These paragraphs are not necessary if displaying the warning about new versions.
        /// </summary>
        public bool DisplayUpgradeMessages
        {
            get { return _displayUpgradeMessages; }
            set
            {
                if (value != _displayUpgradeMessages)
                {
                    _displayUpgradeMessages = value;
                    RaisePropertyChanged("DisplayUpgradeMessages");
                }
            }
        }

        /// <summary>
        /// Display the OK button when displaying the newer database warning and when the upgrade is complete.
        /// </summary>
        public bool DisplayOkButton
        {
            get { return _displayOkButton; }
            set
            {
                if (value != _displayOkButton)
                {
                    _displayOkButton = value;
                    RaisePropertyChanged("DisplayOkButton");
                }
            }
        }

        /// <summary>
        /// Flag set to true if the user indicates they would like to perform the upgrade.
        /// </summary>
        public bool Upgrade { get; private set; }

        public DatabaseUpgradeViewModel(IEnumerable<string> sites, bool warnNewer = false)
        {
            // The displayed text lists one site per line until an upgrade starts and replaces it
            // with progress messages.
            SiteFileList = string.Join(Environment.NewLine, sites);
            // The cast gives null if the sites are not a List<string>, and that null is what gets
            // handed to the upgrade call.
            _sites = sites as List<string>;
            ModalControl = "DatabaseUpgrade";
            Title = App.GetUIString("DatabaseUpgrade");
            DisplayNewerVersionWarning = warnNewer;
            // The newer-version warning mode hides the upgrade paragraphs and shows only OK. The
            // upgrade mode shows the paragraphs and waits for Yes or No.
            DisplayUpgradeMessages = !warnNewer;
            DisplayOkButton = warnNewer;

            // The handler subscribes to the app-wide context and is never removed, so the context
            // keeps this instance alive.
            SymProAppContext.Instance.DatabaseUpgraded += Instance_DatabaseUpgraded;
        }

        private void Instance_DatabaseUpgraded(object sender, DatabaseUpgradeEventArgs e)
        {
            // Only the final event swaps Cancel for OK. Every event, including the final one, adds
            // its message as a new line.
            if (e.IsComplete)
            {
                DisplayCancelButton = false;
                DisplayOkButton = true;
            }

            // Update the text in the message area
            SiteFileList += e.Message + "\r\n";
        }

        private string _SiteFileList;

        public string SiteFileList
        {
            get { return _SiteFileList; }
            set
            {
                if(value != _SiteFileList)
                {
                    _SiteFileList = value;
                    RaisePropertyChanged("SiteFileList");
                }
            }
        }

        private RelayCommand _YesCommand;
        public ICommand YesCommand
        {
            get
            {
                if (_YesCommand != null)
                {
                    return _YesCommand;
                }

                _YesCommand = new RelayCommand(OnYesCommandAsync);
                return _YesCommand;
            }
        }

        private async void OnYesCommandAsync()
        {
            // Set before the upgrade starts, so the flag reads true even if the upgrade is
            // cancelled or fails.
            Upgrade = true;

            // Update upgrade message
            SiteFileList = App.GetUIString("DatabaseUpgradeStarting") + "\r\n";
            // The explanatory paragraphs are hidden and Cancel is shown while the upgrade runs.
            // Completion events hide Cancel again.
            DisplayUpgradeMessages = false;
            DisplayCancelButton = true;

            // async void: any exception thrown by the upgrade is not returned to the command's
            // caller.
            await SymProAppContext.Instance.PerformDatabaseUpgradeAsync(_sites, true);
        }

        private RelayCommand _NoCommand;
        public ICommand NoCommand
        {
            get
            {
                if (_NoCommand != null)
                {
                    return _NoCommand;
                }

                _NoCommand = new RelayCommand(OnNoCommand);
                return _NoCommand;
            }
        }

        public void OnNoCommand()
        {
            Upgrade = false;
            SymProAppContext.Instance.CloseModalDialog();
        }

        private RelayCommand _cancelCommand = null;

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>
        /// The cancel command.
        /// </value>
        public ICommand CancelCommand
        {
            get
            {
                if (_cancelCommand != null)
                {
                    return _cancelCommand;
                }

                _cancelCommand = new RelayCommand(OnCancelCommand);
                return _cancelCommand;
            }
        }

        /// <summary>
        /// Called when [cancel command].
        /// </summary>
        private void OnCancelCommand()
        {
            // This only writes a note and raises UpgradeCanceled. Stopping the work is left to
            // whoever handles the event.
            SiteFileList += App.GetUIString("Canceling") + "\r\n";
            RaiseUpgradeCanceledEvent();
        }

        /// <summary>
        /// Occurs when [upgrade canceled event].
        /// </summary>
        internal event System.EventHandler UpgradeCanceled;

        /// <summary>
        /// Raises the upgrade canceled event.
        /// </summary>
        private void RaiseUpgradeCanceledEvent()
        {
            UpgradeCanceled?.Invoke(this, new System.EventArgs());
        }
    }
}
