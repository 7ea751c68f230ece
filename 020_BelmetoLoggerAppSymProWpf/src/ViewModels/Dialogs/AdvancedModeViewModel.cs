/*
 * Manages the list of enabled advanced modes for a settings dialog. The user types a mode code,
 * and the add command parses it into BELMETOAdvancedMode and appends it, or for
 * ENABLEALLEXPERTMODES fills the list with the enum values except nrgfullaccess; it also switches
 * the matching user settings on. The remove command reverses the setting and drops the entry.
 * After each change the list is swapped for a new collection instance, which is stored in the
 * shared advanced-modes container, logged and broadcast with the AdvancedModeChange token.
 * IsRestartRequired and the restart command let the view offer a relaunch after the tunnel mode is
 * removed.
 */
using System;
using System.Runtime.CompilerServices;
using GalaSoft.MvvmLight.Messaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Communication.SymphoniePro;
using MessageLogger = Belmeto.LoggerApp.Diagnostics.MessageLogger;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class AdvancedModeViewModel : BaseViewModel
    {
        private readonly IUserSettingsWrapper _userSettingsWrapper;
        private readonly IMessenger _messenger;
        private readonly IAdvancedModesContainer _advancedModesContainer;
        private readonly IMessageLogger _messagelogger;
        /// <summary>
        /// Backing list for AdvancedModes; both commands edit or filter it and then pass a fresh
        /// copy through the property setter.
        /// </summary>
        private ObservableCollection<AdvancedMode> _advancedModes;
        /// <summary>
        /// Fixed to "AdvancedMode" by the constructor, while Title comes from the UI string
        /// resources.
        /// </summary>
        public string ModalControl { get; }

        public string Title { get; }

        /// <summary>
        /// Starts with an empty list; the null container and messenger fall back in the full
        /// constructor to SymProAppContext.Instance and the base class's MessengerInstance.
        /// </summary>
        public AdvancedModeViewModel()
            : this(
                new ObservableCollection<AdvancedMode>(),
                new MessageLogger(),
                null,
                null,
                new UserSettingsWrapper()
                )
        {

        }

        /// <summary>
        /// Convenience overloads; each one ends in the five-argument constructor with a new
        /// UserSettingsWrapper.
        /// </summary>
        public AdvancedModeViewModel(ObservableCollection<AdvancedMode> advancedModes, IMessageLogger messageLogger, IAdvancedModesContainer advancedModesContainer)
           : this(
                 advancedModes,
                messageLogger,
                advancedModesContainer,
                null,
                new UserSettingsWrapper()
                )
        {
        }

        public AdvancedModeViewModel(ObservableCollection<AdvancedMode> advancedModes, IMessageLogger messageLogger, IAdvancedModesContainer advancedModesContainer, IMessenger messenger)
            : this(
                advancedModes,
           messageLogger,
           advancedModesContainer,
           messenger,
           new UserSettingsWrapper())
        {
        }

        /// <summary>
        /// Every dependency except userSettingsWrapper has a fallback for null; both commands use
        /// the settings wrapper unguarded, so it must be non-null.
        /// </summary>
        public AdvancedModeViewModel(ObservableCollection<AdvancedMode> advancedModes, IMessageLogger messageLogger, IAdvancedModesContainer advancedModesContainer, IMessenger messenger, IUserSettingsWrapper userSettingsWrapper)
        {
            ModalControl = "AdvancedMode";
            Title = App.GetUIString("AdvModesManageTitle");
            _userSettingsWrapper = userSettingsWrapper;
            _messagelogger = messageLogger ?? new MessageLogger();
            _advancedModes = advancedModes ?? new ObservableCollection<AdvancedMode>();
            _advancedModesContainer = advancedModesContainer ?? SymProAppContext.Instance;
            _messenger = messenger ?? MessengerInstance;
            _isRestartRequired = false;
        }

        public ObservableCollection<AdvancedMode> AdvancedModes
        {
            get { return _advancedModes; }
            set
            {
                // This is a reference check, so only a different collection instance raises the
                // change; that is why both commands build a new ObservableCollection instead of
                // handing back the edited one.
                if (value == _advancedModes)
                {
                    return;
                }

                _advancedModes = value;

                // Goes through HasRecords so its change notification fires; the getter itself
                // reads the list directly.
                HasRecords = _advancedModes.Any();

                RaisePropertyChanged(nameof(AdvancedModes));
            }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set
            {
                if (value == _code)
                {
                    return;
                }

                // Accepts an enum name in any letter case, or the empty string used to clear the
                // box; anything else throws ValidationException and leaves _code unchanged. This
                // includes null when a code is already set. Example: "NRGLOGCOMM" parses and "xyz"
                // throws; Enum.TryParse also accepts numeric strings.
                if (!Enum.TryParse(value, true, out BELMETOAdvancedMode _)
                    && value != string.Empty)
                {
                    throw new ValidationException("invalid code", null, value);
                }

                _code = value;

                RaisePropertyChanged(nameof(Code));
            }
        }

        private bool _hasRecords;
        public bool HasRecords
        {
            // Read straight from the current list on every access; _hasRecords only decides
            // whether the setter raises a notification.
            get { return _advancedModes.Any(); }
            set
            {
                if (value == _hasRecords)
                {
                    return;
                }

                _hasRecords = value;

                RaisePropertyChanged(nameof(HasRecords));
            }
        }

        private bool _isRestartRequired;
        public bool IsRestartRequired
        {
            get { return _isRestartRequired; }
            set
            {
                if (value == _isRestartRequired)
                {
                    return;
                }

                _isRestartRequired = value;
                RaisePropertyChanged(nameof(IsRestartRequired));
            }
        }

        public bool IsModeSelected(BELMETOAdvancedMode mode)
        {
            // True for any mode once the list holds ENABLEALLEXPERTMODES, otherwise only when that
            // exact mode has an entry; an empty list gives false.
            return HasRecords && AdvancedModes.Any(m => m.Code == BELMETOAdvancedMode.ENABLEALLEXPERTMODES || m.Code == mode);
        }

        #region AddCommand
        private RelayCommand _addCommand;
        public ICommand AddCommand
        {
            get
            {
                return _addCommand ?? (_addCommand = new RelayCommand(OnAddCommand));
            }
        }

        /// <summary>
        /// Adds all AdvancedModes to the Advanced AdvancedModes collection.
        /// But only if we can parse out the right enum and it is not already present within the collection.
        /// </summary>
        internal void OnAddCommand()
        {
            // An empty code, or one that doesn't parse, leaves the list, the settings and the
            // messenger untouched.
            if (string.IsNullOrEmpty(_code))
            {
                return;
            }

            if (!Enum.TryParse(_code, true, out BELMETOAdvancedMode mode))
            {
                return;
            }

            // The all-modes code replaces the list rather than adding to it, so earlier entries
            // can't end up duplicated; the filter drops nrgfullaccess only.
            if (mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _advancedModes.Clear();

                _advancedModes.AddRange(EnumExtensions
                    .GetEnumValues<BELMETOAdvancedMode>()
                    .Where(x => !x.Equals(BELMETOAdvancedMode.nrgfullaccess))
                    .Select(x => new AdvancedMode(x)));

            }
            else
            {
                // A mode already in the list returns here, before any setting, log, analytics or
                // message is touched, so adding it twice has no side effects.
                if (_advancedModes.Any(x => x.Code == mode))
                {
                    return;
                }

                _advancedModes.Add(new AdvancedMode(mode));
            }

            // Each block below enables the settings of one mode, and ENABLEALLEXPERTMODES triggers
            // every one of them except the retry block; the communication log is initialized
            // before its flag is set.
            if (mode == BELMETOAdvancedMode.nrglogcomm || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                App.InitializeCommLog();
                _userSettingsWrapper.CommunicationLoggingIsEnabled = true;
            }

            if (mode == BELMETOAdvancedMode.nrglogcommtiming || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _userSettingsWrapper.CommunicationTimingLogIsEnabled = true;
            }

            // The sense is inverted here: enabling this mode turns rounding on import off.
            if (mode == BELMETOAdvancedMode.nrgdonotroundonimport || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _userSettingsWrapper.RoundDataPointsOnImport = false;
            }

            if (mode == BELMETOAdvancedMode.belmetoDataDelete || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _userSettingsWrapper.IsDeleteMeasurementDataEnabled = true;
            }

            // The offline feature becomes available, but offline mode itself starts switched off.
            if (mode == BELMETOAdvancedMode.BelmetoOffline || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _userSettingsWrapper.OfflineFeature = true;
                _userSettingsWrapper.OfflineModeEnabled = false;
            }

            if (mode == BELMETOAdvancedMode.BelmetoTunnel || mode == BELMETOAdvancedMode.ENABLEALLEXPERTMODES)
            {
                _userSettingsWrapper.TunnelFeatureEnabled = true;
                // Adding the tunnel mode clears a restart request left by an earlier removal.
                IsRestartRequired = false;
            }

            // Unlike the blocks above, this one doesn't fire for ENABLEALLEXPERTMODES, so the
            // all-modes entry leaves command retry as it was; it also flips the static GPPISV
            // switch as well as the settings wrapper.
            if (mode == BELMETOAdvancedMode.CommandRetryDisabled)
            {
                GPPISV.IsSendGppiCommandRetryEnabled = false;
                _userSettingsWrapper.CommandRetryDisabled = true;
            }

            // Clears the input box; the empty string passes Code's validation.
            Code = string.Empty;

            // Copying into a new instance satisfies the setter's reference check, so AdvancedModes
            // raises its change and HasRecords is refreshed.
            AdvancedModes = new ObservableCollection<AdvancedMode>(_advancedModes);

            // The shared container gets the same instance that the AdvancedModeChange message carries.
            _advancedModesContainer.AdvancedModeCollection = AdvancedModes;

            _messagelogger.LogActionMessage(
                "Enabled advanced mode \"" + mode.Description() + "\"");

            // The feature name is the mode's description with spaces removed, e.g. a description
            // "Comm Log" yields "Home.Advanced.CommLog".
            App.AnalyticsMonitor.TrackFeature("Home.Advanced." + mode.Description().Replace(" ", String.Empty));

            // Recipients registered for the AdvancedModeChange token receive the same collection
            // instance that the container now holds.
            _messenger.Send(AdvancedModes, Belmeto.SymProCommon.MessengerType.AdvancedModeChange);
        }
        #endregion

        #region RemoveCommand
        /// <summary>
        /// A typed command: the view passes the mode to remove as the command parameter.
        /// </summary>
        private RelayCommand<BELMETOAdvancedMode> _removeCommand;
        public ICommand RemoveCommand
        {
            get
            {
                return _removeCommand ?? (_removeCommand = new RelayCommand<BELMETOAdvancedMode>(OnRemoveCommand));
            }
        }

        #endregion

        #region RestartNowCommand
        private RelayCommand _restartNowCommand;
        public ICommand RestartNowCommand
        {
            get
            {
                return _restartNowCommand ?? (_restartNowCommand = new RelayCommand(OnRestartNow));
            }
        }

        /// <summary>
        /// Application here is the Windows Forms class brought in by the System.Windows.Forms
        /// using, and it starts a new instance of the executable; the WPF application is then shut
        /// down so the current instance exits.
        /// </summary>
        private void OnRestartNow()
        {
            Application.Restart();
            System.Windows.Application.Current.Shutdown();
        }
        #endregion

        /// <summary>
        /// Removes the specified AdvancedMode from the AdvancedMode collection.  
        /// But only if we can parse out the right enum and it is present within the collection.
        /// </summary>
        internal void OnRemoveCommand(BELMETOAdvancedMode code)
        {
            // A mode with no entry returns here without touching the settings, the log or the
            // messenger.
            if (_advancedModes.All(x => x.Code != code))
            {
                return;
            }
            // Each block reverses what adding that single mode set. There is no branch for
            // ENABLEALLEXPERTMODES, so removing that entry only drops it from the list and leaves
            // the settings it enabled in place.
            if (code == BELMETOAdvancedMode.nrglogcommtiming)
            {
                _userSettingsWrapper.CommunicationTimingLogIsEnabled = false;
            }

            if (code == BELMETOAdvancedMode.nrgdonotroundonimport)
            {
                _userSettingsWrapper.RoundDataPointsOnImport = true;
            }

            if (code == BELMETOAdvancedMode.belmetoDataDelete)
            {
                _userSettingsWrapper.IsDeleteMeasurementDataEnabled = false;
            }

            if (code == BELMETOAdvancedMode.nrglogcomm)
            {
                _userSettingsWrapper.CommunicationLoggingIsEnabled = false;
            }

            if (code == BELMETOAdvancedMode.BelmetoOffline)
            {
                _userSettingsWrapper.OfflineFeature = false;
                _userSettingsWrapper.OfflineModeEnabled = false;
            }

            // Removing the tunnel mode asks for a restart, which the view can offer through
            // RestartNowCommand.
            if (code == BELMETOAdvancedMode.BelmetoTunnel)
            {
                _userSettingsWrapper.TunnelFeatureEnabled = false;
                IsRestartRequired = true;
            }

            if (code == BELMETOAdvancedMode.CommandRetryDisabled)
            {
                GPPISV.IsSendGppiCommandRetryEnabled = true;
                _userSettingsWrapper.CommandRetryDisabled = false;
            }


            // The filter drops every entry with this code, and the new instance makes the setter
            // raise its change and update HasRecords.
            AdvancedModes = new
                ObservableCollection<AdvancedMode>(_advancedModes.Where(x => x.Code != code).ToList());

            _advancedModesContainer.AdvancedModeCollection = AdvancedModes;

            _messagelogger.LogActionMessage(
                "Disabled advanced mode \"" + code.Description() + "\"");

            _messenger.Send(AdvancedModes, Belmeto.SymProCommon.MessengerType.AdvancedModeChange);
        }
    }
}
