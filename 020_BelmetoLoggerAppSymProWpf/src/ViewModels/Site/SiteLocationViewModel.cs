/*
 * Lets the user view and edit a site's location (description, lock location info, latitude,
 * longitude, elevation and time zone) and shows it as a pushpin on a map. Initialization stores
 * the site, builds the time zone list, fills six InstrumentSetting objects from the site's data
 * store, attaches a dirty-tracking handler to each, and builds the map location. Edits come in
 * through the string Display properties, which parse the text into each setting's CurrentValue;
 * every change recomputes SiteLocationIsDirty and broadcasts it. Save validates the numeric
 * descriptors, writes through the application context and refreshes site lists and maps; Cancel
 * reloads from the store and rebuilds the map. The AdvancedModeChange subscription made in
 * initialization must be removed by Uninitialize.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Microsoft.Maps.MapControl.WPF;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Objects;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site
{
    public class SiteLocationViewModel : BaseViewModel
    {
        /// <summary>
        /// Loads the site first and subscribes afterwards, so from then on each advanced-mode
        /// change message reloads the six settings from the data store; the bool the message
        /// carries is ignored.
        /// </summary>
        public async Task InitializeSiteLocationViewModelAsync(ISymPROSite symPROSite)
        {
            //Wait for the Site Details to Load before looking up time zones
            await UpdateLocalSiteDetailsAsync(symPROSite);
            MessengerInstance.Register<bool>(this, MessengerType.AdvancedModeChange, CallLoadSettingsProperties);
        }

        public override void Uninitialize()
        {
            base.Uninitialize();
            // Unregisters with the same message token and handler that were used to register, so
            // that after teardown advanced-mode changes no longer reload settings into this
            // instance.
            MessengerInstance.Unregister<bool>(this, MessengerType.AdvancedModeChange, CallLoadSettingsProperties);
        }

        #region public properties

        /// <summary>
        /// Site class for the current site
        /// </summary>
        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                // Unlike TimeZoneList, there is no equality check, so assigning the same site
                // again still raises a notification.
                _SymPROSite = value;
                RaisePropertyChanged("SymPROSite");
            }
        }

        /// <summary>
        /// The list of available time zones
        /// </summary>
        public List<TimeZoneDetail> TimeZoneList
        {
            get { return _TimeZoneList; }
            set
            {
                // Skips the notification when the same list reference is assigned again, which is
                // what happens on every initialization after the first.
                if (value == _TimeZoneList) return;
                _TimeZoneList = value;
                RaisePropertyChanged("TimeZoneList");
            }
        }

        /// <summary>
        /// Number of Lat/Long decimals
        /// </summary>
        public int LatLongDecimals
        {
            get { return 7; }
        }

        /// <summary>
        /// Number of Elevation decimals
        /// </summary>
        public int ElevationDecimals
        {
            // Zero decimals agrees with GetUpdatedSiteDescriptors, which rounds elevation to a
            // whole number of meters.
            get { return 0; }
        }



        /// <summary>
        /// The list of Map Locations
        /// </summary>
        public ObservableCollection<MapLocation> MapLocations
        {
            get { return _MapLocations; }
            set
            {
                _MapLocations = value;
                RaisePropertyChanged("MapLocations");
            }
        }

        /// <summary>
        /// The Map Credentials Provider that provides authorization for the Map Window
        /// </summary>
        public ApplicationIdCredentialsProvider MapCredentialsProvider
        {
            get
            {
                // Each read creates a new provider from the application's key rather than
                // returning a cached one.
                return new ApplicationIdCredentialsProvider(App.BingMapsKey);
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's time zone
        /// </summary>
        public InstrumentSetting SiteTimeZoneSetting
        {
            get { return _SiteTimeZoneSetting; }
            set
            {
                _SiteTimeZoneSetting = value;
                RaisePropertyChanged("SiteTimeZoneSetting");
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's elevation
        /// </summary>
        public InstrumentSetting SiteElevationSetting
        {
            get { return _SiteElevationSetting; }
            set
            {
                _SiteElevationSetting = value;
                RaisePropertyChanged("SiteElevationSetting");
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's longitude
        /// </summary>
        public InstrumentSetting SiteLongitudeSetting
        {
            get
            {
                // Reading this property raises a MapZoomLevel notification as a side effect, so
                // observers of that name are refreshed every time the longitude setting is read,
                // including from the Display properties and the map update.
                RaisePropertyChanged("MapZoomLevel");
                return _SiteLongitudeSetting;
            }
            set
            {
                _SiteLongitudeSetting = value;
                RaisePropertyChanged("SiteLongitudeSetting");
            }
        }

        public string SiteLongitudeDisplay
        {
            get
            {
                // Display properties have no backing field; they read and write the setting's
                // CurrentValue, returning an empty string when it is null.
                if (SiteLongitudeSetting.CurrentValue != null)
                    return SiteLongitudeSetting.CurrentValue.ToString();

                return string.Empty;
            }
            set
            {
                // The text is parsed into CurrentValue, which is the value that saving, dirty
                // tracking and the map all read.
                SiteLongitudeSetting.CurrentValue = InstrumentSetting.GetCurrentDoubleValueFromString(value);
                RaisePropertyChanged("SiteLongitudeDisplay");
            }
        }

        public string SiteLatitudeDisplay
        {
            get
            {
                if (SiteLatitudeSetting.CurrentValue != null)
                    return SiteLatitudeSetting.CurrentValue.ToString();

                return string.Empty;
            }
            set
            {
                SiteLatitudeSetting.CurrentValue = InstrumentSetting.GetCurrentDoubleValueFromString(value);
                RaisePropertyChanged("SiteLatitudeDisplay");
            }
        }

        public string SiteElevationDisplay
        {
            get
            {
                if (SiteElevationSetting.CurrentValue != null)
                    return SiteElevationSetting.CurrentValue.ToString();

                return string.Empty;
            }
            set
            {
                SiteElevationSetting.CurrentValue = InstrumentSetting.GetCurrentDoubleValueFromString(value);
                RaisePropertyChanged("SiteElevationDisplay");
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's latitude
        /// </summary>
        public InstrumentSetting SiteLatitudeSetting
        {
            get { return _SiteLatitudeSetting; }
            set
            {
                _SiteLatitudeSetting = value;
                RaisePropertyChanged("SiteLatitudeSetting");
                // Replacing the latitude setting also notifies MapLocations, but the collection
                // itself is only rebuilt by UpdateMapFromCurrentValuesAsync.
                RaisePropertyChanged("MapLocations");
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's lock location information
        /// </summary>
        public InstrumentSetting SiteLockLocationInfo
        {
            get { return _SiteLockLocationInfo; }
            set
            {
                _SiteLockLocationInfo = value;
                RaisePropertyChanged("SiteLockLocationInfo");
            }
        }

        /// <summary>
        /// InstrumentSetting for the site's description
        /// </summary>
        public InstrumentSetting SiteDescriptionSetting
        {
            get { return _SiteDescriptionSetting; }
            set
            {
                _SiteDescriptionSetting = value;
                RaisePropertyChanged("SiteDescriptionSetting");
            }
        }



        /// <summary>
        /// If any changes have been made
        /// </summary>
        public bool SiteLocationIsDirty
        {
            get { return _SiteLocationIsDirty; }
            set
            {
                _SiteLocationIsDirty = value;
                RaisePropertyChanged("SiteLocationIsDirty");
            }
        }

        /// <summary>
        /// Save Site Location Command
        /// </summary>
        public ICommand SaveSiteLocationCommand
        {
            get
            {
                if (_SaveSiteLocationCommand != null)
                    return _SaveSiteLocationCommand;

                // Created on first read and cached; the async lambda runs as a fire-and-forget
                // handler, so the caller does not wait for the save to finish.
                _SaveSiteLocationCommand = new RelayCommand(async () => await SaveLocationAsync());
                return _SaveSiteLocationCommand;
            }
        }



        /// <summary>
        /// Cancel Changes Command
        /// </summary>
        public ICommand CancelChangesCommand
        {
            get
            {
                if (_CancelChangesCommand != null)
                    return _CancelChangesCommand;

                _CancelChangesCommand = new RelayCommand(async () => await OnCancelChangesAsync());
                return _CancelChangesCommand;
            }
        }
        #endregion

        #region private methods


        /// <summary>
        /// Gets a list of the unique time zone names
        /// </summary>
        private static List<TimeZoneDetail> GetTimeZoneList()
        {
            //Group all of the time zones by their display name to remove any duplicate "Display Names"
            var query = from p in new TimeZones()
                        group p by p.DisplayName into g
                        select g.First();

            // Grouping by DisplayName and keeping the first element of each group leaves one entry
            // per display name in source order; two zones that share a display name collapse into
            // the first one.
            return query.ToList();
        }




        /// <summary>
        /// Loads Site Information from Settings file
        /// </summary>
        private void CallLoadSettingsProperties(bool unused)
        {
            // Adapts the messenger's bool callback to the parameterless loader; the flag's value
            // plays no part.
            LoadSettingsProperties();
        }

        /// <summary>
        /// Loads Site Information from Settings file
        /// </summary>
        private void LoadSettingsProperties()
        {
            // Without a data store nothing is loaded, and the settings keep whatever values they
            // already held.
            if (SymPROSite.HasDataStore())
            {
                SiteLocation siteLocation = SymPROSite.DataStore.Descriptor.Location;

                SiteDescriptionSetting.SetInstrumentSetting(siteLocation.Description, siteLocation.Description, true, "SiteDescription");
                SiteLockLocationInfo.SetInstrumentSetting(siteLocation.LockLocationInfo, siteLocation.LockLocationInfo, true, "SiteLockLocationInfo");
                SiteLatitudeSetting.SetInstrumentSetting(siteLocation.Latitude, siteLocation.Latitude, true, "SiteLatitude");
                // Because the Display properties are computed from the settings, they must be
                // notified by hand after each setting is filled; description, lock info and time
                // zone have no Display wrapper, so nothing extra is raised for them.
                RaisePropertyChanged("SiteLatitudeDisplay");
                SiteLongitudeSetting.SetInstrumentSetting(siteLocation.Longitude, siteLocation.Longitude, true, "SiteLongitude");
                RaisePropertyChanged("SiteLongitudeDisplay");
                SiteTimeZoneSetting.SetInstrumentSetting(siteLocation.TimeZoneOffset, siteLocation.TimeZoneOffset, true, "SiteTimeZone");
                SiteElevationSetting.SetInstrumentSetting(siteLocation.Elevation, siteLocation.Elevation, true, "SiteElevation");
                RaisePropertyChanged("SiteElevationDisplay");
            }
        }

        /// <summary>
        /// Loads information from a databse file into view model properies
        /// </summary>
        public async Task LoadSiteLocationFromSiteFileAsync()
        {
            // The URLInUse message is sent before the try block, and the finally block always
            // follows it with CompletedAction, even if loading throws.
            MessengerInstance.Send<string>(App.GetUIString("ReadingFromSiteFile", false), MessengerType.URLInUse);

            try
            {
                // The delay is awaited before anything is read, so the settings are loaded only
                // after it completes.
                await SymProAppContext.Instance.CheckForAdvancedModeDelayAsync();
                LoadSettingsProperties();
                // Handlers are attached after the first load, so that first load does not run
                // SetIsDirtyValues; on later reloads they are already attached and will run.
                PopulateSettingsPropertyHandlers();
            }
            finally
            {
                MessengerInstance.Send<bool>(true, MessengerType.CompletedAction);
            }
        }

        /// <summary>
        /// Resets anychanges back to their original value
        /// </summary>
        private async Task OnCancelChangesAsync()
        {
            // Reloads before rebuilding the map, because the map reads the latitude and longitude
            // that the reload has just restored.
            await LoadSiteLocationFromSiteFileAsync();
            await UpdateMapFromCurrentValuesAsync();
        }

        /// <summary>
        /// Gets any updated SiteDescriptors based on the page values
        /// </summary>
        public SiteDescriptors GetUpdatedSiteDescriptors()
        {
            // Only latitude, longitude, elevation and the site number go into the descriptors;
            // description, lock info and time zone are not validated here.
            SiteDescriptors newDescriptors = new SiteDescriptors();

            double latitude;
            double longitude;
            double elevation;

            // A failed TryParse leaves the value at 0, so text that is not a number is validated
            // as zero rather than rejected at this point.
            double.TryParse(SiteElevationSetting.CurrentValue.ToString(), out elevation);
            double.TryParse(SiteLatitudeSetting.CurrentValue.ToString(), out latitude);
            double.TryParse(SiteLongitudeSetting.CurrentValue.ToString(),
                out longitude);

            newDescriptors.DegLat = latitude;
            newDescriptors.DegLon = longitude;
            // Elevation is rounded and narrowed to short; for example, 1234.6 becomes 1235.
            // Math.Round uses banker's rounding by default, so 2.5 becomes 2.
            newDescriptors.AltInMeters = (short)Math.Round(elevation);
            newDescriptors.SiteNumber = SymPROSite.CommonDescriptor.Identification.SiteNumber;

            return newDescriptors;
        }

        /// <summary>
        /// Saves any change to the Location Settings back to the database
        /// </summary>
        private async Task SaveLocationAsync()
        {
            SiteDescriptors updatedDescriptors = GetUpdatedSiteDescriptors();

            //Validate
            IList<string> validationResults = SiteDescriptorsValidator.Validator.Validate(updatedDescriptors);

            // Any validation message stops the save before anything is written or sent. The dialog
            // text is the "unable to save" header, a blank line, and then each message on its own
            // line; for messages A and B it ends in "A\r\nB\r\n".
            if (validationResults.Count > 0)
            {
                string resultString = App.GetUIString("UnableToSave", false) + "\r\n\r\n";
                resultString += validationResults.Aggregate(string.Empty, (current, str) => current + str + "\r\n");

                SymProAppContext.Instance.ShowMessageBox(resultString, App.GetUIString("ConfigurationErrors", false), MessageBoxButton.OK);
                return;
            }


            try
            {
                // Sent inside the try block so that the finally block's CompletedAction always
                // pairs with it; the validation early return sends neither message.
                MessengerInstance.Send<string>(App.GetUIString("SavingToSiteFile", false), MessengerType.URLInUse);
                App.AnalyticsMonitor.TrackFeature("Site.Utilities.SaveSiteLocation");

                await SymProAppContext.Instance.SaveSiteLocationAsync(SymPROSite, SiteDescriptionSetting,
                    SiteLockLocationInfo, SiteLatitudeSetting, SiteLongitudeSetting, SiteElevationSetting, SiteTimeZoneSetting);

                //Update Old Values
                SiteTimeZoneSetting.OldValue = SiteTimeZoneSetting.CurrentValue;
                // Old values are moved up only after the write succeeds; if the save throws, they
                // keep their earlier contents.
                SiteDescriptionSetting.OldValue = SiteDescriptionSetting.CurrentValue;
                SiteLockLocationInfo.OldValue = SiteLockLocationInfo.CurrentValue;
                SiteLatitudeSetting.OldValue = SiteLatitudeSetting.CurrentValue;
                SiteLongitudeSetting.OldValue = SiteLongitudeSetting.CurrentValue;
                SiteElevationSetting.OldValue = SiteElevationSetting.CurrentValue;

                // After a successful write, the site list, map locations and the
                // file-added-or-removed event are refreshed so that other views pick up the new
                // location.
                await SymProAppContext.Instance.SymPROSiteManager.RefreshSiteListAsync(false, Properties.Resources.DatabaseSearch,
                    Properties.Resources.DatabaseExtension);
                await SymProAppContext.Instance.RefreshMapLocationsAsync();
                SymProAppContext.Instance.RaiseDatabaseFileAddedOrRemovedEvent();

                SymPROSite.RefreshLastKnownEquipmentInfo();
                SymProAppContext.Instance.Messagelogger.LogActionMessage(App.GetUIString("SiteFileLocationSaved", true) +
                                                     SymPROSite.CommonDescriptor.Identification.SiteNumber);
            }
            catch (Exception ex)
            {
                // Failures are logged and shown to the user, but the edited values are kept and
                // not reverted.
                SymProAppContext.Instance.Messagelogger.LogError(String.Format("Error updating Site Location for site {0}",
                    SymPROSite.CommonDescriptor.Identification.SiteNumber));
                SymProAppContext.Instance.ShowError(ex, App.GetUIString("UnableToUpdateSiteInfo", false), String.Format(App.GetUIString("CannotWriteToSiteFile", false), SymPROSite.DataStore.Descriptor.SiteFileIdentifier), App.GetUIString("ReloadSites", false));
            }
            finally
            {
                MessengerInstance.Send<bool>(true, MessengerType.CompletedAction);
            }

            // Runs after both a successful and a handled failed save, but not after a validation
            // failure, which has already returned.
            SymPROSite.RaiseSitePropertiesChanged();
        }

        /// <summary>
        /// Sets the handlers for the SettingStringProperties
        /// </summary>
        private void PopulateSettingsPropertyHandlers()
        {
            // Removing each handler before adding it keeps a single subscription per setting,
            // however many times this runs; without it, every reload would add another handler and
            // send duplicate change messages.
            SiteDescriptionSetting.PropertyChanged -= SetIsDirtyValues;
            SiteDescriptionSetting.PropertyChanged += SetIsDirtyValues;

            SiteLockLocationInfo.PropertyChanged -= SetIsDirtyValues;
            SiteLockLocationInfo.PropertyChanged += SetIsDirtyValues;

            SiteLatitudeSetting.PropertyChanged -= SetIsDirtyValues;
            SiteLatitudeSetting.PropertyChanged += SetIsDirtyValues;

            SiteLongitudeSetting.PropertyChanged -= SetIsDirtyValues;
            SiteLongitudeSetting.PropertyChanged += SetIsDirtyValues;

            SiteTimeZoneSetting.PropertyChanged -= SetIsDirtyValues;
            SiteTimeZoneSetting.PropertyChanged += SetIsDirtyValues;

            SiteElevationSetting.PropertyChanged -= SetIsDirtyValues;
            SiteElevationSetting.PropertyChanged += SetIsDirtyValues;
        }

        /// <summary>
        /// Sets IsDirty to true for the SettingStringProperties
        /// </summary>
        private void SetIsDirtyValues(object sender, System.EventArgs e)
        {
            // Recomputed from all six settings rather than only the sender, so undoing one edit
            // while another setting is still changed keeps the flag true.
            SiteLocationIsDirty = SiteDescriptionSetting.IsDirty ||
            SiteLatitudeSetting.IsDirty ||
            SiteLockLocationInfo.IsDirty || SiteLongitudeSetting.IsDirty ||
            SiteElevationSetting.IsDirty || SiteTimeZoneSetting.IsDirty;
            // Broadcast on every property change of any setting, even when the flag did not
            // change.
            MessengerInstance.Send<bool>(SiteLocationIsDirty, MessengerType.SiteInfoOrLocationChanged);

        }


        /// <summary>
        /// Updates Local information for downloads when the Site is changed
        /// </summary>
        /// <param name="symPROSite"></param>
        private async Task UpdateLocalSiteDetailsAsync(ISymPROSite symPROSite)
        {
            // The time zone list is built only on the first call and reused on later calls.
            TimeZoneList = TimeZoneList ?? GetTimeZoneList();

            SymPROSite = symPROSite;

            // A site without a data store leaves both the settings and the map as they were.
            if (SymPROSite.HasDataStore())
            {
                await LoadSiteLocationFromSiteFileAsync();
                await UpdateMapFromCurrentValuesAsync();
            }
        }

        /// <summary>
        /// Updates the PushpinLocation, MapCenter and ZoomLevel based on stored values
        /// </summary>
        public async Task UpdateMapFromCurrentValuesAsync()
        {
            if (SiteLatitudeSetting.CurrentValue != null && SiteLongitudeSetting.CurrentValue != null)
            {
                double lat, lon;
                // A value that does not parse becomes 0; for example, an unparsable latitude
                // together with longitude 0 gives (0, 0), which produces no pushpin.
                double.TryParse(SiteLatitudeSetting.CurrentValue.ToString(), out lat);
                double.TryParse(SiteLongitudeSetting.CurrentValue.ToString(), out lon);

                // Treats (0, 0) as "no location", so an unset site shows an empty map. For
                // example, latitude 45.5 and longitude -122.6 give a single pin.
                if (SymPROSite == null || SiteLatitudeSetting.CurrentValue == null ||
                    SiteLongitudeSetting.CurrentValue == null || (lat == 0 && lon == 0))
                    MapLocations = new ObservableCollection<MapLocation>();
                else
                {
                    // A new collection is assigned each time instead of editing the old one, so
                    // the setter raises the MapLocations notification.
                    MapLocations = new ObservableCollection<MapLocation>
                    {
                        await MapLocation.CreateAsync(lat, lon, SymPROSite, false)
                    };
                }
            }
            else
                MapLocations = new ObservableCollection<MapLocation>();
        }

        #endregion

        #region private fields

        private ISymPROSite _SymPROSite;
        private List<TimeZoneDetail> _TimeZoneList;
        private ObservableCollection<MapLocation> _MapLocations;
        private bool _SiteLocationIsDirty;
        private RelayCommand _SaveSiteLocationCommand;
        private RelayCommand _CancelChangesCommand;
        /// <summary>
        /// The six settings are created up front so that the Display getters and
        /// LoadSettingsProperties can use them before any site is loaded; loading fills these
        /// instances in place rather than replacing them.
        /// </summary>
        private InstrumentSetting _SiteTimeZoneSetting = new InstrumentSetting();
        private InstrumentSetting _SiteElevationSetting = new InstrumentSetting();
        private InstrumentSetting _SiteLongitudeSetting = new InstrumentSetting();
        private InstrumentSetting _SiteLatitudeSetting = new InstrumentSetting();
        private InstrumentSetting _SiteLockLocationInfo = new InstrumentSetting();
        private InstrumentSetting _SiteDescriptionSetting = new InstrumentSetting();

        #endregion
    }
}
