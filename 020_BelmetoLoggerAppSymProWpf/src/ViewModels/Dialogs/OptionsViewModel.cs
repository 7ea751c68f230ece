/*
 * Holds the bindable state of the options dialog: seven file-path strings, the chosen language, an
 * advanced-mode flag, and whether the site file may be changed, with a tooltip giving the reason
 * when it may not. Each setter stores the value and raises PropertyChanged under the property's
 * name so bound controls refresh. The constructor reads advanced mode from the app context,
 * subscribes to messenger messages and works out site-file availability. Every later message
 * reruns that same check. Changing the site file is allowed only on the fleet view and only while
 * no site with a logger has automation running.
 */
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using System.Linq;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class OptionsViewModel : BaseViewModel
    {
        #region PhysicalFilePaths
        /// <summary>
        /// These setters raise PropertyChanged on every assignment, even when the new value equals
        /// the old one, unlike the setters in the PIN dialogs that compare first.
        /// </summary>
        private string _SiteFilePath;
        private string _ExportFilePath;
        private string _LogFilePath;
        private string _RawDataPath;
        private string _ReportFilePath;
        private string _FirmwareFilePath;
        private string _UtilitiesFilePath;

        public string SiteFilePath
        {
            get
            {
                return _SiteFilePath;
            }

            set
            {
                _SiteFilePath = value;
                RaisePropertyChanged("SiteFilePath");
            }
        }

        public string ExportFilePath
        {
            get
            {
                return _ExportFilePath;
            }

            set
            {
                _ExportFilePath = value;
                RaisePropertyChanged("ExportFilePath");
            }
        }

        public string LogFilePath
        {
            get
            {
                return _LogFilePath;
            }

            set
            {
                _LogFilePath = value;
                RaisePropertyChanged("LogFilePath");
            }
        }

        public string RawDataPath
        {
            get
            {
                return _RawDataPath;
            }

            set
            {
                _RawDataPath = value;
                RaisePropertyChanged("RawDataPath");
            }
        }

        public string ReportFilePath
        {
            get
            {
                return _ReportFilePath;
            }

            set
            {
                _ReportFilePath = value;
                RaisePropertyChanged("ReportFilePath");
            }
        }

        public string FirmwareFilePath
        {
            get
            {
                return _FirmwareFilePath;
            }

            set
            {
                _FirmwareFilePath = value;
                RaisePropertyChanged("FirmwareFilePath");
            }
        }

        public string UtilitiesFilePath
        {
            get
            {
                return _UtilitiesFilePath;
            }

            set
            {
                _UtilitiesFilePath = value;
                RaisePropertyChanged("UtilitiesFilePath");
            }
        }
        #endregion

        public OptionsViewModel()
        {
            // True when any entry in the app context's advanced-mode collection has the nrgbeta
            // code; an empty collection gives false.
            this.AdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgbeta);
            // Registers for messages whose content is a MessengerType, with no token, so any such
            // message triggers a recheck.
            MessengerInstance.Register<MessengerType>(this, OnAutomationStatusChange);
            // Runs once here so the dialog opens with the flag and tooltip already set, before any
            // message arrives.
            CheckSiteFileChangePrereqs();
        }

        protected void OnAutomationStatusChange(MessengerType msg)
        {
            // The message content is ignored; every message gets the same full recheck of fleet
            // view and automation state.
            CheckSiteFileChangePrereqs();
        }

        public void UnregisterMessage()
        {
            MessengerInstance.Unregister<bool>(this, MessengerType.CloseOptions);
        }

        #region Language
        private string _Language;

        public string Language
        {
            get
            {
                return _Language;
            }
            set
            {
                _Language = value;
                RaisePropertyChanged("Language");
            }
        }

        /// <summary>
        /// Read live from the app context on each get; nothing in this class raises PropertyChanged
        /// for it, so a binding sees the value as it was when last read.
        /// </summary>
        public bool CanChangeLanguage
        {
            get
            {
                return SymProAppContext.Instance.IsShowingFleetView;
            }
        }

        /// <summary>
        /// Returns the same localized text whatever CanChangeLanguage currently is.
        /// </summary>
        public string ChangeLanguageToolTip
        {
            get
            {
                return
                    App.GetUIString("LanguageChangeDisabled", false);
            }
        }

        public void LanguageChanged()
        {
            // The feature name ends with the saved user setting, not this class's Language
            // property; for a setting value "fr" it is "Home.Menu.Settings.LanguageChangedTo.fr".
            App.AnalyticsMonitor.TrackFeature("Home.Menu.Settings.LanguageChangedTo." + UserSettings.Language.Value);
            // Broadcasts true under the LanguageChanged token for other view models to react to.
            this.MessengerInstance.Send<bool>(true, MessengerType.LanguageChanged);
        }
        #endregion

        #region SiteFile
        private bool _CanChangeSiteFile;
        private string _CanChangeSiteFileToolTip;

        public bool CanChangeSiteFile
        {
            get => _CanChangeSiteFile;
            set
            {
                _CanChangeSiteFile = value;
                RaisePropertyChanged("CanChangeSiteFile");
            }
        }

        public string CanChangeSiteFileToolTip
        {
            get => _CanChangeSiteFileToolTip;
            set
            {
                _CanChangeSiteFileToolTip = value;
                RaisePropertyChanged("CanChangeSiteFileToolTip");
            }
        }

        private void CheckSiteFileChangePrereqs()
        {
            // Both values are reset first, so each recheck starts from the allowed state; each
            // assignment raises its own PropertyChanged.
            CanChangeSiteFile = true;
            CanChangeSiteFileToolTip = string.Empty;
            bool automationInProgress = false;
            // The loop does not stop at the first match; once the flag is set it stays true for
            // the rest of the scan.
            foreach (var site in SymProAppContext.Instance.SymPROSiteManager.AllSites)
            {
                // The null checks short-circuit, so a site without connected devices or without
                // automation counts as idle.
                if (site.HasLogger() && site.ConnectedDevices != null && site.ConnectedDevices.Automation != null
                    && site.ConnectedDevices.Automation.Running)
                {
                    automationInProgress = true;
                }
            }

            // Example: on the fleet view with one site whose automation is running, this gives
            // false and the automation tooltip is chosen below.
            CanChangeSiteFile = !automationInProgress && SymProAppContext.Instance.IsShowingFleetView;
            // The fleet-view reason comes first, so when both conditions block the change only the
            // fleet-view tooltip is shown.
            if (!SymProAppContext.Instance.IsShowingFleetView)
            {
                CanChangeSiteFileToolTip = App.GetUIString("SiteFileOnlyOnFleetViewToolTip", false);
            }
            else if (SymProAppContext.Instance.IsShowingFleetView && automationInProgress)
            {
                CanChangeSiteFileToolTip = App.GetUIString("SiteFileAutomationRunningToolTip", false);
            }
            else
            {
                CanChangeSiteFileToolTip = string.Empty;
            }
        }
        #endregion

        #region AdvancedMode
        /// <summary>
        /// Set from the app context in the constructor; the setter raises PropertyChanged for the
        /// view.
        /// </summary>
        private bool _AdvancedMode;
        public bool AdvancedMode
        {
            get { return _AdvancedMode; }
            set
            {
                _AdvancedMode = value;
                RaisePropertyChanged("AdvancedMode");
            }
        }
        #endregion
    }
}
