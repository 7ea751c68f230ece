/*
 * A base view model for a device's site screen, holding ten InstrumentSetting objects that
 * describe the site and its location, along with connection, cache, offline and advanced-mode
 * flags for bindings. SetupInstrumentSettingPropertyChangedHandlers ties each setting's
 * PropertyChanged to SetIsDirtyValues, which recomputes three dirty flags; one of those flags also
 * broadcasts over the messenger. UpdateMapFromCurrentValuesAsync turns the latitude and longitude
 * values into MapLocations and then raises LoadMap. Saved copies each CurrentValue into OldValue
 * and notifies SymPROSite, so SymPROSite must be assigned before it runs. The constructor
 * registers for advanced-mode messages, and Uninitialize removes that registration.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// Base for device view models, sharing the site and location settings, the dirty tracking and
    /// the map refresh described above.
    /// </summary>
    public class BaseDeviceViewModel : BaseViewModel
    {
        #region private variables
        /// <summary>
        /// Starts true, so a new instance is in site view until something sets it to false.
        /// </summary>
        private bool _IsSiteViewMode = true;

        private ISymPROSite _SymPROSite;
        private bool _LoggerAdvancedMode;

        /// <summary>
        /// Each setting starts as its own fresh instance, so the getters return a usable object
        /// until a setter replaces or clears it.
        /// </summary>
        private InstrumentSetting _SiteNumberInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteDescriptionInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteLocationInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteProjectInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteDegLatInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteDegLonInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteLockLocationInfo = new InstrumentSetting();
        private InstrumentSetting _SiteAltInMetersInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteTimeZoneInstrumentSetting = new InstrumentSetting();
        private InstrumentSetting _SiteSvUnitsInstrumentSetting = new InstrumentSetting();

        private bool _isCached;
        private bool _isConnected;
        private bool _IsOfflineMode;
        /// <summary>
        /// Assigned in the constructor after messenger registration; derived classes read it but
        /// cannot reassign it.
        /// </summary>
        protected readonly IMessageLogger Messagelogger;

        #endregion

        /// <summary>
        /// Uses a message logger created with MessageLogMode.Off, for callers that pass no logger.
        /// </summary>
        public BaseDeviceViewModel()
            : this(new Belmeto.LoggerApp.Diagnostics.MessageLogger(Belmeto.LoggerApp.Diagnostics.MessageLogMode.Off))
        {
        }
        protected BaseDeviceViewModel(IMessageLogger messageLogger)
        {
            // Runs before Register, so the registration below is the only AdvancedModeChange
            // handler this instance holds. Uninitialize is sealed, so this call from the
            // constructor never reaches a derived override.
            Uninitialize();
            MessengerInstance.Register<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                HandleAdvancedModeChange);

            // Stored last; the registration above needs no logger, and HandleAdvancedModeChange
            // does not read it.
            Messagelogger = messageLogger;
        }

        /// <summary>
        /// Reads the app-wide advanced-mode collection once, because the messenger handler only
        /// sees changes sent after registration. Advanced mode is on when any entry has the nrgbeta
        /// code. Derived classes may override this, and should call the base to keep that value.
        /// </summary>
        public virtual void Initialize()
        {
            this.LoggerAdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == AppCode.BELMETOAdvancedMode.nrgbeta);
        }

        /// <summary>
        /// Sealed so the constructor's call cannot reach a derived override. It unregisters exactly
        /// the AdvancedModeChange handler registered in the constructor, so after this call
        /// LoggerAdvancedMode stops following messages.
        /// </summary>
        public sealed override void Uninitialize()
        {
            base.Uninitialize();
            MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                HandleAdvancedModeChange);
        }

        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                this.RaisePropertyChanged("SymPROSite");
            }
        }

        public bool LoggerAdvancedMode
        {
            get { return _LoggerAdvancedMode; }
            set
            {
                _LoggerAdvancedMode = value;
                RaisePropertyChanged("LoggerAdvancedMode");
            }
        }

        /// <summary>
        /// Also raises IsConnectedOrCached, because that computed property has no setter of its own
        /// to notify bindings.
        /// </summary>
        public bool IsCached
        {
            get { return _isCached; }
            set
            {
                _isCached = value;
                this.RaisePropertyChanged("IsCached");
                this.RaisePropertyChanged("IsConnectedOrCached");
            }
        }

        /// <summary>
        /// Like IsCached, it notifies IsConnectedOrCached as well, so bindings to the combined flag
        /// refresh when either part changes.
        /// </summary>
        public bool IsConnected
        {
            get { return _isConnected; }
            set
            {
                _isConnected = value;
                this.RaisePropertyChanged("IsConnected");
                this.RaisePropertyChanged("IsConnectedOrCached");
            }
        }

        /// <summary>
        /// True when either flag is set; its change notice comes only from the IsCached and
        /// IsConnected setters.
        /// </summary>
        public bool IsConnectedOrCached
        {
            get { return (IsCached || IsConnected); }
        }

        public bool IsSiteViewMode
        {
            get { return _IsSiteViewMode; }
            set
            {
                _IsSiteViewMode = value;
                RaisePropertyChanged("IsSiteViewMode");
            }
        }

        public bool IsOfflineMode
        {
            get { return _IsOfflineMode; }
            set
            {
                _IsOfflineMode = value;
                RaisePropertyChanged("IsOfflineMode");
            }
        }

        private List<TimeZoneDetail> _TimeZoneList;
        /// <summary>
        /// Loaded lazily: the first get calls GetTimeZoneList and caches the list, and later gets
        /// return that same list instance. If the call returns null, the next get tries again.
        /// </summary>
        public List<TimeZoneDetail> TimeZoneList
        {
            get
            {
                if (_TimeZoneList != null)
                {
                    return _TimeZoneList;
                }
                _TimeZoneList = AppCode.Utilities.GetTimeZoneList();
                return _TimeZoneList;
            }
        }

        /// <summary>
        /// These fixed precisions are exposed for bindings: site number 0, latitude/longitude 7 and
        /// elevation 0 decimal places.
        /// </summary>
        public int SiteNumberDecimals
        {
            get { return 0; }
        }

        public int LatLongDecimals
        {
            get { return 7; }
        }

        public int ElevationDecimals
        {
            get { return 0; }
        }

        private ObservableCollection<MapLocation> _MapLocations;
        public ObservableCollection<MapLocation> MapLocations
        {
            get { return _MapLocations; }
            set
            {
                _MapLocations = value;
                RaisePropertyChanged("MapLocations");
            }
        }

        public InstrumentSetting SiteNumberInstrumentSetting
        {
            get { return _SiteNumberInstrumentSetting; }
            set
            {
                _SiteNumberInstrumentSetting = value;
                RaisePropertyChanged("SiteNumberInstrumentSetting");
            }
        }

        public InstrumentSetting SiteDescriptionInstrumentSetting
        {
            get { return _SiteDescriptionInstrumentSetting; }
            set
            {
                _SiteDescriptionInstrumentSetting = value;
                RaisePropertyChanged("SiteDescriptionInstrumentSetting");
            }
        }

        /// <summary>
        /// Also raises MapLocations, so anything bound to the map list re-reads it when the
        /// location setting object is swapped. The list itself is not rebuilt here.
        /// </summary>
        public InstrumentSetting SiteLocationInstrumentSetting
        {
            get { return _SiteLocationInstrumentSetting; }
            set
            {
                _SiteLocationInstrumentSetting = value;
                RaisePropertyChanged("SiteLocationInstrumentSetting");
                RaisePropertyChanged("MapLocations");
            }
        }

        public InstrumentSetting SiteProjectInstrumentSetting
        {
            get { return _SiteProjectInstrumentSetting; }
            set
            {
                _SiteProjectInstrumentSetting = value;
                RaisePropertyChanged("SiteProjectInstrumentSetting");
            }
        }

        public InstrumentSetting SiteDegLatInstrumentSetting
        {
            get { return _SiteDegLatInstrumentSetting; }
            set
            {
                _SiteDegLatInstrumentSetting = value;
                RaisePropertyChanged("SiteDegLatInstrumentSetting");
            }
        }

        /// <summary>
        /// The getter returns an empty string when the setting or its CurrentValue is null;
        /// otherwise it returns CurrentValue.ToString().
        /// </summary>
        public string SiteLatitudeDisplay
        {
            get
            {
                if (SiteDegLatInstrumentSetting == null || SiteDegLatInstrumentSetting.CurrentValue == null)
                {
                    return string.Empty;
                }
                else
                {
                    return SiteDegLatInstrumentSetting.CurrentValue.ToString();
                }
            }
            // Parses the text through InstrumentSetting.GetCurrentDoubleValueFromString and stores
            // the result in CurrentValue. Only this display property is raised here; any notice
            // from the setting itself depends on InstrumentSetting.
            set
            {
                SiteDegLatInstrumentSetting.CurrentValue =
                    InstrumentSetting.GetCurrentDoubleValueFromString(value);
                RaisePropertyChanged("SiteLatitudeDisplay");
            }
        }

        public InstrumentSetting SiteDegLonInstrumentSetting
        {
            get { return _SiteDegLonInstrumentSetting; }
            set
            {
                _SiteDegLonInstrumentSetting = value;
                RaisePropertyChanged("SiteDegLonInstrumentSetting");
            }
        }

        /// <summary>
        /// Same pattern as SiteLatitudeDisplay, applied to the longitude setting.
        /// </summary>
        public string SiteLongitudeDisplay
        {
            get
            {
                if (SiteDegLonInstrumentSetting == null || SiteDegLonInstrumentSetting.CurrentValue == null)
                {
                    return string.Empty;
                }
                else
                {
                    return SiteDegLonInstrumentSetting.CurrentValue.ToString();
                }
            }
            set
            {
                SiteDegLonInstrumentSetting.CurrentValue =
                    InstrumentSetting.GetCurrentDoubleValueFromString(value);
                RaisePropertyChanged("SiteLongitudeDisplay");
            }
        }

        public InstrumentSetting SiteLockLocationInfo
        {
            get { return _SiteLockLocationInfo; }
            set
            {
                _SiteLockLocationInfo = value;
                RaisePropertyChanged("SiteLockLocationInfo");
            }
        }

        public InstrumentSetting SiteAltInMetersInstrumentSetting
        {
            get { return _SiteAltInMetersInstrumentSetting; }
            set
            {
                _SiteAltInMetersInstrumentSetting = value;
                RaisePropertyChanged("SiteAltInMetersInstrumentSetting");
            }
        }

        public InstrumentSetting SiteTimeZoneInstrumentSetting
        {
            get { return _SiteTimeZoneInstrumentSetting; }
            set
            {
                _SiteTimeZoneInstrumentSetting = value;
                RaisePropertyChanged("SiteTimeZoneInstrumentSetting");
            }
        }

        public InstrumentSetting SiteSvUnitsInstrumentSetting
        {
            get { return _SiteSvUnitsInstrumentSetting; }
            set
            {
                _SiteSvUnitsInstrumentSetting = value;
                RaisePropertyChanged("SiteSvUnitsInstrumentSetting");
            }
        }

        private bool _SiteIsDirty;
        /// <summary>
        /// Written only by SetIsDirtyValues; it covers the site number, description, project and
        /// sv-units settings.
        /// </summary>
        public bool SiteIsDirty
        {
            get
            {
                return _SiteIsDirty;
            }
            set
            {
                _SiteIsDirty = value;
                RaisePropertyChanged("SiteIsDirty");
            }
        }

        private bool _LocationIsDirty;
        /// <summary>
        /// Written only by SetIsDirtyValues; it covers the location, latitude, longitude, altitude,
        /// time zone and lock settings.
        /// </summary>
        public bool LocationIsDirty
        {
            get
            {
                return _LocationIsDirty;
            }
            set
            {
                _LocationIsDirty = value;
                RaisePropertyChanged("LocationIsDirty");
            }
        }

        private bool _InstrumentGeneralIsDirty;
        /// <summary>
        /// The union of the site and location groups.
        /// </summary>
        public bool InstrumentGeneralIsDirty
        {
            get
            {
                return _InstrumentGeneralIsDirty;
            }
            set
            {
                _InstrumentGeneralIsDirty = value;
                RaisePropertyChanged("InstrumentGeneralIsDirty");
                // Sends the value on every set, even when it has not changed. SetIsDirtyValues
                // sets it on each setting change, so each such change broadcasts one
                // SiteInstrumentChange message.
                MessengerInstance.Send<bool>(value, MessengerType.SiteInstrumentChange);
            }
        }

        public event EventHandler ChannelsChanged;

        /// <summary>
        /// Public, so code outside the class can raise ChannelsChanged. The delegate is copied to a
        /// local so that an unsubscribe between the null check and the call cannot leave a null
        /// invocation.
        /// </summary>
        public void OnChannelsChanged()
        {
            EventHandler handler = ChannelsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public event EventHandler LoadMap;
        /// <summary>
        /// Raised at the end of UpdateMapFromCurrentValuesAsync, whether or not a location was
        /// produced.
        /// </summary>
        protected void OnLoadMap()
        {
            EventHandler handler = LoadMap;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Each value is converted to a string and parsed with TryParse; a failed parse leaves the
        /// number at 0. The map is cleared when either value is null or both parse to 0. For
        /// example, latitude "abc" with longitude 5 gives one location at (0, 5), while 0 with 0
        /// gives an empty list.
        /// </summary>
        public async Task UpdateMapFromCurrentValuesAsync()
        {
            double lat;
            double.TryParse(Convert.ToString(this.SiteDegLatInstrumentSetting.CurrentValue), out lat);

            double lon;
            double.TryParse(Convert.ToString(this.SiteDegLonInstrumentSetting.CurrentValue), out lon);

            if (this.SiteDegLatInstrumentSetting.CurrentValue == null
                || this.SiteDegLonInstrumentSetting.CurrentValue == null
                || (lat == 0 && lon == 0))
            {
                this.MapLocations = new ObservableCollection<MapLocation>();
            }
            else
            {
                // Awaits MapLocation.CreateAsync before assigning MapLocations, so the property
                // changes once, with the finished single-item list.
                var mapLocations = new ObservableCollection<MapLocation>
                       {
                        await MapLocation.CreateAsync(lat, lon, this.SymPROSite, false)
                       };

                this.MapLocations = mapLocations;
            }

            this.OnLoadMap();
        }

        /// <summary>
        /// Location first, then site info. Each step calls RaiseSitePropertiesChanged, so the site
        /// is notified twice.
        /// </summary>
        public void Saved()
        {
            SiteLocationSaved();
            SiteInfoSaved();
        }

        /// <summary>
        /// Marks the four site-info settings as saved by making OldValue equal to CurrentValue.
        /// These are the same four settings that SiteIsDirty covers.
        /// </summary>
        protected void SiteInfoSaved()
        {
            this.SiteNumberInstrumentSetting.OldValue = this.SiteNumberInstrumentSetting.CurrentValue;
            this.SiteDescriptionInstrumentSetting.OldValue = this.SiteDescriptionInstrumentSetting.CurrentValue;
            this.SiteProjectInstrumentSetting.OldValue = this.SiteProjectInstrumentSetting.CurrentValue;
            this.SiteSvUnitsInstrumentSetting.OldValue = this.SiteSvUnitsInstrumentSetting.CurrentValue;
            this.SymPROSite.RaiseSitePropertiesChanged();
        }

        /// <summary>
        /// Marks the six location settings as saved in the same way. These are the settings that
        /// LocationIsDirty covers.
        /// </summary>
        protected void SiteLocationSaved()
        {
            this.SiteLocationInstrumentSetting.OldValue = this.SiteLocationInstrumentSetting.CurrentValue;
            this.SiteDegLatInstrumentSetting.OldValue = this.SiteDegLatInstrumentSetting.CurrentValue;
            this.SiteDegLonInstrumentSetting.OldValue = this.SiteDegLonInstrumentSetting.CurrentValue;
            this.SiteAltInMetersInstrumentSetting.OldValue = this.SiteAltInMetersInstrumentSetting.CurrentValue;
            this.SiteTimeZoneInstrumentSetting.OldValue = this.SiteTimeZoneInstrumentSetting.CurrentValue;
            this.SiteLockLocationInfo.OldValue = this.SiteLockLocationInfo.CurrentValue;
            this.SymPROSite.RaiseSitePropertiesChanged();
        }

        /// <summary>
        /// Uses the same nrgbeta test as Initialize, but against the collection carried by the
        /// message.
        /// </summary>
        protected void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            this.LoggerAdvancedMode = modes.Any(x => x.Code == AppCode.BELMETOAdvancedMode.nrgbeta);
        }

        /// <summary>
        /// Removing before adding means repeated calls leave exactly one subscription on each
        /// current setting. Call this again after any setting property is replaced, because the new
        /// object has no handler. The -= here only affects the current instance, so a replaced
        /// object keeps its handler.
        /// </summary>
        protected void SetupInstrumentSettingPropertyChangedHandlers()
        {
            this.SiteNumberInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteNumberInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteDescriptionInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteDescriptionInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteLocationInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteLocationInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteProjectInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteProjectInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteDegLatInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteDegLatInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteDegLonInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteDegLonInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteAltInMetersInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteAltInMetersInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteTimeZoneInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteTimeZoneInstrumentSetting.PropertyChanged += SetIsDirtyValues;
            this.SiteLockLocationInfo.PropertyChanged -= SetIsDirtyValues;
            this.SiteLockLocationInfo.PropertyChanged += SetIsDirtyValues;
            this.SiteSvUnitsInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
            this.SiteSvUnitsInstrumentSetting.PropertyChanged += SetIsDirtyValues;
        }

        /// <summary>
        /// Recomputes all three flags from every setting on each call, whatever the sender. The
        /// site group (4 settings) and the location group (6 settings) split the ten settings
        /// between them, so InstrumentGeneralIsDirty always equals SiteIsDirty or LocationIsDirty.
        /// </summary>
        protected void SetIsDirtyValues(object sender, EventArgs e)
        {
            this.InstrumentGeneralIsDirty =
                this.SiteNumberInstrumentSetting.IsDirty
                || this.SiteDescriptionInstrumentSetting.IsDirty
                || this.SiteLocationInstrumentSetting.IsDirty
                || this.SiteProjectInstrumentSetting.IsDirty
                || this.SiteDegLatInstrumentSetting.IsDirty
                || this.SiteDegLonInstrumentSetting.IsDirty
                || this.SiteAltInMetersInstrumentSetting.IsDirty
                || this.SiteTimeZoneInstrumentSetting.IsDirty
                || this.SiteLockLocationInfo.IsDirty
                || this.SiteSvUnitsInstrumentSetting.IsDirty;

            this.SiteIsDirty =
                this.SiteNumberInstrumentSetting.IsDirty
                || this.SiteDescriptionInstrumentSetting.IsDirty
                || this.SiteProjectInstrumentSetting.IsDirty
                || this.SiteSvUnitsInstrumentSetting.IsDirty;

            this.LocationIsDirty =
                this.SiteLocationInstrumentSetting.IsDirty
                || this.SiteDegLatInstrumentSetting.IsDirty
                || this.SiteDegLonInstrumentSetting.IsDirty
                || this.SiteAltInMetersInstrumentSetting.IsDirty
                || this.SiteLockLocationInfo.IsDirty
                || this.SiteTimeZoneInstrumentSetting.IsDirty;
        }

        /// <summary>
        /// When reset is false, nothing happens. When true, Reset is called once on each of the ten
        /// settings, site-info group first and then the location group.
        /// </summary>
        public void CleanInstrumentDescriptors(bool reset = true)
        {
            if (reset)
            {
                this.SiteNumberInstrumentSetting.Reset();
                this.SiteDescriptionInstrumentSetting.Reset();
                this.SiteProjectInstrumentSetting.Reset();
                this.SiteSvUnitsInstrumentSetting.Reset();
                this.SiteLocationInstrumentSetting.Reset();
                this.SiteDegLatInstrumentSetting.Reset();
                this.SiteDegLonInstrumentSetting.Reset();
                this.SiteAltInMetersInstrumentSetting.Reset();
                this.SiteTimeZoneInstrumentSetting.Reset();
                this.SiteLockLocationInfo.Reset();
            }
        }
    }
}
