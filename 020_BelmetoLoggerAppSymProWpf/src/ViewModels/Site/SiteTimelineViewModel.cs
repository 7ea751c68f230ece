/*
 * Drives a site's timeline screen: it loads the site's timeline data off the UI thread, builds one
 * SiteTimelineItemViewModel per fixed row type and per channel, and keeps three pairs of zoom
 * dates (total, visible, selection) that the rows and axis labels read. InitViewModelAsync must be
 * called first; it stores the site and runs LoadDataAsync, which sets default dates, creates the
 * minimap row, builds the row collection and loads each row's elements, and only then reads the
 * site's time zone offset. Visible and selection dates are clamped against each other, mark the
 * date type Custom and are broadcast through TimelineDateChangedHandler. The view model listens to
 * its own PropertyChanged to rebuild rows when HideEmptyChannels changes and to reload elements
 * when ControlWidth changes. The sensor history dialog methods shift clicked local times by the
 * stored offset to UTC before they look up, add, edit or delete records.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site {

    using Package = Belmeto.LoggerApp.SymPro.Models.Timeline.Package;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Threading;
    using Belmeto.Logger.Repository.SymphoniePro;
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Models;
    using Belmeto.LoggerApp.SymPro.Models.Timeline;
    using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Objects;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;
    using Telerik.Windows.Controls;
    using SensorHistory = Belmeto.Logger.Repository.SymphoniePro.Types.SensorHistory;

    /// <summary>
    /// Owns the zoom dates and row collection shared by every SiteTimelineItemViewModel, which
    /// receives this instance as its first constructor argument.
    /// </summary>
    public class SiteTimelineViewModel : BaseViewModel {

        #region ViewModel Constructors 

        /// <summary>
        /// Reading Channel and Point here builds the scheduler resource lists once; Channel yields
        /// Ch1 to Ch48 and Point yields a single History resource.
        /// </summary>
        public SiteTimelineViewModel() {
            _ResourceTypes = new ObservableCollection<ResourceType> { this.Channel, this.Point } ;
            _LoggerResourceTypes = new ObservableCollection<ResourceType> { this.Logger, this.LoggerPoint };
            // Subscribes to its own PropertyChanged, so raising HideEmptyChannels or ControlWidth
            // from a setter triggers the asynchronous rebuild and reload in the handler below.
            base.PropertyChanged += SiteTimelineViewModel_PropertyChangedAsync;

            App.AnalyticsMonitor.TrackFeature("Timeline");
        }

        /// <summary>
        /// Entry point that must run before the timeline is used; Site has to be set first because
        /// LoadDataAsync and every later method read it.
        /// </summary>
        public async Task<bool> InitViewModelAsync(ISymPROSite site) {
            this.Site = site;

            // Very minor performance improvement if we kick off this load first, before the UI renders.
            await LoadDataAsync();

            // The site's time zone offset, in hours, is cached as a double and is later added to
            // UTC timestamps to get local ones, or subtracted from local ones to get UTC.
            this._Timezone = Convert.ToDouble(((CommonDescriptor)this.Site.DataStore.Descriptor).Location.TimeZoneOffset);

            // Returns true once loading and the offset read have finished, whatever LoadDataAsync
            // reported.
            return true;
        }

        #endregion // ViewModel Constructors 

        #region Methods

        /// <summary>
        /// Offset in hours between UTC and site time; for example +2 turns a 10:00 UTC record into
        /// 12:00 on the timeline.
        /// </summary>
        private double _Timezone;
        /// <summary>
        /// True only while SetDefaultDates runs; the TimelineDateType setter ignores writes while
        /// it is set.
        /// </summary>
        private bool _DefaultDatesBeingSet;

        /// <summary>
        /// Loads timeline data only when the site has none yet; if the load reports DataLoaded
        /// false it removes packages without a file and reloads once. The result is false only when
        /// that recovery path is taken and either no bad package was found or the reload still
        /// failed; then rows are not built and IsDataLoaded stays false.
        /// </summary>
        private async Task<bool> LoadDataAsync() {
            bool initSuccess = true;
            // Let the user know the bad news...
            MessengerInstance.Send<string>(App.GetUIString("Loading", false), MessengerType.IsControlBusyWithMessage);

            // Timing is started here and stopped in whichever branch ends the load; a site whose
            // TimelineData is already present skips both the stop and setting IsDataLoaded.
            App.AnalyticsMonitor.TrackFeatureStart("Site.Timeline.Load.Timing");
            if (this.Site.TimelineData == null) {
                // The potentially slow load runs on a thread pool thread so the busy message stays
                // responsive.
                await Task.Run(() => { this.Site.LoadTimelineData(); });

                if (this.Site.TimelineData != null) {
                    if (this.Site.TimelineData.DataLoaded == false) {
                        // There's a chance (especially with channel-per-package) that we'll hit bad data. We can't recover from this error
                        // because we don't have enough data, so remove these errored packages and try again.
                        initSuccess = false;

                        // MUST TURN OFF GLOBAL LOADING INDICATOR!
                        MessengerInstance.Send<bool>(true, MessengerType.IsControlBusyOff);
                        // The busy indicator and timing are ended before RemoveBadPackages,
                        // because that method shows a modal message box.
                        App.AnalyticsMonitor.TrackFeatureStop("Site.Timeline.Load.Timing");

                        if (RemoveBadPackages()) {
                            // Reload is passed true and also runs on the thread pool; only a
                            // confirmed DataLoaded after it marks the view as loaded.
                            await Task.Run(() => this.Site.TimelineData.ReloadTimelineData(true));

                            if (this.Site.TimelineData != null && this.Site.TimelineData.DataLoaded == true) {
                                IsDataLoaded = true;
                                initSuccess = true;
                            }
                        }
                    }
                    else {
                        IsDataLoaded = true;
                        App.AnalyticsMonitor.TrackFeatureStop("Site.Timeline.Load.Timing");
                    }
                }
            }

            if (initSuccess) {
                // Rows are only built when the collection is empty or null, so calling this again
                // on an already populated view does not reset dates or rows.
                if (SiteTimelineItems == null || SiteTimelineItems.Count == 0) {
                    // Default dates must be set before rows are created and elements loaded,
                    // because the rows load elements within the zoom range.
                    SetDefaultDates();

                    // The minimap row uses channel 0, the Point type and AllDates, so it spans the
                    // whole data range instead of only the selection.
                    this.MinimapTimelineItem1 = new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.Point, ViewDateTypeEnum.AllDates, defaultExpanded: true, false, this.Site.CommonDescriptor.Location.TimeZoneOffset);

                    // Allow the other data to be loaded which will allow the For Each to run later.
                    await this.BuildItemsCollectionAsync(); // First items (Note, Event) to appear
                    // Elements are loaded only after the row collection exists, since
                    // ReloadElementsAsync walks SiteTimelineItems.
                    await this.ReloadElementsAsync();
                }
            }

            // Lastly, turn off the global loading indicator.
            MessengerInstance.Send<bool>(true, MessengerType.IsControlBusyOff);
            // The busy indicator is turned off on every path, including ones where it was already
            // turned off in the recovery branch.
            return initSuccess;
        }
        /// <summary>
        /// Method to remove "Bad Packages" (e.g., #999312942141385). 
        /// An example of a reason for doing this would be performing a site merge and a package calc was not re-ran.
        /// </summary>
        /// <returns></returns>
        private bool RemoveBadPackages() {
            // If no bad packages are found, return that false was found and do nothing. 
            if (this.Site.TimelineData.Packages.All(p => p.File != null)) {
                // False tells LoadDataAsync that nothing was removed, so it skips the reload and
                // reports failure.
                return false;
            }

            // If not, find the bad packages.
            IEnumerable<Package> rxPackages = this.Site.TimelineData.Packages.Where(p => p.File == null);

            // Distinct calendar days of removed packages, in the order first seen, used only for
            // the notice shown to the user.
            List<DateTime> badDates = new List<DateTime>();
            string date = string.Empty;

            // A package counts as bad when its File is null; each one is deleted from the data
            // store by number and logged before its date is recorded.
            foreach (Package badPackage in rxPackages) {
                // Delete the bad package.
                this.Site.DataStore.DeletePackageData(badPackage.Number);

                // Stash the date of the bad package and move on.
                SymProAppContext.Instance.Messagelogger.LogActionMessage("Bad package found. Removed package: " + badPackage.Number.ToString() + ".");
                // The timestamp is shifted by _Timezone hours before taking the date, so two
                // packages on the same shifted day add one entry.
                if (!badDates.Contains(badPackage.TimeStamp.AddHours(this._Timezone).Date)) {
                    badDates.Add(badPackage.TimeStamp.AddHours(this._Timezone).Date); // should convert to site timezone
                }
            }

            //now show notice to user which dates had bad packages with the option to re-calculate the site.
            date = string.Empty;
            // At most ten dates appear in the notice; e.g. dates A and B build "A, B, " and the
            // trim below leaves "A, B".
            foreach (var badDate in badDates.Take(10)) // only show the first 10 dates. 
            {
                date = date + badDate.ToShortDateString() + ", ";
            }

            // The trailing comma and space are trimmed before the date list is inserted into the
            // localized "DataRemoved" message.
            SymProAppContext.Instance.ShowMessageBox(App.GetUIStringFormatted("DataRemoved", false, date.TrimEnd(new char[] { ',', ' ' })
                , "{1}", "{2}", "{3}", "{4}")
);

            // True tells LoadDataAsync that at least one package was deleted and a reload is worth
            // trying.
            return true;
        }
        /// <summary>
        /// Method that will build a collection of ViewModels, one for each channel and resource type, so it can build the UI battery breakdown later.
        /// </summary>
        /// <returns></returns>
        private async Task BuildItemsCollectionAsync() {
            // Builds only when the collection is null or empty; HideEmptyChannels clears it to
            // null first so this guard lets a rebuild through.
            if (SiteTimelineItems == null || SiteTimelineItems.Count == 0) {
                // Offload the ViewModel creation to another thread.
                this.SiteTimelineItems = await Task.Run(() => {
                    // Row order in the view follows insertion order: the five fixed rows first,
                    // then channels 1 to 48, then channels 100 to 110.
                    var siteTimelineItems = new ObservableCollection<SiteTimelineItemViewModel>();

                    //first add sensor history item
                    double timezone = Convert.ToDouble(this._Site.CommonDescriptor.Location.TimeZoneOffset);

                    // Fixed rows all use channel 0; only LoggerNotes starts collapsed among them.
                    siteTimelineItems.Add(new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.ChannelSensor, ViewDateTypeEnum.SelectedDates, true, true, timezone));
                    siteTimelineItems.Add(new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.LoggerEvents, ViewDateTypeEnum.SelectedDates, defaultExpanded: true, true, timezone));
                    siteTimelineItems.Add(new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.LoggerNotes, ViewDateTypeEnum.SelectedDates, defaultExpanded: false, true, timezone));
                    siteTimelineItems.Add(new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.Task, ViewDateTypeEnum.SelectedDates, defaultExpanded: true, true, timezone));
                    siteTimelineItems.Add(new SiteTimelineItemViewModel(this, 0, ItemTypeEnum.PointResults, ViewDateTypeEnum.SelectedDates, defaultExpanded: true, true, timezone));

                    // Channels 1 to NumberOfChannels (48); the byte counter is fine because 48 is
                    // far below the byte limit.
                    for (byte i = 1; i <= NumberOfChannels(); i++) {
                        SiteTimelineItemViewModel timeline = new SiteTimelineItemViewModel(this, i, ItemTypeEnum.Channel, ViewDateTypeEnum.SelectedDates, defaultExpanded: false, true, timezone);
                        // A channel row is kept when it has elements or when empty channels are
                        // shown; the row is still constructed either way to find out.
                        if (timeline.ElementsAll.Count > 0 || !HideEmptyChannels) {
                            siteTimelineItems.Add(timeline);
                        }
                    }

                    // Channels 100 to 110 are added after the regular channels under the same
                    // empty-channel rule.
                    for (byte i = 100; i <= 110; i++) {
                        SiteTimelineItemViewModel timeline = new SiteTimelineItemViewModel(this, i, ItemTypeEnum.Channel, ViewDateTypeEnum.SelectedDates, defaultExpanded: false, true, timezone);
                        if (timeline.ElementsAll.Count > 0 || !HideEmptyChannels) {
                            siteTimelineItems.Add(timeline);
                        }
                    }

                    return siteTimelineItems;
                });
            }
        }

        /// <summary>
        /// Raised whenever any visible or selection date changes, carrying all four dates, not only
        /// the one that changed.
        /// </summary>
        public event EventHandler<TimelineDateChangedEventArgs> TimelineDateChangedHandler;
        /// <summary>
        /// Copies the delegate to a local before the null check so the invocation uses a single
        /// snapshot of subscribers.
        /// </summary>
        protected virtual void OnTimelineDateChanged(string datePropertyName) {
            EventHandler<TimelineDateChangedEventArgs> raiseEvent = TimelineDateChangedHandler;
            if (raiseEvent != null) {
                TimelineDateChangedEventArgs args = new TimelineDateChangedEventArgs();
                args.ZoomVisibleStart = this.ZoomVisibleStart;
                args.ZoomVisibleEnd = this.ZoomVisibleEnd;
                args.ZoomSelectionStart = this.ZoomSelectionStart;
                args.ZoomSelectionEnd = this.ZoomSelectionEnd;
                raiseEvent(this, args);
            }

            // Only visible range changes re-raise MinimapTimelineItem1, so the minimap can redraw
            // its visible window; selection changes do not.
            if (datePropertyName == "ZoomVisibleStart" || datePropertyName == "ZoomVisibleEnd") {
                RaisePropertyChanged("MinimapTimelineItem1");
            }
        }

        public event EventHandler HistoryViewTypeChangeHandler;
        /// <summary>
        /// Fired from the HistoryDateType setter before its PropertyChanged is raised.
        /// </summary>
        protected virtual void OnHistoryViewTypeChange() {
            EventHandler raiseEvent = HistoryViewTypeChangeHandler;

            if (raiseEvent != null) {
                raiseEvent(this, new EventArgs());
            }
        }
        #endregion // Methods

        #region Visibility Flags 

        /// <summary>
        /// True when a site is set and its data summary differs from the localized "NoData" text;
        /// with no site it is false.
        /// </summary>
        public bool SiteHasDataLoaded {
            get {
                if (this.Site == null) {
                    return false;
                }
                else {
                    return this.Site.GetDataSummary() != App.GetUIString("NoData", false) ? true : false;
                }
            }
        }

        #endregion

        #region ViewModel Properties 

        /// <summary>
        /// Default is intended for the range chosen by SetDefaultDates and Custom for any range
        /// changed through the zoom setters, each of which writes Custom.
        /// </summary>
        public enum TimelineDateTypeEnum {
            Default = 0,
            Custom = 1
        }
        /// <summary>
        /// Paired with HistoryDateType, which defaults to SelectedDates.
        /// </summary>
        public enum HistoryDateTypeEnum {
            All = 0,
            SelectedDates = 1
        }

        /// <summary>
        /// Sets the total and visible ranges to the data range padded by 1% on each side, and the
        /// selection to the last 30 days or all data if shorter. For example, 100 days of data is
        /// 144000 minutes, giving a 1440 minute (one day) buffer.
        /// </summary>
        private void SetDefaultDates() {
            // While this flag is set the TimelineDateType setter drops the Custom writes made by
            // every zoom setter below.
            _DefaultDatesBeingSet = true;

            DateTime firstDate = this.Site.TimelineData.FirstDate;
            DateTime lastDate = this.Site.TimelineData.LastDate;
            // The buffer is truncated to whole minutes and passed in the minutes slot of the days,
            // hours, minutes, seconds constructor.
            TimeSpan buffer = new TimeSpan(0, 0, (int)(lastDate.Subtract(firstDate).TotalMinutes * 0.01), 0);
            
            // Total range is set first; its setters do no clamping.
            this.ZoomTotalStart = firstDate.Subtract(buffer);
            this.ZoomTotalEnd = lastDate.Add(buffer);

            // Visible dates are set before selection dates so the selection setters clamp against
            // the new visible range, not the old one.
            this.ZoomVisibleStart = firstDate.Subtract(buffer);
            this.ZoomVisibleEnd = lastDate.Add(buffer);

            // Change these dates from the default load of one month to load/show all of the data if its less than 30 days.
            
            this.ZoomSelectionEnd = lastDate.Add(buffer);
            // Example: data from 1 Jan to 1 Mar is 59 days, so selection starts on 30 Jan; data
            // spanning 20 days starts the selection at the first date.
            if (lastDate.Subtract(firstDate).TotalDays > 30) { 
                this.ZoomSelectionStart = lastDate.AddDays(-30);
            }
            else {
                this.ZoomSelectionStart = firstDate;
            }
            this.TimelineDateType = TimelineDateTypeEnum.Default;

            _DefaultDatesBeingSet = false;
        }

        /// <summary>
        /// Row shown in the minimap; created in LoadDataAsync and reloaded first by
        /// ReloadElementsAsync.
        /// </summary>
        private SiteTimelineItemViewModel _MinimapTimelineItem1;
        public SiteTimelineItemViewModel MinimapTimelineItem1 {
            get {
                return _MinimapTimelineItem1;
            }
            set {
                _MinimapTimelineItem1 = value;
                RaisePropertyChanged("MinimapTimelineItem1");
            }
        }

        private ISymPROSite _Site;
        public ISymPROSite Site {
            get {
                return _Site;
            }
            set {
                _Site = value;
                RaisePropertyChanged("Site");
            }
        }

        /// <summary>
        /// Set true only by LoadDataAsync after a successful load or successful reload.
        /// </summary>
        private bool _IsDataLoaded = false;
        public bool IsDataLoaded {
            get {
                return _IsDataLoaded;
            }
            set {
                _IsDataLoaded = value;
                RaisePropertyChanged("IsDataLoaded");
            }
        }

        private TimelineDateTypeEnum _TimelineDateType;
        /// <summary>
        /// Writes are ignored while SetDefaultDates runs, so no change is raised in that window.
        /// </summary>
        public TimelineDateTypeEnum TimelineDateType {
            get {
                return _TimelineDateType;
            }
            set {
                if (!_DefaultDatesBeingSet) {
                    _TimelineDateType = value;
                    RaisePropertyChanged("TimelineDateType");
                }
            }
        }

        private HistoryDateTypeEnum _HistoryDateType = HistoryDateTypeEnum.SelectedDates;
        /// <summary>
        /// Setting this always fires HistoryViewTypeChangeHandler, even if the value is unchanged.
        /// </summary>
        public HistoryDateTypeEnum HistoryDateType {
            get {
                return _HistoryDateType;
            }
            set {
                _HistoryDateType = value;
                OnHistoryViewTypeChange(); // fire off event;

                RaisePropertyChanged("HistoryDateType");
            }
        }

        private bool _HideEmptyChannels = true;
        /// <summary>
        /// Changing this shows the busy message and clears SiteTimelineItems to null; the
        /// PropertyChanged handler then rebuilds the rows with the new filter and turns the busy
        /// indicator off.
        /// </summary>
        public bool HideEmptyChannels {
            get {
                return _HideEmptyChannels;
            }
            set {
                MessengerInstance.Send<string>(App.GetUIString("Loading", false), MessengerType.IsControlBusyWithMessage);
                _HideEmptyChannels = value;
                this.SiteTimelineItems = null;

                RaisePropertyChanged("HideEmptyChannels");
            }
        }

        /// <summary>
        /// Field initializers give a one month window ending now until SetDefaultDates replaces
        /// them with the data range.
        /// </summary>
        private DateTime _ZoomTotalStart = DateTime.Now.AddMonths(-1);
        public DateTime ZoomTotalStart {
            get {
                return _ZoomTotalStart;
            }
            set {
                // Total dates are not clamped and do not raise TimelineDateChangedHandler; they
                // also bound the history editor dates.
                _ZoomTotalStart = value;
                TimelineDateType = TimelineDateTypeEnum.Custom;

                RaisePropertyChanged("ZoomTotalStart");
            }
        }

        private DateTime _ZoomTotalEnd = DateTime.Now;
        public DateTime ZoomTotalEnd {
            get {
                return _ZoomTotalEnd;
            }
            set {
                _ZoomTotalEnd = value;
                TimelineDateType = TimelineDateTypeEnum.Custom;

                RaisePropertyChanged("ZoomTotalEnd");
            }
        }

        private DateTime _ZoomVisibleStart = DateTime.Now.AddMonths(-1);
        /// <summary>
        /// When the new visible start is later than the selection start, the selection start is
        /// pushed forward through its setter, which raises its own events first.
        /// </summary>
        public DateTime ZoomVisibleStart {
            get {
                return _ZoomVisibleStart;
            }
            set {
                _ZoomVisibleStart = value;
                // Make sure the selected and visible dates aren't out of whack.
                if (this.ZoomSelectionStart < _ZoomVisibleStart) {
                    this.ZoomSelectionStart = _ZoomVisibleStart;
                }

                TimelineDateType = TimelineDateTypeEnum.Custom;
                OnTimelineDateChanged("ZoomVisibleStart");
                RaisePropertyChanged("ZoomVisibleStart");
            }
        }

        private DateTime _ZoomVisibleEnd = DateTime.Now;
        /// <summary>
        /// When the new visible end is earlier than the selection end, the selection end is pulled
        /// back through its setter before this property reports its change.
        /// </summary>
        public DateTime ZoomVisibleEnd {
            get {
                return _ZoomVisibleEnd;
            }
            set {
                _ZoomVisibleEnd = value;
                // Make sure the selected and visible dates aren't out of whack.
                if (this.ZoomSelectionEnd > _ZoomVisibleEnd) {
                    this.ZoomSelectionEnd = _ZoomVisibleEnd;
                }

                TimelineDateType = TimelineDateTypeEnum.Custom;
                OnTimelineDateChanged("ZoomVisibleEnd");
                RaisePropertyChanged("ZoomVisibleEnd");
            }
        }

        private DateTime _ZoomSelectionStart = DateTime.Now.AddMonths(-1);
        /// <summary>
        /// A selection start earlier than the visible start is raised to the visible start, so the
        /// selection never begins outside the visible range.
        /// </summary>
        public DateTime ZoomSelectionStart {
            get {
                return _ZoomSelectionStart;
            }
            set {
                _ZoomSelectionStart = value;
                // Make sure the selected and visible dates aren't out of whack.
                if (_ZoomSelectionStart < this.ZoomVisibleStart) {
                    _ZoomSelectionStart = this.ZoomVisibleStart;
                }

                TimelineDateType = TimelineDateTypeEnum.Custom;
                // The axis labels are recomputed from the selection, so HeaderItems is re-raised
                // on every selection change.
                RaisePropertyChanged("HeaderItems");

                OnTimelineDateChanged("ZoomSelectionStart");
                RaisePropertyChanged("ZoomSelectionStart");
            }
        }

        private DateTime _ZoomSelectionEnd = DateTime.Now;
        /// <summary>
        /// A selection end later than the visible end is lowered to the visible end.
        /// </summary>
        public DateTime ZoomSelectionEnd {
            get {
                return _ZoomSelectionEnd;
            }
            set {
                _ZoomSelectionEnd = value;
                // Make sure the selected and visible dates aren't out of whack.
                if (_ZoomSelectionEnd > this.ZoomVisibleEnd) {
                    _ZoomSelectionEnd = this.ZoomVisibleEnd;
                }

                TimelineDateType = TimelineDateTypeEnum.Custom;
                RaisePropertyChanged("HeaderItems");

                OnTimelineDateChanged("ZoomSelectionEnd");
                RaisePropertyChanged("ZoomSelectionEnd");
            }
        }

        /// <summary>
        /// Built once in the constructor from Channel and Point; the collection instance never
        /// changes.
        /// </summary>
        private readonly ObservableCollection<ResourceType> _ResourceTypes;
        public ObservableCollection<ResourceType> ResourceTypes {
            get {
                return this._ResourceTypes;
            }
        }

        /// <summary>
        /// Built once in the constructor from Logger and LoggerPoint.
        /// </summary>
        private readonly ObservableCollection<ResourceType> _LoggerResourceTypes;
        public ObservableCollection<ResourceType> LoggerResourceTypes {
            get {
                return this._LoggerResourceTypes;
            }
        }
        
        private ResourceType _Channel;
        /// <summary>
        /// Each read creates a new ResourceType with resources Ch1 to Ch48, named with invariant
        /// culture digits; it is not cached.
        /// </summary>
        public ResourceType Channel {
            get {
                _Channel = new ResourceType("Channel");

                // Loop through the 48 channels.
                for (int i = 1; i <= NumberOfChannels(); i++) {
                    _Channel.Resources.Add(new Resource("Ch" + i.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
                return _Channel;
            }
        }

        /// <summary>
        /// Shared channel count used by both the Channel resources and the channel rows in
        /// BuildItemsCollectionAsync.
        /// </summary>
        private static int NumberOfChannels() {
            return 48;
        }

        private ResourceType _Logger;
        /// <summary>
        /// Each read creates a new ResourceType holding one Logger resource.
        /// </summary>
        public ResourceType Logger {
            get {
                _Logger = new ResourceType("Logger");

                _Logger.Resources.Add(new Resource("Logger"));
                return _Logger;
            }
        }

        private ResourceType _Point;
        /// <summary>
        /// Created on first read and reused after that; holds the single History resource.
        /// </summary>
        public ResourceType Point {
            get {
                if (_Point == null) {
                    _Point = new ResourceType("Point");
                    _Point.Resources.Add(new Resource("History"));
                }
                return _Point;
            }
        }

        private ResourceType _LoggerPoint;
        /// <summary>
        /// Created on first read and reused; named "Point" like Point but with Event, Note and Data
        /// resources.
        /// </summary>
        public ResourceType LoggerPoint {
            get {
                if (_LoggerPoint == null) {
                    _LoggerPoint = new ResourceType("Point");

                    _LoggerPoint.Resources.Add(new Resource("Event"));
                    _LoggerPoint.Resources.Add(new Resource("Note"));
                    _LoggerPoint.Resources.Add(new Resource("Data"));
                }
                return _LoggerPoint;
            }
        }

        private SiteTimelineItemViewModel _SelectedTimelineItem;
        public SiteTimelineItemViewModel SelectedTimelineItem {
            get {
                return _SelectedTimelineItem;
            }
            // A null value leaves the current selection in place, but the change notification is
            // still raised.
            set {
                if (value != null) {
                    _SelectedTimelineItem = value;
                }

                RaisePropertyChanged("SelectedTimelineItem");
            }
        }

        private ObservableCollection<SiteTimelineItemViewModel> _SiteTimelineItems;
        public ObservableCollection<SiteTimelineItemViewModel> SiteTimelineItems {
            get {
                return _SiteTimelineItems;
            }
            set {
                _SiteTimelineItems = value;
                RaisePropertyChanged("SiteTimelineItems");
            }
        }

        /// <summary>
        /// Names five channel groups; the matching brushes are the five group brush fields below.
        /// </summary>
        public enum CategoryName { Counter1To12, Analog13To15, Analog16To19, Analog20To26, Serial }

        private CategoryCollection _Categories;
        public CategoryCollection Categories {
            get {
                // Created on first read and then reused.
                return _Categories ?? (_Categories = new CategoryCollection {
                    new Category("Analog", new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A2A2A2"))), // Grey
                    new Category("Digital", new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5CA1BE"))),// Blue
                    new Category("Serial", new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5A5C66"))),// Dark Grey
                    new Category("Filtered", new SolidColorBrush(Color.FromArgb(192, 192, 192, 192))),
                    new Category("Data", new SolidColorBrush(Color.FromArgb(192, 0, 0, 153))) //dark blue;
                });
            }
        }

        /// <summary>
        /// Brushes for the channel groups in CategoryName order, plus one for calculated channels.
        /// </summary>
        public SolidColorBrush Counter1To12Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5CA1BE"));
        public SolidColorBrush Analog13To15Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#A2A2A2"));
        public SolidColorBrush Analog16To19Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#81821F"));
        public SolidColorBrush Analog20To26Brush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#E0AF3C"));
        public SolidColorBrush SerialChannelBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#5A5C66"));

        public SolidColorBrush CalculatedChannelBrush = (SolidColorBrush)new BrushConverter().ConvertFrom("#FEDF00");

        private CategoryCollection _LoggerCategories;
        public CategoryCollection LoggerCategories {
            get {
                // Created on first read and then reused; covers event, note and data entries.
                return _LoggerCategories ?? (_LoggerCategories = new CategoryCollection {
                    new Category("Event", new SolidColorBrush(Color.FromArgb(255, 48, 155, 70))), // Green
                    new Category("Note", new SolidColorBrush(Color.FromArgb(255, 126, 81, 161))),// Purple
                    new Category("Data", new SolidColorBrush(Color.FromArgb(255, 37, 160, 218))) //Nes Color
                });
            }
        }


        private TimeMarkerCollection _TimeMarkers;
        public TimeMarkerCollection TimeMarkers {
            get {
                // Created on first read; two markers, Normal in gray and High in red.
                return _TimeMarkers ?? (_TimeMarkers = new TimeMarkerCollection {
                    new TimeMarker("Normal", new SolidColorBrush(Colors.Gray)),
                    new TimeMarker("High", new SolidColorBrush(Colors.Red))
                });
            }
        }

        

        RelayCommand _ResetDefaultDatesCommand;
        /// <summary>
        /// The command is created on first read and the same instance is returned after that.
        /// </summary>
        public ICommand ResetDefaultDatesCommand {
            get {
                if (_ResetDefaultDatesCommand != null) {
                    return _ResetDefaultDatesCommand;
                }

                this._ResetDefaultDatesCommand = new RelayCommand(ResetDefaultDates);
                return _ResetDefaultDatesCommand;
            }
        }
        /// <summary>
        /// Resets total, visible and selection dates to their data-based defaults.
        /// </summary>
        void ResetDefaultDates() {
            SetDefaultDates();
        }

        /// <summary>
        /// Deletes the sensor history record of a channel whose UTC timestamp exactly equals the
        /// clicked local time minus _Timezone hours; e.g. 12:00 local at +2 looks for 10:00 UTC.
        /// Returns true only when a record is deleted.
        /// </summary>
        public bool DeleteHistoryDialog(DateTime localtimestamp, byte channel) {
            bool ret = false;
            DateTime utcDate = localtimestamp.AddHours(-this._Timezone);

            // The channel's full history is materialized once so the same list is used both to
            // find the record and to count records.
            List<SensorHistory> l = this.Site.DataStore.GetSensorHistory(channel).ToList();
            SensorHistory sorig = l.FirstOrDefault(item => item.TimeStamp == utcDate);
            if (sorig != null) {
                // A channel with a single history record keeps it; the user only gets a notice.
                if (l.Count() == 1) //cannot delete base history record
                {
                    // The notice has no effect on the return value, which stays false.
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SHDeleteNotPossible", false), App.GetUIString("SHDeleteCaption", false));                        
                }
                else if (SymProAppContext.Instance.ShowMessageBox(App.GetUIString("SHDeleteConfirm", false), App.GetUIString("SHDeleteCaption", false), MessageBoxButton.OKCancel) == MessageBoxResult.OK) {
                    // Deletion happens only after the user confirms with OK; Cancel leaves the
                    // record and returns false.
                    _Site.DataStore.DeleteSensorHistory(sorig);
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Opens the add editor for a new sensor history record near the clicked local time, and
        /// adds the result to the data store. Returns true only when the editor returns a record
        /// and it is added.
        /// </summary>
        public bool AddHistoryDialog(DateTime localtimestamp, byte channel) {
            bool ret = false;

            App.AnalyticsMonitor.TrackFeature("Timeline.CreateNewHistoryEntry");

            // Determine the previous and next history entries for this channel
            // Clone the previous record and display the add/edit dialog to display the history form
            // timeStamp is in utc so convert relate timestamp to utc before searching, convert result back to related timeStamp to show in dialog

            DateTime posDate = localtimestamp.AddHours(-this._Timezone); // UTC timestamp at clicked location 

            // If a record already exists at the clicked UTC time, the position moves one hour
            // later and is checked again; a record there too means no editor is shown.
            SensorHistory sc = this.Site.DataStore.GetSensorHistory(channel, posDate); // checks current location first
            if (sc != null) {
                posDate = posDate.AddHours(1);
                sc = this.Site.DataStore.GetSensorHistory(channel, posDate); // sets the range the + 1 hour
            }


            // Neighbors are looked up around the possibly shifted position and bound the editor's
            // date range.
            SensorHistory sp = this.Site.DataStore.GetPreviousSensorHistory(channel, posDate); // get reference for previous history point
            SensorHistory sn = this.Site.DataStore.GetNextSensorHistory(channel, posDate); // get reference for next history point

            // now create the new history based on the previous record you found.
            // the next history record is used as end date limit when editing the sensor history record
            if (sc == null) {
                // now show entry screen;
                SensorHistoryEditViewModel hev;

                // With no earlier record the editor is built from the UTC position and channel
                // alone, without the zoom date limits used in the other branch.
                if (sp == null) {
                    hev = new SensorHistoryEditViewModel(posDate, channel, Site);
                }
                else {
                    // With an earlier record the editor starts from that record, shows the clicked
                    // local time, and is limited to the total zoom range.
                    hev = new SensorHistoryEditViewModel(sp, Site, SensorHistoryEditViewModel.DisplayModeEnum.Add);
                    hev.TimeStamp = localtimestamp; //set timestamp to localtimestamp。
                    hev.MinDate = ZoomTotalStart;
                    hev.MaxDate = ZoomTotalEnd;
                }

                if (sn != null) // set max date to the timestamp of the next history entry
                {
                    // The next record's UTC time minus one minute, shifted to local time; e.g.
                    // next at 08:00 UTC with offset +3 gives a limit of 10:59.
                    hev.MaxDate = sn.TimeStamp.AddMinutes(-1).AddHours(this._Timezone); //set end of next tinestamp but in user timezone
                }

                // A null result adds nothing and the method returns false.
                SensorHistory rec = hev.DisplayEditor(); //use timestamp in user timezone
                if (rec != null) {
                    ((IDataStoreFoundation)this.Site.DataStore).Add(rec);
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Edits the stored record that matches the timeline item's channel and its local timestamp
        /// shifted back to UTC. The editor may move the record up to one hour outside the total
        /// zoom range on either side.
        /// </summary>
        public bool EditHistoryDialog(DateTime localtimestamp, Belmeto.LoggerApp.SymPro.Models.Timeline.SensorHistory sensorHistory) {
            bool ret = false;
            // A null item, an unmatched record or a null editor result all return false without
            // changing data.
            if (sensorHistory != null) {
                //find original history item
                SensorHistory forig = this.Site.DataStore.GetSensorHistory().FirstOrDefault(s => s.TimeStamp == sensorHistory.TimeStamp.AddHours(-this._Timezone) && s.Channel == sensorHistory.Channel);
                if (forig != null) {
                    SensorHistory fnew = new SensorHistoryEditViewModel(forig, Site, SensorHistoryEditViewModel.DisplayModeEnum.Edit) {
                        MinDate = ZoomTotalStart.AddHours(-1),
                        MaxDate = ZoomTotalEnd.AddHours(1),
                        EndDate = sensorHistory.EndDate
                    }.DisplayEditor();
                    if (fnew != null) {
                        // The original record and the edited copy are both passed so the data
                        // store can replace one with the other.
                        _Site.DataStore.EditSensorHistory(forig, fnew);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        #endregion

        #region Width

        /// <summary>
        /// Static Property to store actual width of the control. This will be called from the code behind.
        /// </summary>
        public static double ControlActualWidthStatic { get; set; }
        /// <summary>
        /// Zero means not yet known; the getter then takes the width stored by the view in
        /// ControlActualWidthStatic.
        /// </summary>
        private double _ControlWidth = 0;
        public double ControlWidth {
            get {
                // The static value is copied only while the field is zero, so an explicit nonzero
                // width set later is kept.
                if (this._ControlWidth == 0) {
                    this._ControlWidth = SiteTimelineViewModel.ControlActualWidthStatic;
                }
                return this._ControlWidth;
            }
            set {
                // A changed width starts a reload without awaiting it; raising ControlWidth below
                // also reaches the PropertyChanged handler, which reloads again.
                if (this._ControlWidth != value) {
                    this._ControlWidth = value;
                    // Reload everything.
                    this.ReloadElementsAsync();
                }

                // Raised even when the width is unchanged.
                this.RaisePropertyChanged("ControlWidth");
            }
        }
        /// <summary>
        /// Event handler that handler various view model property changes. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void SiteTimelineViewModel_PropertyChangedAsync(object sender, PropertyChangedEventArgs e) {
            // The try/finally makes sure the busy indicator shown by the HideEmptyChannels setter
            // is turned off even if the rebuild or reload throws.
            if (e.PropertyName == "HideEmptyChannels") {
                try {
                    // Works because the setter has already cleared SiteTimelineItems, which lets
                    // the rebuild guard pass.
                    await this.BuildItemsCollectionAsync();
                    await ReloadElementsAsync();
                }
                finally {
                    MessengerInstance.Send<bool>(true, MessengerType.IsControlBusyOff);
                }
            }

            // Width changes affect element placement, so all rows reload their elements.
            if (e.PropertyName == "ControlWidth") {
                await this.ReloadElementsAsync();
            }
        }

        /// <summary>
        /// Reloads the minimap row first, then each timeline row one at a time in collection order,
        /// passing false to each load.
        /// </summary>
        public async Task ReloadElementsAsync() {
            if (this.MinimapTimelineItem1 != null) {
                await this.MinimapTimelineItem1.LoadElementsInDateRangeAsync(false);
                // Re-raised so the minimap view picks up the newly loaded elements.
                RaisePropertyChanged("MinimapTimelineItem1");
            }
            if (SiteTimelineItems != null) {
                foreach (SiteTimelineItemViewModel tiv in SiteTimelineItems) {
                    await tiv.LoadElementsInDateRangeAsync(false);
                }
            }
        }
        #endregion

        #region Timeline Axis Labels

        /// <summary>
        /// Builds six axis labels on every read: the selection start, points at 20, 40, 60 and 80
        /// percent of the selection, and its end. For example, with a ControlWidth of 1090 the
        /// chart width is 1000, placing labels at 0, 200, 400, 600, 800 and 975.
        /// </summary>
        public ObservableCollection<TimelineHeaderItemViewModel> HeaderItems {
            get {

                ObservableCollection<TimelineHeaderItemViewModel> classes = new ObservableCollection<TimelineHeaderItemViewModel>();
                // Label times are spaced evenly over the selection; a 10 day selection puts the
                // labels two days apart.
                double totalChartSeconds = ZoomSelectionEnd.Subtract(ZoomSelectionStart).TotalSeconds;


                // Ninety units are taken off the width for label text before positions are
                // computed.
                double chartWidth = this.ControlWidth - 90; // Subtract the text spaces.

                classes.Add( new TimelineHeaderItemViewModel(this.ZoomSelectionStart.ToString("MMMM dd, htt"), 0, -90));
                classes.Add(new TimelineHeaderItemViewModel(this.ZoomSelectionStart.AddSeconds(totalChartSeconds * 0.2).ToString("MMMM dd, htt"), chartWidth  * 0.20, -55));
                classes.Add(new TimelineHeaderItemViewModel(this.ZoomSelectionStart.AddSeconds(totalChartSeconds * 0.4).ToString("MMMM dd, htt"), chartWidth * 0.40, -55));
                classes.Add(new TimelineHeaderItemViewModel(this.ZoomSelectionStart.AddSeconds(totalChartSeconds * 0.6).ToString("MMMM dd, htt"), chartWidth * 0.60, -55));
                classes.Add(new TimelineHeaderItemViewModel(this.ZoomSelectionStart.AddSeconds(totalChartSeconds * 0.8).ToString("MMMM dd, htt"), chartWidth * 0.80, -55));
                // The last label is placed 25 units short of the chart width.
                classes.Add(new TimelineHeaderItemViewModel(this.ZoomSelectionEnd.ToString("MMMM dd, htt"), chartWidth - 25, -90));

                return classes;
            }
        }
        #endregion
    }
}
