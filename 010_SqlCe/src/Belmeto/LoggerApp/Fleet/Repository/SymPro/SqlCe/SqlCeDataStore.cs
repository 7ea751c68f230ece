/*
 * Implements the data store over a SQL Server Compact database reached through an ISymproContext.
 * Write methods convert repository types to database row types before adding or deleting them, and
 * query methods convert rows back. Site, connection, automation and daily-logger rows are cached
 * in fields, and package summary values are recomputed lazily behind two dirty flags. Writes raise
 * private events whose handlers, attached in the constructor, clear those caches, and
 * InternalSaveChanges also drops the built descriptor. Most database work takes the context's
 * DbContextLock; raw SQL paths open their own SqlCeConnection, and many queries use a
 * commission-derived timestamp as their lower bound.
 */
using Microsoft.SqlServer.Server;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;
using Belmeto.SymProCommon.Structures;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe
{
    // This namespace sits inside 009's, so these names point at 007, the layer this store implements.
    using Types = Belmeto.Logger.Repository.SymphoniePro.Types;
    using LogEventArgs = Belmeto.Logger.Repository.SymphoniePro.LogEventArgs;

    /// <summary>
    /// Provides a connection to the SVProvider.sdf database using LINQ
    /// </summary>
    public class SqlCeDataStore : IDataStore, IDataStoreFoundation, IDataStoreQuery, IDataStoreUpdate, IDisposable
    {
        #region -=[ Members ]=-

        /// <summary>
        /// Every table access, save and lock goes through this context. Dispose sets it to null;
        /// after that only IsValid and LoadDailyLoggers check for null before using it.
        /// </summary>
        private ISymproContext m_SVContext;
        /// <summary>
        /// Built once by the Descriptor getter and set back to null by InternalSaveChanges, so the
        /// next read rebuilds it from fresh rows. It is guarded by dataStoreLockObject, not by
        /// DbContextLock.
        /// </summary>
        private DataStoreDescriptor m_DataStoreDescriptor;
        /// <summary>
        /// The four cached fields hold the last loaded rows. Each Load method returns its cached
        /// value when it is not null, and the Handle methods clear them when the matching event
        /// fires. A null cache means the next call queries the context again, including when the
        /// table was empty the last time.
        /// </summary>
        internal IEnumerable<DailySVLogger> cachedDailyLoggers;
        /// <summary>
        /// Cleared by both HandlePackageDataChanged and HandleLastConnectionUpdated, so package
        /// writes also force a fresh LastConnection read.
        /// </summary>
        internal LastConnection cachedLastConnection;
        /// <summary>
        /// Cleared only by HandleAutoActionSettingUpdated, which the UpdateAutoActionSettings and
        /// UpdateAutomationStarted methods trigger.
        /// </summary>
        internal AutoActionSetting cachedAutoActionSetting;
        /// <summary>
        /// Cleared by HandleSitePropertiesUpdated, which InternalSaveChanges raises, so any saving
        /// update method drops this cache.
        /// </summary>
        internal SiteProperty cachedSiteProperty;

        /// <summary>
        /// Private delegates rather than C# events: they change only through the Add and Remove
        /// methods below and are invoked by the Raise methods. The constructor attaches this
        /// class's own cache-clearing handlers to all four.
        /// </summary>
        private EventHandler<EventArgs> PackageDataChanged;
        private EventHandler<EventArgs> LastConnectionUpdated;
        private EventHandler<EventArgs> AutoActionSettingUpdated;
        private EventHandler<EventArgs> SitePropertiesUpdated;

        /// <summary>
        /// Guards only the lazily built m_DataStoreDescriptor; database access uses the context's
        /// DbContextLock instead.
        /// </summary>
        private object dataStoreLockObject = new object();

        #endregion

        #region -=[ Events ]=-

        /// <summary>
        /// This event is handled by the logger control to send text to the user
        /// </summary>
        public event EventHandler<LogEventArgs> LogEvent;

        /// <summary>
        /// Adds a handler without taking a lock. It reads the current delegate, builds the combined
        /// one and stores it with CompareExchange only if the field still holds the snapshot. If
        /// another thread changed the field in between, CompareExchange returns that newer value,
        /// the loop sees it differs from the snapshot and retries on it, so no concurrent
        /// subscription is lost.
        /// </summary>
        internal void AddPackageDataChangedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = PackageDataChanged;
            do
            {
                afterThat = onThis;
                // Delegates are immutable, so afterThat + invokeMethod creates a new delegate; the
                // field is replaced only if it still equals afterThat, and the returned value
                // tells the loop whether that happened.
                onThis = Interlocked.CompareExchange(ref PackageDataChanged, afterThat + invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Same compare-and-swap loop as the add method but subtracting the handler. Removing a
        /// handler that is not attached returns the delegate unchanged, so the exchange succeeds on
        /// the first pass and the loop ends.
        /// </summary>
        internal void RemovePackageDataChangedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = PackageDataChanged;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref PackageDataChanged, afterThat - invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Same lock-free add loop, applied to LastConnectionUpdated; the constructor uses it to
        /// attach HandleLastConnectionUpdated.
        /// </summary>
        internal void AddLastConnectionUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = LastConnectionUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref LastConnectionUpdated, afterThat + invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Lock-free removal for LastConnectionUpdated, retrying until no other thread changed the
        /// field between the read and the exchange.
        /// </summary>
        internal void RemoveLastConnectionUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = LastConnectionUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref LastConnectionUpdated, afterThat - invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Same lock-free add loop, applied to AutoActionSettingUpdated.
        /// </summary>
        internal void AddAutoActionSettingUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = AutoActionSettingUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref AutoActionSettingUpdated, afterThat + invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Lock-free removal for AutoActionSettingUpdated; a handler that was never attached leaves
        /// the field as it was.
        /// </summary>
        internal void RemoveAutoActionSettingUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = AutoActionSettingUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref AutoActionSettingUpdated, afterThat - invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Same lock-free add loop, applied to SitePropertiesUpdated, whose handler clears
        /// cachedSiteProperty.
        /// </summary>
        internal void AddSitePropertiesUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = SitePropertiesUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref SitePropertiesUpdated, afterThat + invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        /// <summary>
        /// Lock-free removal for SitePropertiesUpdated.
        /// </summary>
        internal void RemoveSitePropertiesUpdatedHandler(EventHandler<EventArgs> invokeMethod)
        {
            EventHandler<EventArgs> onThis;
            EventHandler<EventArgs> afterThat;

            onThis = SitePropertiesUpdated;
            do
            {
                afterThat = onThis;
                onThis = Interlocked.CompareExchange(ref SitePropertiesUpdated, afterThat - invokeMethod, afterThat);
            }
            while (onThis != afterThat);
        }

        #endregion

        #region -=[ Constructor ]=-

        /// <summary>
        /// Creates a <see cref="IDataStore"/> object.
        /// </summary>
        internal SqlCeDataStore(ISymproContext sourceContext)
        {
            // The context must be stored first: GetBufferedCommissionDate below reads it and,
            // through LoadSiteProperty, fills cachedSiteProperty during construction.
            this.m_SVContext = sourceContext;
            // Path later feeds the raw SqlCeConnection work in DeleteReport and DeletePackageData
            // and becomes the descriptor's SiteFileIdentifier.
            this.Path = sourceContext.Path;
            // Computed here and again only when the commission date or timezone changes. A null
            // result turns off the lower-bound filtering in the span-based queries.
            m_BufferedLastPackageTimestamp = GetBufferedCommissionDate();
            // The handlers are attached after the initial load, so nothing is cleared during
            // construction; from here on each Raise call resets the matching cache.
            AddPackageDataChangedHandler(HandlePackageDataChanged);
            AddLastConnectionUpdatedHandler(HandleLastConnectionUpdated);
            AddAutoActionSettingUpdatedHandler(HandleAutoActionSettingUpdated);
            AddSitePropertiesUpdatedHandler(HandleSitePropertiesUpdated);
        }

        #endregion

        #region -=[ LoggingEnabled ]=-

        /// <summary>
        /// Off by default, since a bool field starts false; Log returns at once until a caller sets
        /// LoggingEnabled.
        /// </summary>
        private bool m_LoggingEnabled;
        public bool LoggingEnabled
        {
            get { return m_LoggingEnabled; }
            set { m_LoggingEnabled = value; }
        }

        #endregion

        #region -=[ Site Id Member ]=-

        public DataStoreDescriptor Descriptor
        {
            get
            {
                // The lock stops two threads from building the descriptor at the same time; once
                // built, later reads skip the whole block and return the same instance until
                // InternalSaveChanges clears it.
                lock (dataStoreLockObject)
                {
                    if (m_DataStoreDescriptor == null)
                    {
                        // Logged only when the descriptor is actually rebuilt, not on every read.
                        Log("SitePropertyDescriptor()");

                        m_DataStoreDescriptor = new DataStoreDescriptor();

                        // The three Load calls go through the row caches, so a rebuild queries the
                        // database only for rows not cached yet.
                        SiteProperty siteProperty = LoadSiteProperty();
                        LastConnection lastConnection = LoadLastConnection();
                        AutoActionSetting autoActionSetting = LoadAutoActionSetting();

                        // Equipment fields keep their defaults when no LastConnection row exists.
                        if (lastConnection != null)
                        {
                            // StringsManager turns numeric model codes into printable names
                            // through the lookup tables named in each CID call.
                            StringsManager strings = StringsManager.GetInstance();
                            m_DataStoreDescriptor.LastKnownEquipment.LoggerFW = lastConnection.LastLoggerFirmware;
                            m_DataStoreDescriptor.LastKnownEquipment.LoggerSN = lastConnection.LastLoggerSerialNumber;
                            // GetValueOrDefault turns a null model into 0 before the name lookup,
                            // while the raw nullable value is kept in LoggerModelNum.
                            m_DataStoreDescriptor.LastKnownEquipment.LoggerModel = strings.CID("ComponentTypeT", lastConnection.LastLoggerModel.GetValueOrDefault()).Printable;
                            m_DataStoreDescriptor.LastKnownEquipment.LoggerModelNum = lastConnection.LastLoggerModel;
                            // Reading LastPackageTimestamp runs UpdatePackageData when its dirty
                            // flags are set. Package data replaces the connection data when a
                            // package timestamp exists and either no connection time is stored or
                            // the package is newer; for example a package at 14:00 against a
                            // connection at 09:00 switches the logger fields to the package
                            // values.
                            if ((LastPackageTimestamp != null) && ((lastConnection.LastConnectionTime == null) || ((LastPackageTimestamp > lastConnection.LastConnectionTime))))
                            {
                                m_DataStoreDescriptor.LastKnownEquipment.LoggerFW = LastPackageRevision;
                                m_DataStoreDescriptor.LastKnownEquipment.LoggerSN = LastPackageSerialNumber;
                                int model;
                                // Utilities.LoggerModelPrefix turns the component type into text,
                                // and only a numeric result updates LoggerModelNum. On a failed
                                // parse TryParse sets model to 0, and that 0 is what the name
                                // lookup below receives.
                                if (Int32.TryParse(Utilities.LoggerModelPrefix(LastPackageComponentType), out model))
                                { 
                                    m_DataStoreDescriptor.LastKnownEquipment.LoggerModelNum = model;
                                }
                                m_DataStoreDescriptor.LastKnownEquipment.LoggerModel = strings.CID("ComponentTypeT", model).Printable;
                            }
                            // iPack fields are filled only when an iPack firmware value was
                            // stored; otherwise they keep their defaults.
                            if (lastConnection.LastiPackFirmware != null)
                            {
                                m_DataStoreDescriptor.LastKnownEquipment.iPackFW = lastConnection.LastiPackFirmware;
                                m_DataStoreDescriptor.LastKnownEquipment.iPackSN = lastConnection.LastiPackSerialNumber;
                                m_DataStoreDescriptor.LastKnownEquipment.iPackModel = strings.CID("iPackTypeT", lastConnection.LastiPackModel.GetValueOrDefault()).Printable;
                                m_DataStoreDescriptor.LastKnownEquipment.iPackModelNum = lastConnection.LastiPackModel;
                            }
                        }

                        // Automation counts as enabled when any of the three action flags is true;
                        // a null flag counts as false, so three nulls give false.
                        m_DataStoreDescriptor.AutomationIsEnabled = 
                            (autoActionSetting.AutoActionRetriveUnsentFiles ?? false) 
                            || (autoActionSetting.AutoActionUpdateLoggerFW ?? false)
                            || (autoActionSetting.AutoActionUpdateiPackFW ?? false);
                        // The stored summary is at most 2000 characters long when written by
                        // UpdateAutoActionSettings, which cuts longer text.
                        m_DataStoreDescriptor.LastConnection.AutomationSummary = autoActionSetting.LastAutoActionSummary;
                        // AutomationRunning depends only on whether a start time is stored, not on
                        // how old it is; UpdateAutomationStarted with null is what turns it off.
                        if (autoActionSetting.AutomationStarted == null)
                        {
                            m_DataStoreDescriptor.LastConnection.AutomationRunning = false;
                        }
                        else
                        {
                            m_DataStoreDescriptor.LastConnection.AutomationRunning = true;
                        }

                        // Site, location and remote settings are set only when a SiteProperty row
                        // exists; without one the descriptor carries just equipment and automation
                        // data.
                        if (siteProperty != null)
                        {
                            m_DataStoreDescriptor.SiteFileIdentifier = Path;
                            m_DataStoreDescriptor.TowerType = siteProperty.TowerType;
                            m_DataStoreDescriptor.RemoteSettings.KeepAlive = siteProperty.KeepAlive;
                            m_DataStoreDescriptor.RemoteSettings.SkipDownload = siteProperty.SkipDownload;
                            // The stored bool maps true to Imperial and false to Metric;
                            // UpdateSiteProperty writes it back the same way.
                            m_DataStoreDescriptor.Identification.Units = siteProperty.Units ? SvUnits.Imperial : SvUnits.Metric;
                            m_DataStoreDescriptor.Identification.SiteDescription = siteProperty.SiteDescription;
                            // SiteNumber is stored as int and exposed as uint;
                            // UpdateSiteProperty(uint) casts in the other direction.
                            m_DataStoreDescriptor.Identification.SiteNumber = (uint)siteProperty.SiteNumber;
                            m_DataStoreDescriptor.Identification.ProjectDescription = siteProperty.Project;
                            m_DataStoreDescriptor.Identification.CommissionDate = siteProperty.CommissionDate;
                            m_DataStoreDescriptor.Location.Description = siteProperty.Location;
                            m_DataStoreDescriptor.Location.LockLocationInfo = siteProperty.LockLocationInfo;
                            m_DataStoreDescriptor.Location.Elevation = siteProperty.Elevation;
                            m_DataStoreDescriptor.Location.Latitude = siteProperty.Latitude;
                            m_DataStoreDescriptor.Location.Longitude = siteProperty.Longitude;
                            // Timezone is a decimal count of hours, such as 5.5, converted to
                            // double here; GetBufferedCommissionDate uses the same value to shift
                            // the commission date.
                            m_DataStoreDescriptor.Location.TimeZoneOffset = (double)siteProperty.Timezone;
                            m_DataStoreDescriptor.RemoteSettings.DestinationHost = siteProperty.IPAddress;
                            m_DataStoreDescriptor.RemoteSettings.RemoteMode = siteProperty.RemoteMode;
                            m_DataStoreDescriptor.RemoteSettings.PhoneNumber = siteProperty.PhoneNumber;
                            m_DataStoreDescriptor.RemoteSettings.Pin = (uint?)siteProperty.Pin;
                            m_DataStoreDescriptor.LoggerInitiatedDescriptor.Enabled = siteProperty.CallOutEnabled;
                            m_DataStoreDescriptor.LoggerInitiatedDescriptor.Interval = siteProperty.CallOutInterval;
                            m_DataStoreDescriptor.LoggerInitiatedDescriptor.TimeOfDay = siteProperty.CallOutTimeOfDay;
                            // Logger-initiated calls carry no timeout in the descriptor; only the
                            // listening descriptor below receives one.
                            m_DataStoreDescriptor.LoggerInitiatedDescriptor.Timeout = null;
                            m_DataStoreDescriptor.LoggerListeningDescriptor.Enabled = siteProperty.CallInEnabled;
                            m_DataStoreDescriptor.LoggerListeningDescriptor.Interval = siteProperty.CallInInterval;
                            m_DataStoreDescriptor.LoggerListeningDescriptor.TimeOfDay = siteProperty.CallInTimeOfDay;
                            // A null stored timeout stays null; any stored value is converted from
                            // int to uint.
                            m_DataStoreDescriptor.LoggerListeningDescriptor.Timeout = siteProperty.CallListenTimeout == null ? (uint?)null : (uint?)siteProperty.CallListenTimeout.GetValueOrDefault();

                            // Connection time, battery and signal strength are copied only when
                            // both a SiteProperty row and a LastConnection row exist.
                            if (lastConnection != null)
                            {
                                m_DataStoreDescriptor.LastConnection.Start = lastConnection.LastConnectionTime;
                                m_DataStoreDescriptor.LastConnection.MainBattery = lastConnection.LastBatteryTenths;
                                m_DataStoreDescriptor.LastConnection.SignalStrength = lastConnection.LastSignalStrength;
                            }
                        }
                    } // END -> m_DataStoreDescriptor != null
                } // END -> lock this

                return m_DataStoreDescriptor;
            }
        }

        #endregion

        #region -=[ ConnectionString ]=-
        /// <summary>
        /// Gets the Connection String
        /// </summary>
        public string ConnectionString
        {
            // Both members pass straight through to the context, so the bulk writer and this class
            // share one connection string and one lock object.
            get { return m_SVContext.ConnectionString; }
        }

        /// <summary>
        /// Gets the DbContext lock
        /// </summary>
        public object DbContextLock
        {
            // Callers outside this class can lock on this object to keep their own work from
            // overlapping the store's database calls.
            get { return m_SVContext.DbContextLock; }
        }
        #endregion

        #region -=[ Path ]=-
        private string m_Path;
        public string Path
        {
            get { return m_Path; }
            set { m_Path = value; }
        }

        #endregion

        #region -=[ BulkCopy ]=-

        /// <summary>
        /// Each BulkCopy overload materializes the input with ToList, converts it to the database
        /// row type and hands it to InternalBulkCopy together with the caller's table name.
        /// </summary>
        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVAnemometer> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        /// <summary>
        /// Same conversion path as the anemometer overload; only the element type differs.
        /// </summary>
        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVGeneric> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVSimple> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVTotalizer> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVVane> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        /// <summary>
        /// Bulk-copied daily logger rows raise PackageDataChanged through InternalBulkCopy, which
        /// clears cachedDailyLoggers.
        /// </summary>
        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailySVLogger> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailySVDigitalChannel> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailySVAnalogChannel> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailySerialChannel> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailyCalculatedChannel> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DailySVDiagnostic> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVRemoteComm> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        public void BulkCopy(string destinationTableName, IEnumerable<Types.DataPointsSVDiagnostic> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        /// <summary>
        /// Event items follow the same bulk path; the table name is taken from the caller and not
        /// checked against the element type.
        /// </summary>
        public void BulkCopy(string destinationTableName, IEnumerable<Types.EventItem> collection)
        {
            this.InternalBulkCopy(
                destinationTableName,
                collection.ToList().ConvertToSqlCeType());
        }

        private void InternalBulkCopy<T>(string destinationTableName, IEnumerable<T> collection)
        {
            // Runs the writer under DbContextLock, so bulk inserts do not overlap other operations
            // that take the same lock.
            lock (this.DbContextLock)
            {
                using (var bulkCopy = this.CreateBulkWriter<T>())
                {
                    // The three Run calls pass, in order, the destination table, the rows, and
                    // then no argument.
                    bulkCopy.Run(destinationTableName);
                    bulkCopy.Run(collection);
                    bulkCopy.Run();
                    bulkCopy.Dispose();
                }
            }

            // Raised after the lock is released and only if the copy did not throw. The handler
            // sets m_RequireFirstLoad and clears the daily logger and last connection caches, so
            // later reads see the new rows.
            RaisePackageDataChangedEvent();
        }

        /// <summary>
        /// Used for creating the bulk writer this class will use, allow separation of unit test by extending 
        /// this class and overriding this method to provide a new instance of a mock object.
        /// </summary>
        /// <returns>A new instance of a bulk writer object</returns>
        internal virtual IScriptRunner CreateBulkWriter<T>()
        {
            // Each call builds a new writer from the context's connection string; InternalBulkCopy
            // disposes it when the copy ends.
            return new SqlCeBulkWriter(this.ConnectionString);
        }
    
        #endregion
    
        #region -=[ IsValid ]=-
        /// <summary>
        /// Returns TRUE if the database file exists and is opened properly. 
        /// </summary>
        public bool IsValid
        {
            get
            {
                Log("IsValid");

                // After Dispose the context is null, so this returns false instead of throwing.
                if (m_SVContext == null)
                {
                    return false;
                }

                // Whether the file is usable is decided by the context; this property only adds
                // the null guard and logging.
                return m_SVContext.IsValid();
            }
        }
        #endregion

        #region -=[ SITE PROPERTY ]

        #region -=[ Save ]=-
        /// <summary>
        /// Saves the changes made to the SVProvider.sdf file.
        /// </summary>
        private void InternalSaveChanges()
        {
            Log("InternalSaveChanges()");
            // Saves pending context changes, then clears cachedSiteProperty through the event and
            // drops the descriptor. Every Update method below funnels through here, so even an
            // event item or note update forces the next Descriptor read to rebuild.
            m_SVContext.Save();
            RaiseSitePropertiesUpdated();
            lock (dataStoreLockObject)
            {
                // Setting the field to null under the same lock the Descriptor getter uses means a
                // reader either gets the old instance or rebuilds a new one, never a half-built
                // one.
                m_DataStoreDescriptor = null; // reload data the next time it is needed.
            }
        }
        #endregion

        #region -=[ HasSiteProperty ]=-
        /// <summary>
        /// Returns TRUE if there contains a row in the SiteProperty table, otherwise FALSE.
        /// </summary>
        public bool HasSiteProperty
        {
            // Goes through GetSiteProperty, so the cached row is converted to the repository type
            // just to test it against null.
            get { return GetSiteProperty() != null; }
        }
        #endregion

        #region -=[ SiteProperty.Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.SiteProperty"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.SiteProperty item)
        {
            // Converts first and delegates, so public and internal inserts share the same logging
            // and event.
            InsertSiteProperty(item.ConvertToSqlCeType());
        }

        internal void InsertSiteProperty(SiteProperty item)
        {
            Log("SiteProperty.Add(sitePropertyNumber = " + item.SiteNumber + ")");

            // Only adds the row to the context; no Save follows here, so the row is written by
            // whichever later call saves the context.
            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.SiteProperties.Add(item);
            }
            
            // Clears cachedSiteProperty so the next LoadSiteProperty queries again and can return
            // the newly added row.
            RaiseSitePropertiesUpdated();
        }

        #endregion

        #region -=[ SiteProperty.Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.SiteProperty"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        internal void DeleteSiteProperty(SiteProperty item)
        {
            Log("SiteProperty.Delete(sitePropertyNumber = " + item.SiteNumber + ")");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.SiteProperties.Delete(item);
                // InternalSaveChanges runs inside DbContextLock here; it saves the delete, clears
                // the site cache and resets the descriptor.
                InternalSaveChanges();
            }

            RaiseSitePropertiesUpdated();
        }
        #endregion
    	
        #endregion

        #region -=[ NOTES ]

        #region -=[ Note.Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.Note"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.Note item)
        {
            // The log line carries the caller's NoteID, which for a new note may not yet hold the
            // stored value.
            Log("Note.Add(noteid = " + item.NoteID + ")");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.Notes.Add(item.ConvertToSqlCeType());
                // Saved at once inside the lock, unlike the data point, daily, event and setting
                // adds, which leave saving to a later call.
                m_SVContext.Save();
            }
        }
        #endregion

        #region -=[ Note.Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.Note"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.Note item)
        {
            Log("Note.Delete(noteid = " + item.NoteID + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Deletes by passing a freshly converted object rather than a row loaded from the
                // context; matching it to the stored row is left to Notes.Delete.
                m_SVContext.Notes.Delete(item.ConvertToSqlCeType());
                m_SVContext.Save();
            }
        }
        #endregion

        #endregion

        #region -=[ SERIALNUMBERHISTORY ]

        #region -=[ SerialNumberHistory.Add ]=-
        public void Add(Types.SerialNumberHistory item)
        {
            Log("SerialNumberHistory.Add(serialnumberid = " + item.SerialNumberID + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Same add-and-save pattern as Note.Add; no event is raised, so no cache is
                // cleared.
                m_SVContext.SerialNumberHistories.Add(item.ConvertToSqlCeType());
                m_SVContext.Save();
            }
        }
        #endregion

        #region -=[ SerialNumberHistory.Delete ]=-
        public void Delete(Types.SerialNumberHistory item)
        {
            Log("SerialNumberHistory.Delete(serialnumberid = " + item.SerialNumberID + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Removal is saved at once, like the add above.
                m_SVContext.SerialNumberHistories.Delete(item.ConvertToSqlCeType());
                m_SVContext.Save();
            }
        }
        #endregion

        #endregion

        #region -=[ AUTO ACTION SETTINGS ]

        #region -=[ HasAutoActionSetting ]=-
        /// <summary>
        /// Returns TRUE if there exists a row in the AutoActionSetting table; otherwise FALSE.
        /// </summary>
        public bool HasAutoActionSetting
        {
            get
            {
                // Reads through LoadAutoActionSetting, so repeated checks cost one query until the
                // automation cache is cleared.
                return GetAutoActionSetting() != null;
            }
        }
        #endregion

        #region -=[ AutoActionSetting.Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.AutoActionSetting"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.AutoActionSetting item)
        {
            Log("AutoActionSetting.Add(sitePropertyNumber = " + item.SiteNumber + ")");

            lock (m_SVContext.DbContextLock)
            {
                // No Save and no event follow, so cachedAutoActionSetting is not cleared by this
                // call.
                m_SVContext.AutoActionSettings.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ AutoActionSetting.Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.AutoActionSetting"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.AutoActionSetting item)
        {
            Log("AutoActionSetting.Delete(sitePropertyNumber = " + item.SiteNumber + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Like the add, this leaves both saving and cache clearing to other calls.
                m_SVContext.AutoActionSettings.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region -=[ LAST CONNECTION ]

        #region -=[ HasLastConnection ]=-
        /// <summary>
        /// Returns TRUE if there exists a row in the LastConnection table; otherwise FALSE.
        /// </summary>
        public bool HasLastConnection
        {
            get
            {
                // Uses the cached LastConnection row when present, so this reflects the database
                // only after the last cache clear.
                return GetLastConnection() != null;
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.LastConnection"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.LastConnection item)
        {
            Log("LastConnection.Add(lastconnectiontime = " + item.LastConnectionTime + ")");

            lock (m_SVContext.DbContextLock)
            {
                // The row is only added to the context here; the event below still clears
                // cachedLastConnection so the next load queries again.
                m_SVContext.LastConnections.Add(item.ConvertToSqlCeType());
            }
            
            // Raised outside the lock; the handler drops cachedLastConnection but leaves
            // m_DataStoreDescriptor as it is.
            RaiseLastConnectionUpdatedEvent();
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.LastConnection"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.LastConnection item)
        {
            Log("LastConnection.Delete(lastconnectiontime = " + item.LastConnectionTime + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Removal is not saved here; the event still clears the cache so the next read
                // asks the context again.
                m_SVContext.LastConnections.Delete(item.ConvertToSqlCeType());
            }
            
            RaiseLastConnectionUpdatedEvent();
        }
        #endregion

        #endregion

        #region FILE ***********************************************************

        #region -=[ HasFile ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="File"/> item.
        /// </summary>
        public bool HasFile
        {
            get
            {
                Log("HasFile");

                lock (m_SVContext.DbContextLock)
                {
                    // True as soon as one file row exists; an empty table gives false.
                    return m_SVContext.Files.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.File"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.File file)
        {
            Log("File.Add(fileid = " + file.FileID + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Validation runs inside the lock; a throw releases the lock through the lock
                // statement and nothing is added. A PackageID of 0 is treated as unset.
                if (file.PackageID == 0)
                    throw new Exception("You must specify the package for the file before adding it to the File table.");

                // A null or empty file name is rejected before any conversion takes place.
                if (String.IsNullOrEmpty(file.FileName))
                    throw new Exception("You must specify the FileName for the file before adding it to the File table.");

                // DateTime.MinValue is the value of an unset DateTime, so an unset import date
                // becomes the current UTC time while an explicit value is kept.
                if (file.ImportDate == DateTime.MinValue)
                    file.ImportDate = DateTime.UtcNow;

                var sqlceFile = file.ConvertToSqlCeType();
                m_SVContext.Files.Add(sqlceFile);
                // Save comes before FileID is read back, so the caller's object receives the ID
                // the stored row holds after the insert.
                m_SVContext.Save();
                file.FileID = sqlceFile.FileID;
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.File> items)
        {
            Log("File.Add(...)");

            lock (m_SVContext.DbContextLock)
            {
                // Unlike Add, this skips the PackageID, FileName and ImportDate checks, saves
                // nothing and copies no IDs back to the callers' objects.
                m_SVContext.Files.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.File"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.File item)
        {
            Log("File.Delete(fileId = " + item.FileID + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Not saved here; the row leaves the database on a later save of the context.
                m_SVContext.Files.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region PACKAGE ********************************************************

        #region -=[ HasPackage ]=-
        /// <summary>
        /// Returns TRUE if a <see cref="Package"/> exists in the Package table; otherwise FALSE.
        /// </summary>
        public bool HasPackage
        {
            get
            {
                Log("HasPackage");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one package row exists; the package summaries use the
                    // same table through UpdatePackageData.
                    return m_SVContext.Packages.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.Package"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.Package package)
        {
            Log("Package.Add(packagenumber = " + package.Number + ")");

            lock (m_SVContext.DbContextLock)
            {
                // An unset TimeStamp becomes the current time in UTC; DateTime.Now.ToUniversalTime
                // gives the same instant as DateTime.UtcNow.
                if (package.TimeStamp == DateTime.MinValue)
                {
                    package.TimeStamp = DateTime.Now.ToUniversalTime();
                }

                var sqlcepackage = package.ConvertToSqlCeType();
                m_SVContext.Packages.Add(sqlcepackage);
                // Saved before the PackageID is copied back so the caller's package holds the
                // stored row's ID; files added afterwards need it, since File.Add rejects a
                // PackageID of 0.
                m_SVContext.Save();
                package.PackageID = sqlcepackage.PackageID;
            }

            // Sets m_RequireFirstLoad, so the next FirstPackageTimestamp or LastPackage read
            // reruns the summary queries.
            RaisePackageDataChangedEvent();
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.Package> items)
        {
            Log("SeriesDefinition.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                // Bulk add without Save; the event after the lock still marks the package
                // summaries for recompute.
                m_SVContext.Packages.AddAll(items.ToList().ConvertToSqlCeType());
            }
            RaisePackageDataChangedEvent();
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.Package"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.Package item)
        {
            Log("Package.Delete(packageNumber = " + item.Number + ")");

            lock (m_SVContext.DbContextLock)
            {
                // Not saved here, yet the event below still marks summaries for recompute, so they
                // are rebuilt from whatever the database holds at the next read.
                m_SVContext.Packages.Delete(item.ConvertToSqlCeType());
            }
            RaisePackageDataChangedEvent();
        }

        #endregion

        #endregion

        #region SENSOR HISTORY *************************************************

        #region -=[ HasSensorHistory ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="SensorHistory"/> item in the table, otherwise FALSE.
        /// </summary>
        public bool HasSensorHistory
        {
            get
            {
                Log("HasSensorHistory");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one sensor history row exists on any channel.
                    return m_SVContext.SensorHistories.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.SensorHistory item)
        {
            Log("SensorHistory.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // The conversion carries the two enum fields as well.
                var sqlce = item.ConvertToSqlCeType();

                m_SVContext.SensorHistories.Add(sqlce);
                // Saved at once, so the row is stored before EditSensorHistory moves on to
                // collapsing duplicates.
                m_SVContext.Save();
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.SensorHistory> items)
        {
            Log("SensorHistory.Add(...)");

            lock (m_SVContext.DbContextLock)
            {
                // Bulk add without Save or event, unlike the single add above.
                m_SVContext.SensorHistories.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.SensorHistory item)
        {
            Log("SensorHistory.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                // Matches on TimeStamp and Channel only, the same pair FindSensorHistory uses to
                // find a row. Single throws when zero or several rows match, so exactly one stored
                // history must have this pair.
                var lookup = m_SVContext.SensorHistories.FindAll().Single(u => u.TimeStamp == item.TimeStamp && u.Channel == item.Channel);
                if (lookup != null)
                {
                    m_SVContext.SensorHistories.Delete(lookup);
                    // Saved at once, so CollapseDuplicateAdjacentHistories, which calls this once
                    // per redundant row, persists each removal as it goes.
                    m_SVContext.Save();
                }
            }
        }
        #endregion

        #endregion

        #region SAVEDREPORTS ***************************************************

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.Report"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.Report report)
        {
            // The report object is formatted with its own ToString, not its ReportID.
            Log("Report.Add(reportid = " + report + ")");

            lock (m_SVContext.DbContextLock)
            {
                var sqlceitem = report.ConvertToSqlCeType();
                m_SVContext.Reports.Add(sqlceitem);
                m_SVContext.Save();
                // ReportID is copied back after Save so the caller can attach series definitions
                // to the report; GetSeriesDefinitions filters on that ID.
                report.ReportID = sqlceitem.ReportID;
            }
        }
        #endregion

        #region -=[ DeleteReport ]=-
        /// <summary>
        /// Deletes the specified <see cref="Belmeto.Logger.SqlCe.Types.Report"/> and all it's related
        /// <see cref="Belmeto.Logger.SqlCe.Types.SeriesDefinition"/> elements.
        /// </summary>
        public void DeleteReport(Types.Report item)
        {
            Log("Report.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                // Runs raw SQL on its own connection to the file at Path rather than through the
                // context. Locks are reentrant for the same thread, so ExecuteNonQuerySql can take
                // DbContextLock again while it is held here.
                using (SqlCeConnection conn = new SqlCeConnection(GetDbConnectionString(Path)))
                {
                    // Series definitions go first so no definition is left pointing at a report
                    // that is already gone.
                    ExecuteNonQuerySql(conn, "DELETE FROM Product_SeriesDefinition WHERE ReportID = " + item.ReportID);
                    ExecuteNonQuerySql(conn, "DELETE FROM Product_Report WHERE ReportID = " + item.ReportID);
                }
            }
            // Saves the context after the raw deletes, outside the lock, which writes any change
            // the context was already holding.
            m_SVContext.Save();
        }
        #endregion
      
        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.SeriesDefinition"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.SeriesDefinition series)
        {
            Log("SeriesDefinition.Add(seriesdefinition) = " + series );

            lock (m_SVContext.DbContextLock)
            {
                // Saved at once like the report add, so definitions are stored as soon as each is
                // added.
                m_SVContext.SeriesDefinitions.Add(series.ConvertToSqlCeType());
                m_SVContext.Save();
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.SeriesDefinition"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.SeriesDefinition series)
        {
            Log("SeriesDefinition.Delete(seriesdefinition = " + series + ")");

            lock (m_SVContext.DbContextLock)
            {
                // The delete is queued under the lock and saved by the Save call right after it.
                m_SVContext.SeriesDefinitions.Delete(series.ConvertToSqlCeType());
            }
            m_SVContext.Save();
        }
        #endregion

        #endregion

        #region EventItem ******************************************************

        #region -=[ HasEventItem ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="EventItem"/> item.
        /// </summary>
        public bool HasEventItem
        {
            get
            {
                Log("HasEventItem");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one event item exists.
                    return m_SVContext.EventItems.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.EventItem"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.EventItem item)
        {
            Log("EventItem.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // No Save follows; the event row reaches the database on a later save of the
                // context.
                m_SVContext.EventItems.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.EventItem> items)
        {
            Log("EventItem.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                // ToList materializes the input once before conversion, so a lazy source is
                // enumerated a single time.
                m_SVContext.EventItems.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.EventItem"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.EventItem item)
        {
            Log("EventItem.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                // Removal is left unsaved here as well.
                m_SVContext.EventItems.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsVane *************************************************

        #region -=[ HasDataPointsVane ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVVane"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsVane
        {
            get
            {
                Log("HasDataPointsVane");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one vane data point exists, across all channels and
                    // packages.
                    return m_SVContext.DataPointsSVVanes.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVVane"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVVane item)
        {
            Log("DataPointsSVVane.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // Added without Save; large imports normally go through BulkCopy instead, which
                // writes directly.
                m_SVContext.DataPointsSVVanes.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVVane> items)
        {
            Log("DataPointsSVVane.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                // Bulk add without Save or event; PackageDataChanged is not raised, so cached
                // summaries are not marked for recompute by this call.
                m_SVContext.DataPointsSVVanes.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVVane"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVVane item)
        {
            Log("DataPointsSVVane.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                // Removal is queued on the context and not saved here.
                m_SVContext.DataPointsSVVanes.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsTotalizer ********************************************

        #region -=[ HasDataPointsTotalizer ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVTotalizer"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsTotalizer
        {
            get
            {
                Log("HasDataPointsTotalizer");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one totalizer data point exists.
                    return m_SVContext.DataPointsSVTotalizers.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVTotalizer"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVTotalizer item)
        {
            Log("DataPointsSVTotalizer.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // Same unsaved add pattern as the other data point tables.
                m_SVContext.DataPointsSVTotalizers.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVTotalizer> items)
        {
            Log("DataPointsSVTotalizer.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                // ToList first, so the conversion works on a fixed list even if the caller passed
                // a query.
                m_SVContext.DataPointsSVTotalizers.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVTotalizer"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVTotalizer item)
        {
            Log("DataPointsSVTotalizer.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVTotalizers.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsSimple ************************************************

        #region -=[ HasDataPointsSimple ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVSimple"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsSimple
        {
            get
            {
                Log("HasDataPointsSimple");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one simple data point exists.
                    return m_SVContext.DataPointsSVSimples.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVSimple"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVSimple item)
        {
            Log("DataPointsSVSimple.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // Added to the context without Save or event.
                m_SVContext.DataPointsSVSimples.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVSimple> items)
        {
            Log("DataPointsSVSimple.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVSimples.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVSimple"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVSimple item)
        {
            Log("DataPointsSVSimple.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVSimples.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion
    
        #region DataPointsRemoteComm *******************************************

        #region -=[ HasDataPointsRemoteComm ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVRemoteComm"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsRemoteComm
        {
            get
            {
                Log("HasDataPointsRemoteComm");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one remote communication data point exists;
                    // GetLastDataPointsRemoteComm returns the newest of them.
                    return m_SVContext.DataPointsSVRemoteComms.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVRemoteComm"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVRemoteComm item)
        {
            Log("DataPointsSVRemoteComm.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // Added without Save; GetLastDataPointsRemoteComm sees it only once the context
                // has it stored or tracked.
                m_SVContext.DataPointsSVRemoteComms.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVRemoteComm> items)
        {
            Log("DataPointsSVRemoteComm.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVRemoteComms.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVRemoteComm"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVRemoteComm item)
        {
            Log("DataPointsSVRemoteComm.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVRemoteComms.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsGeneric **********************************************

        #region -=[ HasDataPointsGeneric ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVGeneric"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsGeneric
        {
            get
            {
                Log("HasDataPointsGeneric");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one generic data point exists.
                    return m_SVContext.DataPointsSVGenerics.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVGeneric"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVGeneric item)
        {
            Log("DataPointsSVGeneric.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVGenerics.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVGeneric> items)
        {
            Log("DataPointsSVGeneric.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVGenerics.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVGeneric"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVGeneric item)
        {
            Log("DataPointsSVGeneric.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVGenerics.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsDiagnostic *******************************************

        #region -=[ HasDataPointsDiagnostic ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVDiagnostic"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsDiagnostic
        {
            get
            {
                Log("HasDataPointsDiagnostic");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one diagnostic data point exists; GetDataPointsDiagnostic
                    // depends on one per package.
                    return m_SVContext.DataPointsSVDiagnostics.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVDiagnostic"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVDiagnostic item)
        {
            Log("DataPointsSVDiagnostic.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVDiagnostics.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVDiagnostic> items)
        {
            Log("DataPointsSVDiagnostic.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVDiagnostics.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVDiagnostic"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVDiagnostic item)
        {
            Log("DataPointsSVDiagnostic.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVDiagnostics.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DataPointsAnemometer *******************************************

        #region -=[ HasDataPointsAnemometer ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DataPointsSVAnemometer"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDataPointsAnemometer
        {
            get
            {
                Log("HasDataPointsAnemometer");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one anemometer data point exists.
                    return m_SVContext.DataPointsSVAnemometers.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVAnemometer"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DataPointsSVAnemometer item)
        {
            Log("DataPointsSVAnemometer.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVAnemometers.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DataPointsSVAnemometer> items)
        {
            Log("DataPointsSVAnemometer.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVAnemometers.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DataPointsSVAnemometer"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DataPointsSVAnemometer item)
        {
            Log("DataPointsSVAnemometer.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DataPointsSVAnemometers.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DailyLogger ****************************************************

        #region -=[ HasDailyLogger ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DailySVLogger"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDailyLogger
        {
            get
            {
                Log("HasDailyLogger");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one daily logger row exists; this query does not use
                    // cachedDailyLoggers.
                    return m_SVContext.DailySVLoggers.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DailySVLogger"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DailySVLogger item)
        {
            Log("DailyLogger.Add()");

            lock (m_SVContext.DbContextLock)
            {
                // Only this single-row daily logger add raises PackageDataChanged among the daily
                // logger writes; AddAll and Delete leave cachedDailyLoggers in place.
                m_SVContext.DailySVLoggers.Add(item.ConvertToSqlCeType());
            }

            RaisePackageDataChangedEvent();
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DailySVLogger> items)
        {
            Log("DailySVLogger.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                // No event follows, so cachedDailyLoggers can still hold the rows loaded before
                // this bulk add.
                m_SVContext.DailySVLoggers.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DailySVLogger"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DailySVLogger item)
        {
            Log("DailySVLogger.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                // Removal is neither saved nor announced here, so the cached daily logger list is
                // not cleared.
                m_SVContext.DailySVLoggers.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DailyDigitalChannel ********************************************

        #region -=[ HasDailyDigitalChannel ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DailySVDigitalChannel"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDailyDigitalChannel
        {
            get
            {
                Log("HasDailyDigitalChannel");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one daily digital channel row exists.
                    return m_SVContext.DailySVDigitalChannels.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DailySVDigitalChannel"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DailySVDigitalChannel item)
        {
            Log("DailyDigitalChannel.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDigitalChannels.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DailySVDigitalChannel> items)
        {
            Log("DailySVDigitalChannel.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDigitalChannels.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DailySVDigitalChannel"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DailySVDigitalChannel item)
        {
            Log("DailySVDigitalChannel.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDigitalChannels.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DailyDiagnostic ************************************************

        #region -=[ HasDailyDiagnostic ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DailySVDiagnostic"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDailyDiagnostic
        {
            get
            {
                Log("HasDailyDiagnostic");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one daily diagnostic row exists.
                    return m_SVContext.DailySVDiagnostics.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DailySVDiagnostic"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DailySVDiagnostic item)
        {
            Log("DailyDiagnostic.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDiagnostics.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DailySVDiagnostic> items)
        {
            Log("DailySVDiagnostic.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDiagnostics.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DailySVDiagnostic"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DailySVDiagnostic item)
        {
            Log("DailySVDiagnostic.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVDiagnostics.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DailyAnalogChannel *********************************************

        #region -=[ HasDailyAnalogChannel ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DailySVAnalogChannel"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDailyAnalogChannel
        {
            get
            {
                Log("HasDailyAnalogChannel");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one daily analog channel row exists.
                    return m_SVContext.DailySVAnalogChannels.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DailySVAnalogChannel"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DailySVAnalogChannel item)
        {
            Log("DailyAnalogChannel.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVAnalogChannels.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DailySVAnalogChannel> items)
        {
            Log("DailySVAnalogChannel.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVAnalogChannels.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DailySVAnalogChannel"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DailySVAnalogChannel item)
        {
            Log("DailySVAnalogChannel.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySVAnalogChannels.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion

        #region DailySerialChannel *********************************************

        #region -=[ HasDailySerialChannel ]=-
        /// <summary>
        /// Returns TRUE if there is at least one <see cref="DailySerialChannel"/> item; otherwise FALSE.
        /// </summary>
        public bool HasDailySerialChannel
        {
            get
            {
                Log("HasDailySerialChannel");

                lock (m_SVContext.DbContextLock)
                {
                    // True when at least one daily serial channel row exists.
                    return m_SVContext.DailySerialChannels.Find().Any();
                }
            }
        }
        #endregion

        #region -=[ .Add ]=-
        /// <summary>
        /// Adds a <see cref="Belmeto.Logger.SqlCe.Types.DailySerialChannel"/> to the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Add(Types.DailySerialChannel item)
        {
            Log("DailySerialChannel.Add()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySerialChannels.Add(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .AddAll ]=-
        public void AddAll(IEnumerable<Types.DailySerialChannel> items)
        {
            Log("DailySerialChannel.Add(... )");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySerialChannels.AddAll(items.ToList().ConvertToSqlCeType());
            }
        }
        #endregion

        #region -=[ .Delete ]=-
        /// <summary>
        /// Deletes the <see cref="Belmeto.Logger.SqlCe.Types.DailySerialChannel"/> from the <see cref="IDataStore"/> instance.
        /// </summary>
        public void Delete(Types.DailySerialChannel item)
        {
            Log("DailySerialChannel.Delete()");

            lock (m_SVContext.DbContextLock)
            {
                m_SVContext.DailySerialChannels.Delete(item.ConvertToSqlCeType());
            }
        }
        #endregion

        #endregion
    
        #region DatabaseVersion ************************************************
        public bool UpgradeDatabase()
        {
            // Upgrading is done by the context; GetBufferedCommissionDate checks IsLatestVersion
            // on the same context before trusting SiteProperty values.
            return m_SVContext.UpgradeDB();
        }
        public decimal GetDatabaseVersion()
        {
            // Reads the version stored in the file, as opposed to CurrentDatabaseSpec, which is
            // the spec this code targets.
            return m_SVContext.GetDBVersion();
        }
        #endregion
        
        #region QUERIES
    
        #region SiteProperty

        internal SiteProperty LoadSiteProperty()
        {
            // Returns the cached row without locking when present; otherwise the first row is read
            // under DbContextLock.
            if (cachedSiteProperty != null)
            {
                return cachedSiteProperty;
            }

            Log("GetSiteProperty()");

            lock (m_SVContext.DbContextLock)
            {
                // An empty table leaves the cache null, so every later call queries again until a
                // row exists.
                cachedSiteProperty = m_SVContext.SiteProperties.FindAll().FirstOrDefault();
            }

            return cachedSiteProperty;
        }

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.SiteProperty"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Belmeto.Logger.Repository.SymphoniePro.Types.SiteProperty GetSiteProperty()
        {
            SiteProperty siteproperty = LoadSiteProperty();

            Types.SiteProperty t = siteproperty.ConvertToRepoType();

            if (siteproperty != null)
            {
                // EncryptionKey is handled apart from ConvertToRepoType: ToArray turns the stored
                // value into a byte array, and a null key stays null.
                t.EncryptionKey = siteproperty.EncryptionKey != null ? siteproperty.EncryptionKey.ToArray() : null;
            }

            return t;
        }

        #endregion
    
        #region AutoActionSetting

        internal AutoActionSetting LoadAutoActionSetting()
        {
            if (cachedAutoActionSetting != null)
            {
                return cachedAutoActionSetting;
            }

            Log("GetAutoActionSetting()");

            lock (m_SVContext.DbContextLock)
            {
                cachedAutoActionSetting = m_SVContext.AutoActionSettings.FindAll().FirstOrDefault();
            }

            return cachedAutoActionSetting;
        }

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.AutoActionSetting"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.AutoActionSetting GetAutoActionSetting()
        {
            // Reads through the automation cache, so repeated calls cost one query until the
            // matching event clears it.
            return LoadAutoActionSetting().ConvertToRepoType();
        }

        #endregion

        #region LastConnection

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.LastConnection"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.LastConnection GetLastConnection()
        {
            // Reads through cachedLastConnection, which package writes and last connection writes
            // both clear.
            return LoadLastConnection().ConvertToRepoType();
        }

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.LastConnection"/> item in the specified <see cref="IDataStore"/>
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        internal LastConnection LoadLastConnection()
        {
            if (cachedLastConnection != null)
            {
                return cachedLastConnection;
            }

            Log("GetLastConnection()");

            lock (m_SVContext.DbContextLock)
            {
                // Only the first row is used; UpdateLastConnection edits the same first row in its
                // own context.
                cachedLastConnection = m_SVContext.LastConnections.FindAll().FirstOrDefault();
            }

            return cachedLastConnection;
        }

        #endregion

        #region SensorHistory

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.SensorHistory GetSensorHistory(byte channel, DateTime timestamp)
        {
            return FindSensorHistory(channel, timestamp).ConvertToRepoType();
        }

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        internal SensorHistory FindSensorHistory(byte channel, DateTime timestamp)
        {
            Log(string.Format("GetSensorHistory(channel = {0}, sensortimestamp = {1})", channel, timestamp));

            lock (m_SVContext.DbContextLock)
            {
                // Returns the database row itself, not a converted copy, so
                // UpdateSensorHistoryItem can edit it and save through the context. Null when
                // nothing matches both the channel and the exact timestamp.
                return m_SVContext.SensorHistories.Find().FirstOrDefault(i => i.Channel == channel && i.TimeStamp == timestamp);
            }
        }

        /// <summary>
        /// Finds the previous <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.SensorHistory GetPreviousSensorHistory(byte channel, DateTime timestamp)
        {
            Log(string.Format("GetPreviousSensorHistory(channel = {0}, sensortimestamp = {1})", channel, timestamp));

            lock (m_SVContext.DbContextLock)
            {
                // Strictly earlier, newest first: with rows on this channel at 10:00, 11:00 and
                // 12:00 and a query at 11:00, the result is the 10:00 row.
                return
                    m_SVContext.SensorHistories.Find().
                    Where(i => i.Channel == channel && i.TimeStamp < timestamp).OrderByDescending(r => r.TimeStamp).FirstOrDefault().ConvertToRepoType();
            }
        }

        /// <summary>
        /// Finds the next <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.SensorHistory GetNextSensorHistory(byte channel, DateTime timestamp)
        {
            Log(string.Format("GetNextSensorHistory(channel = {0}, sensortimestamp = {1})", channel, timestamp));

            lock (m_SVContext.DbContextLock)
            {
                // Strictly later, oldest first: the same query at 11:00 returns the 12:00 row.
                return
                    m_SVContext.SensorHistories.Find().
                    Where(i => i.Channel == channel && i.TimeStamp > timestamp).OrderBy(r => r.TimeStamp).FirstOrDefault().ConvertToRepoType();
            }
        }

        /// <summary>
        /// Finds the most recent <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.SensorHistory GetMostRecentSensorHistory(byte channel, DateTime timestamp)
        {
            Log(string.Format("GetMostRecentSensorHistory(channel = {0}, sensortimestamp = {1})", channel, timestamp));

            lock (m_SVContext.DbContextLock)
            {
                // Less than or equal, so a row exactly at the query time wins: 11:00 returns the
                // 11:00 row, and 11:30 also returns it.
                return
                    m_SVContext.SensorHistories.Find().
                    Where(i => i.TimeStamp <= timestamp && i.Channel == channel).OrderByDescending(r => r.TimeStamp).FirstOrDefault().ConvertToRepoType();
            }
        }

        internal IQueryable<IGrouping<byte, SensorHistory>> GroupSensorHistoriesByChannel()
        {
            Log(string.Format("GetSensorHistory(...)"));

            lock (m_SVContext.DbContextLock)
            {
                // GroupBy on the query is deferred, so this lock covers only building the query;
                // rows are read when the caller enumerates it, which
                // CollapseDuplicateAdjacentHistories does inside its own lock.
                return
                    m_SVContext.SensorHistories.Find().GroupBy(r => r.Channel);
            }
        }

        /// <summary>
        /// Finds all <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> items in the specified <see cref="IDataStore"/> instance having the specified 
        /// channel number.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.SensorHistory> GetSensorHistory(byte channel)
        {
            Log(string.Format("GetSensorHistory(channel = {0})", channel));

            lock (m_SVContext.DbContextLock)
            {
                // Loads the whole table into memory before filtering by channel, then orders by
                // TimeStamp after conversion; the ordering runs when the caller enumerates the
                // result.
                return
                    m_SVContext.SensorHistories.Find().ToList().
                    Where(i => i.Channel == channel).ToList().ConvertToRepoType().OrderBy(o => o.TimeStamp);
            }
        }

        public IEnumerable<Types.SensorHistory> GetSensorHistory()
        {
            Log("GetSensorHistory()");

            lock (m_SVContext.DbContextLock)
            {
                // Every channel's histories in one list, oldest first after conversion.
                return
                    m_SVContext.SensorHistories.FindAll().ToList().ConvertToRepoType().OrderBy(o => o.TimeStamp);
            }
        }

        /// <summary>
        /// Finds all <see cref="Belmeto.Logger.SqlCe.Types.SensorHistory"/> items in the specified <see cref="IDataStore"/> instance having the specified 
        /// channel number.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.SensorHistory> GetSensorHistory(SVDataType dataType)
        {
            Log($"GetSensorHistory(dataType = {dataType}");

            lock (m_SVContext.DbContextLock)
            {
                // DataType is compared with the enum's int value; results are sorted by
                // Description and then by Channel.
                return
                    m_SVContext.SensorHistories.Find().
                    Where(i => i.DataType.Equals((int)dataType)).ToList().ConvertToRepoType().OrderBy(o => o.Description).ThenBy(o => o.Channel);
            }
        }

        /// <summary>
        /// Returns the most recent sensor history for each unique channel that has the given data type.
        /// </summary>
        /// <param name="dataType"></param>
        /// <returns></returns>
        public IEnumerable<Types.SensorHistory> GetDistinctSensorHistory(SVDataType dataType)
        {
            Log($"GetSensorHistory(dataType = {dataType}");

            lock (m_SVContext.DbContextLock)
            {
                // One row per channel that has this data type, returned in channel order.
                return
                    m_SVContext.SensorHistories
                    .Find()
                    .Where(i => i.DataType.Equals((int)dataType))
                    .GroupBy(c => c.Channel).Select(n => n.First())
                    .ToList()
                    .ConvertToRepoType()
                    .OrderBy(c => c.Channel);
            }
        }

        #endregion

        #region Savedreports and Definitions
        /// <summary>
        /// Returns a list of <see cref="Belmeto.Logger.SqlCe.Types.Report"/> items in the specified <see cref="IDataStore"/>instance.  
        /// Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.Report> GetSavedReports()
        {
            Log("GetSavedReports()");

            lock (m_SVContext.DbContextLock)
            {
                // Distinct removes repeated rows before sorting by ReportName; ToList runs the
                // query while the lock is held.
                var sql = m_SVContext.Reports.FindAll().Distinct().OrderBy(r => r.ReportName).ToList();
                return sql.ConvertToRepoType();
            }
        }

        /// <summary>
        /// Returns a list of <see cref="Belmeto.Logger.SqlCe.Types.SeriesDefinition"/> items in the specified <see cref="IDataStore"/> instance 
        /// for the specified report ID.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.SeriesDefinition> GetSeriesDefinitions(int reportId)
        {
            Log(string.Format("GetSeriesDefinitions(reportId = {0})", reportId));

            lock (m_SVContext.DbContextLock)
            {
                // A report with no definitions gives an empty list before conversion.
                var sql = m_SVContext.SeriesDefinitions.FindAll().Where(c => c.ReportID == reportId).ToList();
                return sql.ConvertToRepoType();
            }
        }

        #endregion

        #region Package

        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.Package"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.Package GetPackage(int packageId)
        {
            Log(string.Format("GetPackage(packageId = {0})", packageId));

            lock (m_SVContext.DbContextLock)
            {
                // The lookup by ID is delegated to PackageQueries and runs inside the lock.
                var sql = PackageQueries.ById(m_SVContext.Packages.Find(), packageId);
                return sql.ConvertToRepoType();
            }
        }
        /// <summary>
        /// Finds the <see cref="Belmeto.Logger.SqlCe.Types.Package"/> item in the specified <see cref="IDataStore"/> 
        /// instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public Types.Package GetPackage(int number, int serial)
        {
            Log(string.Format("GetPackage(packageNumber = {0}, packageSerial = {1})", number, serial));

            lock (m_SVContext.DbContextLock)
            {
                // Looks a package up by its number and serial through PackageQueries.
                var sql = PackageQueries.ByIdAndSerial(m_SVContext.Packages.Find(), number, serial);
                return sql.ConvertToRepoType();
            }
        }

        #endregion

        #region FirstDataPoint, FirstPackage and LastPackageTimestamp

        /// <summary>
        /// Returns the FirstDatapoint <see cref="DateTime"/> item in the specified <see cref="IDataStore"/> instance.  
        /// Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public DateTime? FirstDataPointTimestamp
        {
            get
            {
                Log("FirstDataPoint()");

                // Uses the raw CommissionDate, not the timezone-shifted
                // m_BufferedLastPackageTimestamp. Files starting before the commission date are
                // ignored, and if none start on or after it the commission date itself is
                // returned: with commission at 08:00 and files starting at 07:00 and 09:30 the
                // result is 09:30.
                DateTime? commissionDate = LoadSiteProperty().CommissionDate;

                if (commissionDate == null)
                {
                    // Min over nullable values skips nulls and returns null for an empty table or
                    // when every FirstDatapoint is null.
                    return m_SVContext.Files.FindAll().Min(f => f.FirstDatapoint);
                }

                return m_SVContext.Files.FindAll().Where(f => f.FirstDatapoint >= commissionDate).Min(f => f.FirstDatapoint) ?? commissionDate;
            }
        }
        public DateTime? FirstPackageTimestamp
        {
            get
            {
                Log("FirstPackage()");
                // Each package summary getter first calls UpdatePackageData, which returns at once
                // unless a dirty flag is set; the private setters are used only by
                // UpdatePackageData.
                UpdatePackageData();

                return m_FirstPackageTimestamp;
            }
            private set
            {
                m_FirstPackageTimestamp = value;
            }
        }
        public DateTime? LastPackageTimestamp
        {
            get
            {
                Log("LastPackage()");
                // Read by the Descriptor getter to decide whether package data is newer than the
                // last connection.
                UpdatePackageData();

                return m_LastPackageTimestamp;
            }
            private set
            {
                m_LastPackageTimestamp = value;
            }
        }
        public short LastPackageRevision
        {
            get
            {
                Log("LastPackageRevision()");
                UpdatePackageData();

                return m_LastPackageRevision;
            }
            private set
            {
                m_LastPackageRevision = value;
            }
        }
        public byte LastPackageComponentType
        {
            get
            {
                Log("LastPackageComponentType()");
                UpdatePackageData();

                return m_LastPackageComponentType;
            }
            private set
            {
                m_LastPackageComponentType = value;
            }
        }
        public int LastPackageSerialNumber
        {
            get
            {
                Log("LastPackageSerialNumber()");
                UpdatePackageData();

                return m_LastPackageSerialNumber;
            }
            private set
            {
                m_LastPackageSerialNumber = value;
            }
        }

        /// <summary>
        /// Reports the spec this code targets, not the version stored in the file;
        /// GetDatabaseVersion reads the latter.
        /// </summary>
        public int CurrentDatabaseSpec => DataStoreUtilities.CURRENT_DATABASE_SPEC;

        /// <summary>
        /// Gets the <see cref="Belmeto.Logger.SqlCe.Types.SiteProperty"/> commission date as a universal <see cref="DateTime"/> if specified, otherwise <code>null</code> (VB: Nothing).  
        /// we are using this for an error checking filter to filter out bad file timestamps that have dates before the specified commission date.  There is only 
        /// one way I know to get and cache the commission date value because it is required to be known before we can query other information from the database.
        /// </summary>
        private DateTime? GetBufferedCommissionDate()
        {
            // Stays null when the context is not at the latest version, when no SiteProperty row
            // exists or when no commission date is set; in each case the span-based queries skip
            // their lower bound.
            DateTime? result = null;

            if (m_SVContext.IsLatestVersion())
            {
                SiteProperty siteProperty = LoadSiteProperty();

                if (siteProperty != null)
                {
                    result = siteProperty.CommissionDate;

                    if (result.HasValue)
                    {
                        // Subtracts the timezone hours: a commission at 08:00 with Timezone 5.5
                        // gives 02:30, and with Timezone -3 gives 11:00.
                        result = result.Value.AddHours((double)siteProperty.Timezone * -1);
                    }
                }
            }

            return result;
        }

        private void UpdatePackageData()
        {
            // Reruns only when m_RequireFirstLoad, set by PackageDataChanged, or
            // m_RequireIncrementalLoad, set when commission date or timezone change, is true; both
            // start true, so the first summary read always queries.
            if (!m_RequireFirstLoad && !m_RequireIncrementalLoad)
            {
                return; /* no need to update because it has not been changed since last update */
            }

            Log("UpdatePackageData()");

            string filter = String.Empty;
            if (m_BufferedLastPackageTimestamp.HasValue)
            {
                // The buffered timestamp is written into the SQL text with DateTime's default
                // string form for the current culture, and only Product_File rows whose TimeStamp
                // is at or after it take part.
                filter = string.Format(" WHERE f.TimeStamp >= '{0}'", m_BufferedLastPackageTimestamp);
            }

            // The aggregate has no GROUP BY, so it returns exactly one row even when nothing
            // matches, with NULL in every column; the row count check below therefore passes for
            // an empty join too.
            String rootSql = @"SELECT MIN(f.FirstDatapoint) FirstFileTimestamp,
                         MAX(f.FirstDatapoint) LastFileTimestamp,
                         MAX(p.Number) MaxPackageNumber
                         FROM
                         Product_File f JOIN
                         Product_Package p ON f.PackageID = p.PackageID" + filter;

            // Runs on a fresh connection to the context's Path through GetDataTable, under
            // DbContextLock.
            var result = GetDataTable(m_SVContext.Path, rootSql);
            if (result.Rows.Count == 1)
            {
                // The as DateTime? cast turns a database NULL into null, so an empty join clears
                // FirstPackageTimestamp.
                FirstPackageTimestamp = result.Rows[0]["FirstFileTimestamp"] as DateTime?;

                string innerSql = "SELECT Major, Minor, Number, SerialNumber, ComponentType, TimeStamp FROM Product_Package";
                // Looks up the package row whose Number equals the largest number found above;
                // when that value is NULL the concatenation leaves empty quotes and Number is
                // compared with an empty string.
                innerSql += " WHERE Number = '" + result.Rows[0]["MaxPackageNumber"] + "';";

                var innerResult = GetDataTable(m_SVContext.Path, innerSql);
                // LastPackageTimestamp and the three fields below change only when that package
                // row is found; otherwise they keep their earlier values while
                // FirstPackageTimestamp has already been updated.
                if (innerResult.Rows.Count > 0)
                {
                    LastPackageTimestamp = result.Rows[0]["LastFileTimestamp"] as DateTime?;
                    int i;
                    // Each TryParse leaves 0 when the text does not parse or does not fit the
                    // target type, for example a value of 300 for a byte.
                    int.TryParse(innerResult.Rows[0]["Number"].ToString(), out i);
                    LastPackageSerialNumber = i;
                    short s;
                    short.TryParse(innerResult.Rows[0]["Major"].ToString(), out s);
                    LastPackageRevision = s;
                    byte b;
                    byte.TryParse(innerResult.Rows[0]["Minor"].ToString(), out b);
                    LastPackageComponentType = b;
                }
            }

            // Both flags are cleared even when no rows were found, so no further query runs until
            // an event or a settings change sets a flag again.
            m_RequireFirstLoad = false;
            m_RequireIncrementalLoad = false;
        }

        internal string FormatTimestamp(object d)
        {
            // Parses the object's string form and returns it in the sortable pattern
            // yyyy-MM-ddTHH:mm:ss; null or unparseable input gives an empty string.
            var dateToString = string.Empty;
            DateTime dt;
            if (d != null && DateTime.TryParse(d.ToString(), out dt))
            {
                dateToString = dt.ToString("s");
            }
            return dateToString;
        }
        #endregion

        #region Data
        /// <summary>
        /// Returns a list of <see cref="Belmeto.Logger.SqlCe.Types.File"/> items in the specified <see cref="IDataStore"/> instance.  
        /// Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.File> GetAllFiles()
        {
            Log("GetAllData()");

            IEnumerable<File> result;
            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // A method group cannot become an expression tree, so this Where runs in
                    // memory as Enumerable.Where; files without a FirstDatapoint are dropped, and
                    // the rest are ordered by import date.
                    result = m_SVContext.Files.FindAll().Where(IsFileWithinSearchSpan).OrderBy(c => c.ImportDate);
                }
                else
                {
                    // Without a buffered bound every file is returned, oldest import first.
                    result = m_SVContext.Files.FindAll().OrderBy(c => c.ImportDate);
                }
            }

            return result.ToList().ConvertToRepoType();
        }
        /// <summary>
        /// Returns a list of <see cref="Belmeto.Logger.SqlCe.Types.File"/> items in the specified <see cref="IDataStore"/> instance.  
        /// Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.File> GetFiles()
        {
            Log("GetDataFiles()");

            IEnumerable<File> results;
            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Unlike GetAllFiles, files with no FirstDatapoint are kept, and no ordering
                    // is applied.
                    results = m_SVContext.Files.FindAll().Where(IsFileWithinSearchSpanEvenIfNoFirstTimeStamp);
                }
                else
                {
                    results = m_SVContext.Files.FindAll();
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)

            return results.ToList().ConvertToRepoType();
        }

        public IEnumerable<int> IdentifyPreviouslyImportedPackageNumbers(IEnumerable<int> packageNumbersToImport)
        {
            Log("IdentifyPreviouslyImportedPackageNumbers()");

            IEnumerable<int> results;
            lock (m_SVContext.DbContextLock)
            {
                // Returns one number per matching file, not per package, so repeats occur: with
                // requested numbers 5, 6 and 7, two files in package 5 and one in package 7, the
                // result holds 5, 5 and 7.
                results = (from file in m_SVContext.Files.FindAll()
                    where packageNumbersToImport.Contains(file.Package.Number)
                    select file.Package.Number)
                    .ToList();
            } // END -> lock (m_SVContext.DbContextLock)

            return results;
        }

        /// <summary>
        /// Returns a list of <see cref="Belmeto.Logger.SqlCe.Types.Package"/> items in the specified <see cref="IDataStore"/> instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.Package> GetAllPackages()
        {
            Log("GetAllPackages()");

            IEnumerable<Package> result;

            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Packages at or after the bound, newest first.
                    result = m_SVContext.Packages.FindAll().Where(IsPackageWithinSearchSpan).OrderByDescending(d => d.TimeStamp);
                }
                else
                {
                    result = m_SVContext.Packages.FindAll().OrderByDescending(d => d.TimeStamp);
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)

            return result.ToList().ConvertToRepoType();
        }

        public IEnumerable<Types.SerialNumberHistory> GetSerialNumberHistories()
        {
            Log("GetSerialNumberHistories()");

            IEnumerable<SerialNumberHistory> result;
            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Strictly later than the bound, newest first, as
                    // IsSerialNumberHistoryWithinSearchSpan decides.
                    result = m_SVContext.SerialNumberHistories.FindAll().Where(IsSerialNumberHistoryWithinSearchSpan).OrderByDescending(d => d.TimeStamp);

                    // We need to additionally include the SerialNumberHistory item that
                    // preceeds the search timestamps to ensure that it will be considered 
                    // active during the beginning of the search timespan.  This is because
                    // if it is currently 4/24/2018 but the user is just viewing readings
                    // from the 4/21/2018, the most recent serial number history item would
                    // be 12/15/2017!  (For example)

                    SerialNumberHistory snh = m_SVContext.SerialNumberHistories.Find().Where(nh => nh.TimeStamp <= m_BufferedLastPackageTimestamp).OrderByDescending(ts => ts.TimeStamp).FirstOrDefault() /* This properly will give us the latest entry */;
                    // Every item in result is later than the bound and snh is at or before it, so
                    // appending snh at the end keeps the newest-first order, and a history exactly
                    // at the bound arrives only through snh, never twice.
                    result = result.Concat(new[] { snh });
                }
                else
                {
                    result = m_SVContext.SerialNumberHistories.FindAll().OrderByDescending(d => d.TimeStamp);
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)

            return result.ToList().ConvertToRepoType();
        }

        private IEnumerable<Note> GetInternalAllNotes()
        {
            Log("GetAllNotes()");

            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Notes at or after the bound, oldest first; UpdateNote searches this same
                    // filtered sequence.
                    return m_SVContext.Notes.FindAll().Where(IsNoteWithinSearchSpan).OrderBy(d => d.TimeStamp);
                }
                else
                {
                    return m_SVContext.Notes.FindAll().OrderBy(d => d.TimeStamp);
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)
        }

        public IEnumerable<Types.Note> GetAllNotes()
        {
            // ToList materializes the notes before conversion.
            return GetInternalAllNotes().ToList().ConvertToRepoType();
        }

        public IEnumerable<Types.Package> GetDistinctLoggerSerials(DateTime? start, DateTime? stop)
        {
            Log($"GetDistinctLoggerSerials(start = {start}, stop = {stop})");

            if (start == null)
            {
                // A null start falls back to the buffered commission timestamp, which may itself
                // be null and leave the range open at the start.
                start = m_BufferedLastPackageTimestamp;
            }

            IEnumerable<Package> result;
            lock (m_SVContext.DbContextLock)
            {
                // GetDailyAnalogPointsInRange is applied to packages here; ToList fixes the result
                // before it is checked and extended.
                result = m_SVContext.Packages.Find().GetDailyAnalogPointsInRange(start, stop).ToList();

                if (start.HasValue)
                {
                    // The extra lookup runs when the range is empty or its first package is not
                    // exactly at start.
                    if (result.Any() == false || result.First().TimeStamp != start)
                    {
                        // We need to plan for the fact that on the leading edge of the series that there is an item that 
                        // might represent a previous logger in our time range even though it is not represented by any data
                        // points.  The chunking process will just ignore results that do not touch the first and last elements
                        // because it has no information about what's actually going on in that point in time.  (For example, 
                        // imagine if the logger is still active after the expiration of whatever our stop is.  We don't know
                        // what data would have been included for that final chunk because it would not be present yet.

                        // Instead, we are just going to search through all our packages, find the package that's before our 
                        // time range, and include it in the calculation; however, to get the resulting chunk appropriately
                        // labeled, we need to tack it on the end of our result instead of the beginning.

                        var searchResult = m_SVContext.Packages.Find().GetDailyAnalogPointsInRange(null, start);
                        if (searchResult.Any())
                        {
                            // Only the last package of the earlier range is added, and the
                            // combined list is then sorted by TimeStamp.
                            result = result.Concat(new[] { searchResult.Last() }).OrderBy(o => o.TimeStamp);
                        }
                    }
                }

                // ChunkBy groups by the pair of package Number and SerialNumber, and First keeps
                // one package from each chunk.
                result = result
                    .ChunkBy(p => new { p.Number, p.SerialNumber })
                    .Select(g => g.First());
            }

            return result.ToList().ConvertToRepoType();
        }

        public IEnumerable<Types.DailySVLogger> GetDistinctIPackSerials(DateTime? start, DateTime? stop)
        {
            Log($"GetDistinctIPackSerials(start = {start}, stop = {stop})");

            if (start == null)
            {
                start = m_BufferedLastPackageTimestamp;
            }

            lock (m_SVContext.DbContextLock)
            {
                // Same pattern as GetDistinctLoggerSerials, over daily logger rows and with the
                // range helper for anemometer points.
                IEnumerable<DailySVLogger> result = m_SVContext.DailySVLoggers.Find().GetAnemometerPointsInRange(start, stop);

                if (start.HasValue)
                {
                    if (result.Any() == false || result.First().TimeStamp != start)
                    {
                        // We need to plan for the fact that on the leading edge of the series that there is an item that 
                        // might represent a previous logger in our time range even though it is not represented by any data
                        // points.  The chunking process will just ignore results that do not touch the first and last elements
                        // because it has no information about what's actually going on in that point in time.  (For example, 
                        // imagine if the logger is still active after the expiration of whatever our stop is.  We don't know
                        // what data would have been included for that final chunk because it would not be present yet.

                        // Instead, we are just going to search through all our packages, find the package that's before our 
                        // time range, and include it in the calculation; however, to get the resulting chunk appropriately
                        // labeled, we need to tack it on the end of our result instead of the beginning.

                        var searchResult = m_SVContext.DailySVLoggers.Find().GetAnemometerPointsInRange(null, start);
                        if (searchResult.Any())
                        {
                            result = result.Concat(new[] { searchResult.Last() }).OrderBy(o => o.TimeStamp);
                        }
                    }
                }

                // Chunks on iPack serial and firmware, so the chunk key decides what counts as a
                // distinct iPack; ToList runs the chain inside the lock.
                return result
                    .ChunkBy(p => new { p.IPackSerial, p.IPackFW })
                    .Select(g => g.First())
                    .ToList()
                    .ConvertToRepoType();
            }
        }

        public Types.DailySVLogger GetLastDailyLogger()
        {
            // Returns null only when no context is present, such as after Dispose, and nothing was
            // cached before.
            var dls = LoadDailyLoggers();

            /* This wrinkle is here to appease Resharper's prompt to consider a null coalescing
             * operator.
             */

            var layeredDownObtuseResult = 
                dls == null ? (DailySVLogger)null : 
                dls.OrderBy(o => o.TimeStamp).LastOrDefault();

            // Ascending order plus LastOrDefault above picks the row with the latest TimeStamp; an
            // empty set ends here with null.
            if (layeredDownObtuseResult == null)
            {
                return null;
            }

            return layeredDownObtuseResult.ConvertToRepoType();
        }

        internal IEnumerable<DailySVLogger> LoadDailyLoggers()
        {
            // Caches the result of FindAll for the whole table; PackageDataChanged clears it,
            // which the single-row daily logger add and bulk copies raise.
            if (cachedDailyLoggers != null)
            {
                return cachedDailyLoggers;
            }
            
            Log("GetInternalDailyLogger()");

            var dataContext = m_SVContext;
            // The null check lets this run after Dispose, returning whatever was cached, or null.
            if (dataContext != null)
            {
                lock (dataContext.DbContextLock)
                {
                    cachedDailyLoggers = dataContext.DailySVLoggers.FindAll();
                } // END -> lock (dataContext.DbContextLock)
            }

            return cachedDailyLoggers;
        }

        /// <summary>
        /// Returns a list of <see cref="Types.DailySVLogger"/> items in the specified <see cref="IDataStore"/> instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.DailySVLogger> GetDailyLogger(DateTime? start, DateTime? stop, int bufferInDays)
        {
            if (start == null)
            {
                // start falls back to the buffered timestamp; the margin filter then runs over the
                // cached rows without taking DbContextLock.
                start = m_BufferedLastPackageTimestamp;
            }

            return LoadDailyLoggers().GetDailyLoggerPointsWithMargin(start, stop, bufferInDays).ToList().ConvertToRepoType();
        }

        public Types.DailySVLogger GetPreviousDailyLogger(DateTime ts)
        {
            Log($"GetPreviousDaily(dailytimestamp = {ts}");

            lock (m_SVContext.DbContextLock)
            {
                // Latest daily logger strictly before ts: with rows at 06:00 and 09:00, ts 09:00
                // returns the 06:00 row.
                return
                    m_SVContext.DailySVLoggers.Find()
                               .Where(i => i.TimeStamp < ts)
                               .OrderByDescending(r => r.TimeStamp)
                               .FirstOrDefault()
                               .ConvertToRepoType();
            }
        }

        /// <summary>
        /// Returns a list of <see cref="Types.DailySVAnalogChannel"/> items in the specified <see cref="IDataStore"/> instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.DailySVAnalogChannel> GetDailyAnalogChannels(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDailyAnalogs(startDate = {0}, endDate = {1})", start, stop));

            lock (m_SVContext.DbContextLock)
            {
                // No default for start here, unlike GetDailyLogger; a null start is passed on as
                // it is.
                return m_SVContext.DailySVAnalogChannels.Find().GetDailyAnalogPointsInRange(start, stop).ToList().ConvertToRepoType();
            }
        }
        /// <summary>
        /// Returns a list of <see cref="Types.DailySerialChannel"/> items in the specified <see cref="IDataStore"/> instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.DailySerialChannel> GetDailySerialChannels(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDailySerials(startDate = {0}, endDate = {1})", start, stop));

            lock (m_SVContext.DbContextLock)
            {
                // Serial channel rows use the same range helper as analog ones; null bounds are
                // passed on unchanged.
                return m_SVContext.DailySerialChannels.Find().GetDailyAnalogPointsInRange(start, stop).ToList().ConvertToRepoType();
            }
        }
        /// <summary>
        /// Returns a list of <see cref="Types.DailySVDigitalChannel"/> items in the specified <see cref="IDataStore"/> instance.  Returns <code>null</code> (VB:Nothing) if not found.
        /// </summary>
        public IEnumerable<Types.DailySVDigitalChannel> GetDailyDigitalChannels(DateTime? start, DateTime? stop)
        {
            Log(string.Format("{0}(startDate = {1}, endDate = {2})", nameof(GetDailyDigitalChannels), start, stop));

            lock (m_SVContext.DbContextLock)
            {
                // Same range query over digital channel rows.
                return m_SVContext.DailySVDigitalChannels.Find().GetDailyAnalogPointsInRange(start, stop).ToList().ConvertToRepoType();
            }
        }

        public Types.DailySVDigitalChannel GetPreviousDailyDigitalChannel(byte channel, DateTime ts)
        {
            Log(string.Format("GetPreviousDailyDigitals(digitalchannel = {0}, ts = {1}", channel, ts));

            lock (m_SVContext.DbContextLock)
            {
                // Latest row on this channel strictly before ts: with rows at 06:00 and 09:00, ts
                // 09:00 returns the 06:00 row.
                return
                    m_SVContext.DailySVDigitalChannels.Find()
                               .Where(i => i.TimeStamp < ts && i.Channel == channel)
                               .OrderByDescending(r => r.TimeStamp)
                               .FirstOrDefault()
                              .ConvertToRepoType();
            }
        }

        public Types.DailySVAnalogChannel GetPreviousDailySVAnalogChannel(byte channel, DateTime ts)
        {
            Log(string.Format("GetPreviousDailyAnalogs(analogchannel = {0}, ts = {1}", channel, ts));

            lock (m_SVContext.DbContextLock)
            {
                // Same strictly-earlier rule for analog channels, filtered to the one channel.
                return
                    m_SVContext.DailySVAnalogChannels.Find()
                               .Where(i => i.TimeStamp < ts && i.Channel == channel)
                               .OrderByDescending(r => r.TimeStamp)
                               .FirstOrDefault()
                              .ConvertToRepoType();
            }
        }

        public Types.DailySerialChannel GetPreviousDailySerialChannel(byte channel, DateTime ts)
        {
            Log(string.Format("GetPreviousDailySerial(serialchannel = {0}, ts = {1}", channel, ts));

            lock (m_SVContext.DbContextLock)
            {
                // Same strictly-earlier rule for serial channels.
                return
                    m_SVContext.DailySerialChannels.Find()
                               .Where(i => i.TimeStamp < ts && i.Channel == channel)
                               .OrderByDescending(r => r.TimeStamp)
                               .FirstOrDefault()
                              .ConvertToRepoType();
            }
        }

        public Types.DailyCalculatedChannel GetPreviousDailyCalculatedChannel(byte channel, DateTime ts)
        {
            Log(string.Format("GetPreviousDailyCalculated(calculatedchannel = {0}, cts = {1}", channel, ts));

            lock (m_SVContext.DbContextLock)
            {
                // Same strictly-earlier rule for calculated channels.
                return
                    m_SVContext.DailyCalculatedChannels.Find()
                               .Where(i => i.TimeStamp < ts && i.Channel == channel)
                               .OrderByDescending(r => r.TimeStamp)
                               .FirstOrDefault()
                              .ConvertToRepoType();
            }
        }

        public Types.EventItem GetEvent(int packageId, DateTime timeStamp)
        {
            return GetInternalEvent(packageId, timeStamp).ConvertToRepoType();
        }

        private EventItem GetInternalEvent(int packageId, DateTime timeStamp)
        {
            Log($"GetEvent(packageId = {packageId}, timeStamp = {timeStamp}");

            lock (m_SVContext.DbContextLock)
            {
                // Returns the database row itself, which UpdateEventItem edits and saves through
                // the context.
                return EventItemQueries.ByIdAndTimeStamp(m_SVContext.EventItems.Find(), packageId, timeStamp);
            }
        }

        public IEnumerable<Types.EventItem> GetEvents(DateTime? start, DateTime? stop)
        {
            Log($"GetEvents(startTimestamp = {start}, endTimestamp = {stop}");

            if (start == null)
            {
                // Events default to the buffered bound, like the package and logger queries,
                // rather than to FirstDataPointTimestamp.
                start = m_BufferedLastPackageTimestamp;
            }

            lock (m_SVContext.DbContextLock)
            {
                return EventItemQueries.ByDateTime(m_SVContext.EventItems.Find(), start, stop).ToList().ConvertToRepoType();
            }
        }

        public IEnumerable<SVChannelDataPoint> GetDataPointAnemometers(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDataPointAnemometers(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // The range query is enumerated by ConvertDataPoints while the lock is still held.
                return ConvertDataPoints<Types.DataPointsSVAnemometer>(m_SVContext.DataPointsSVAnemometers.Find().GetDailyAnalogPointsInRange(start, stop));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointAnemometers(DateTime? start, DateTime? stop, byte channel)
        {
            Log(string.Format("GetDataPointAnemometers(startDate = {0}, endDate = {1}, anemchannel = {2})", start, stop, channel));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // Same fallback for start, narrowed to one channel by GetSvDataPointsForChannel.
                return ConvertDataPoints<Types.DataPointsSVAnemometer>(m_SVContext.DataPointsSVAnemometers.Find().GetSvDataPointsForChannel(start, stop, channel));
            }
        }

        public IEnumerable<SVChannelDataPoint> GetAllDataPointAnemometers()
        {
            Log("GetAllDataPointAnemometers()");

            IOrderedEnumerable<DataPointsSVAnemometer> result;
            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Anemometer points at or after the bound, newest first.
                    result = m_SVContext.DataPointsSVAnemometers.FindAll().Where(IsAnemometerWithinSearchSpan).OrderByDescending(d => d.TimeStamp);
                }
                else
                {
                    result = m_SVContext.DataPointsSVAnemometers.FindAll().OrderByDescending(d => d.TimeStamp);
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)

            // ConvertDataPoints enumerates the ordered sequence here, after the lock has been
            // released.
            return ConvertDataPoints<Types.DataPointsSVAnemometer>(result);
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointGenerics(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDataPointGenerics(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // Generic points in the range, converted one by one into the repository type.
                return ConvertDataPoints<Types.DataPointsSVGeneric>(m_SVContext.DataPointsSVGenerics.Find().GetDailyAnalogPointsInRange(start, stop));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointGenerics(DateTime? start, DateTime? stop, byte channel)
        {
            Log(string.Format("GetDataPointGenerics(startDate = {0}, endDate = {1}, generalchannel = {2}", start, stop, channel));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                return ConvertDataPoints<Types.DataPointsSVGeneric>(m_SVContext.DataPointsSVGenerics.Find().GetSvDataPointsForChannel(start, stop, channel));
            }
        }
        internal IEnumerable<SVChannelDataPoint> ConvertDataPoints<T>(IEnumerable<SVChannelDataPoint> source) where T : new()
        {
            // Copies each source item's properties into a new T and returns the list typed as
            // SVChannelDataPoint. The final cast succeeds only through IEnumerable covariance, so
            // T must be a reference type assignable to SVChannelDataPoint; any other T makes the
            // cast throw InvalidCastException.
            var output = new List<T>();
            // The loop reads the whole source, so a deferred query passed in runs here, inside the
            // caller's lock when there is one.
            foreach(var item in source)
            {
                var produced = new T();
                item.CopyPropertiesTo(produced);
                output.Add(produced);
            }
            return (IEnumerable<SVChannelDataPoint>)output;
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointSimples(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDataPointSimples(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // ToList runs the range query before conversion; the other data point methods let
                // ConvertDataPoints enumerate the query directly.
                return ConvertDataPoints<Types.DataPointsSVSimple>(m_SVContext.DataPointsSVSimples.Find().GetDailyAnalogPointsInRange(start, stop).ToList());
            }
        }

        public IEnumerable<SVChannelDataPoint> GetDataPointSimples(DateTime? start, DateTime? stop, byte channel)
        {
            Log(string.Format("GetDataPointSimples(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                return ConvertDataPoints<Types.DataPointsSVSimple>(m_SVContext.DataPointsSVSimples.Find().GetSvDataPointsForChannel(start, stop, channel));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointTotalizers(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDataPointTotalizers(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // Totalizer points in the range, converted to the repository totalizer type.
                return ConvertDataPoints<Types.DataPointsSVTotalizer>(m_SVContext.DataPointsSVTotalizers.Find().GetDailyAnalogPointsInRange(start, stop));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointTotalizers(DateTime? start, DateTime? stop, byte channel)
        {
            Log(string.Format("GetDataPointTotalizers(startDate = {0}, endDate = {1}, totalchannel = {2})", start, stop, channel));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                return ConvertDataPoints<Types.DataPointsSVTotalizer>(m_SVContext.DataPointsSVTotalizers.Find().GetSvDataPointsForChannel(start, stop, channel));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointVanes(DateTime? start, DateTime? stop)
        {
            Log(string.Format("GetDataPointVanes(startDate = {0}, endDate = {1})", start, stop));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // Vane points in the range, converted to the repository vane type.
                return ConvertDataPoints<Types.DataPointsSVVane>(m_SVContext.DataPointsSVVanes.Find().GetDailyAnalogPointsInRange(start, stop));
            }
        }
        public IEnumerable<SVChannelDataPoint> GetDataPointVanes(DateTime? start, DateTime? stop, byte channel)
        {
            Log(string.Format("GetDataPointVanes(startDate = {0}, endDate = {1}, vanechannel = {2})", start, stop, channel));

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                return ConvertDataPoints<Types.DataPointsSVVane>(m_SVContext.DataPointsSVVanes.Find().GetSvDataPointsForChannel(start, stop, channel));
            }
        }

        public Types.DataPointsSVDiagnostic GetDataPointsDiagnostic(int packageId)
        {
            Log($"GetDataPointsDiagnostic(packageId = {packageId}");

            lock (m_SVContext.DbContextLock)
            {
                // First throws when no diagnostic row belongs to the package, so callers must pass
                // a package ID that has one.
                return m_SVContext.DataPointsSVDiagnostics.Find().First(d => d.Package.PackageID == packageId).ConvertToRepoType();
            }
        }

        public IEnumerable<Types.DataPointsSVDiagnostic> GetQualityFilteredDataPointsDiagnostic(DateTime? start, DateTime? stop)
        {
            Log($"GetQualityFilteredDataPointsDiagnostic(start = {start}, stop = {stop})");

            if (start == null)
                start = FirstDataPointTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                // start falls back to FirstDataPointTimestamp here, while the remote communication
                // variant below falls back to the buffered timestamp.
                return m_SVContext.DataPointsSVDiagnostics.Find().GetDailyAnalogPointsInRange(start, stop).ToList().ConvertToRepoType();
            }
        }

        /// <summary>
        /// Returns the most recent remote communication data point.
        /// </summary>
        /// <returns></returns>
        public Types.DataPointsSVRemoteComm GetLastDataPointsRemoteComm()
        {
            Log($"GetLastDataPointsRemoteComm()");

            lock (m_SVContext.DbContextLock)
            {
                // Ascending order plus LastOrDefault yields the row with the latest TimeStamp.
                return m_SVContext.DataPointsSVRemoteComms.FindAll().OrderBy(d => d.TimeStamp).LastOrDefault().ConvertToRepoType();
            }
        }

        public IEnumerable<Types.DataPointsSVRemoteComm> GetAllDataPointsRemoteComm()
        {
            Log($"GetAllDataPointsRemoteComm()");

            IEnumerable<DataPointsSVRemoteComm> result;
            lock (m_SVContext.DbContextLock)
            {
                if (m_BufferedLastPackageTimestamp.HasValue)
                {
                    // Points at or after the bound, newest first; ToList reads them inside the
                    // lock.
                    result = m_SVContext.DataPointsSVRemoteComms.FindAll().Where(IsRemoteCommDataPointWithinSearchSpan).OrderByDescending(d => d.TimeStamp).ToList();
                }
                else
                {
                    result = m_SVContext.DataPointsSVRemoteComms.FindAll().OrderByDescending(d => d.TimeStamp).ToList();
                } // END -> if _LastPackageTimestamp.HasValue
            } // END -> lock (m_SVContext.DbContextLock)

            return result.ToList().ConvertToRepoType();
        }

        public IEnumerable<Types.DataPointsSVRemoteComm> GetQualityFilteredDataPointsRemoteComm(DateTime? start, DateTime? stop)
        {
            Log($"GetQualityFilteredDataPointsRemoteComm(start = {start}, stop = {stop})");

            // Falls back to the buffered bound rather than to FirstDataPointTimestamp.
            if (start == null)
                start = m_BufferedLastPackageTimestamp;

            lock (m_SVContext.DbContextLock)
            {
                return m_SVContext.DataPointsSVRemoteComms.Find().GetDailyAnalogPointsInRange(start, stop).ToList().ConvertToRepoType();
            }
        }

        #endregion Data

        #endregion QUERIES
    
        #region UPDATE

        #region SiteProperty -=[ Update ]=-

        public void UpdateSitePropertyEncryptionKey(byte[] encryptionKey)
        {
            Log("UpdateSiteProperty(...)");

            // Edits the row returned by LoadSiteProperty in place and relies on it being the one
            // the context saves; InternalSaveChanges writes it and clears the cache so the next
            // load reads again.
            var sp = LoadSiteProperty();
            sp.EncryptionKey = encryptionKey;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSitePropertyPin(int? pin)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();
            // Same edit-in-place pattern, changing only the PIN; a null PIN clears it.
            sp.Pin = pin;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSitePropertyWiringPanelType(byte wiringPanelType)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();
            // Same edit-in-place pattern for the wiring panel type.
            sp.WiringPanelType = wiringPanelType;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(uint siteNumber)
        {
            Log("UpdateSitePropertyNumber(...)");

            var sp = LoadSiteProperty();

            var newobj = new SiteProperty();
            // Builds a new row from a property copy of the current one with only SiteNumber
            // changed, and replaces the stored row with it through DeleteSiteProperty and
            // InsertSiteProperty.
            sp.CopyPropertiesTo(newobj);

            newobj.SiteNumber = (int)siteNumber;
            DeleteSiteProperty(sp);
            InsertSiteProperty(newobj);
            DeleteSiteProperty(sp);

            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(string siteDescription, string project, string towerType, DateTime? commDate, SvUnits unit)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            sp.SiteDescription = siteDescription;
            sp.Project = project;
            sp.TowerType = towerType;
            // Assigning the new date before GetBufferedCommissionDate matters: that method reads
            // the same cached row, so it sees the new value and recomputes the bound.
            // m_RequireIncrementalLoad makes the next package read rerun UpdatePackageData with
            // the new filter.
            if (sp.CommissionDate != commDate)
            {
                m_RequireIncrementalLoad = true;
                sp.CommissionDate = commDate;
                m_BufferedLastPackageTimestamp = GetBufferedCommissionDate();
            }
            // Imperial is stored as true and Metric as false, matching the Descriptor mapping.
            sp.Units = unit == SvUnits.Imperial;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(string location, bool locklocationinfo, double? latitude, double? longitude, double? elevation, decimal timezone)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            sp.Location = location;
            sp.LockLocationInfo = locklocationinfo;
            sp.Latitude = latitude;
            sp.Longitude = longitude;
            sp.Elevation = elevation;
            // Recomputed as for a new commission date, because the bound is the commission date
            // shifted by these hours; changing the timezone from 2 to 5 moves the bound three
            // hours earlier.
            if (sp.Timezone != timezone)
            {
                m_RequireIncrementalLoad = true;
                sp.Timezone = timezone;
                m_BufferedLastPackageTimestamp = GetBufferedCommissionDate();
            }

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(double? latitude, double? longitude, double? elevation)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            // Only coordinates and elevation change; location text, lock flag and timezone keep
            // their values.
            sp.Latitude = latitude;
            sp.Longitude = longitude;
            sp.Elevation = elevation;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(string ipAddress, bool keepAlive, bool skipDownload, string phoneNumber, short remoteMode, int? pin)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            // Remote connection settings are written together, including the PIN that
            // UpdateSitePropertyPin can also set alone.
            sp.IPAddress = ipAddress;
            sp.KeepAlive = keepAlive;
            sp.SkipDownload = skipDownload;
            sp.PhoneNumber = phoneNumber;
            sp.RemoteMode = remoteMode;
            sp.Pin = pin;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(int callListenTimeout, bool callInEnabled, short callInMode,
            int callInInterval, int callInTimeOfDay, byte callInDayOfWeek)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            // All six call-in values are written together; the Descriptor later reads
            // CallListenTimeout as the listening timeout.
            sp.CallListenTimeout = callListenTimeout;
            sp.CallInEnabled = callInEnabled;
            sp.CallInMode = callInMode;
            sp.CallInInterval = callInInterval;
            sp.CallInTimeOfDay = callInTimeOfDay;
            sp.CallInDayOfWeek = callInDayOfWeek;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }

        public void UpdateSiteProperty(bool callOutEnabled, short callOutMode, int callOutInterval,
            int callOutTimeOfDay, byte callOutDayOfWeek)
        {
            Log("UpdateSiteProperty(...)");

            var sp = LoadSiteProperty();

            // All five call-out values are written together; the Descriptor maps them to
            // LoggerInitiatedDescriptor.
            sp.CallOutEnabled = callOutEnabled;
            sp.CallOutMode = callOutMode;
            sp.CallOutInterval = callOutInterval;
            sp.CallOutTimeOfDay = callOutTimeOfDay;
            sp.CallOutDayOfWeek = callOutDayOfWeek;

            InternalSaveChanges();
            RaiseSitePropertiesUpdated();
        }
        #endregion


        #region LastConnection -=[ .Update ]=-

        public void UpdateLastConnection(DateTime lastConnectionTime, int? lastLoggerFirmware, int? lastLoggerSerialNumber, int? lastLoggerModel,
            short? lastBatteryTenths, int? lastSignalStrength)
        {
            Log("UpdateLastConnection(...)");

            // Writes through a separate SymphonieContext on DataSourceFilePath instead of
            // m_SVContext and without DbContextLock; only the first row is edited, and when there
            // is none nothing is written.
            var connectionString = GetDbConnectionString(m_SVContext.DataSourceFilePath);

            using (var vContext = new SymphonieContext(new SqlCeConnection(connectionString)))
            {
                var lc = vContext.LastConnections.FirstOrDefault();
                if (lc != null)
                {
                    lc.LastConnectionTime = lastConnectionTime;
                    lc.LastLoggerFirmware = lastLoggerFirmware;
                    lc.LastLoggerSerialNumber = lastLoggerSerialNumber;
                    lc.LastLoggerModel = lastLoggerModel;
                    lc.LastBatteryTenths = lastBatteryTenths;
                    lc.LastSignalStrength = lastSignalStrength;
                    // SubmitChanges stores the edit through the separate context; the row cached
                    // from m_SVContext is out of date until the event below clears it.
                    vContext.SubmitChanges();
                }
            }

            // Clears cachedLastConnection; m_DataStoreDescriptor is not reset here, so Descriptor
            // shows the new values only after its next rebuild.
            RaiseLastConnectionUpdatedEvent();
        }

        /// <summary>
        /// Updates the iPack parameters and the LastConnectionTime of the Last_Connection table.
        /// </summary>
        public void UpdateLastConnectioniPack(DateTime lastConnectionTime, int? lastiPackFirmware, int? lastiPackSerialNumber, int? lastiPackModel)
        {
            Log("UpdateLastConnection(...)");

            var connectionString = GetDbConnectionString(m_SVContext.DataSourceFilePath);

            // Same separate-context write as UpdateLastConnection, touching only the time and the
            // iPack fields.
            using (var vContext = new SymphonieContext(new SqlCeConnection(connectionString)))
            {
                var lc = vContext.LastConnections.FirstOrDefault();
                if (lc != null)
                {
                    lc.LastConnectionTime = lastConnectionTime;
                    lc.LastConnectionTime = lastConnectionTime;
                    lc.LastiPackFirmware = lastiPackFirmware;
                    lc.LastiPackSerialNumber = lastiPackSerialNumber;
                    lc.LastiPackModel = lastiPackModel;
                    vContext.SubmitChanges();
                }
            }

            RaiseLastConnectionUpdatedEvent();
        }

        #endregion
    
        #region AutoActionSetting -=[ .Update ]=-
        public void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate,
            DateTime? automationStarted, bool? autoActionEnabled,
                                             bool? autoActionUpdateLoggerFirmware, string autoActionLoggerFirmwareLocation,
                                             bool? autoActionUpdateiPackFirmware, string autoActioniPackFirmwareLocation,
                                             bool? autoActionRetriveUnsentFiles, bool? autoActionImportFiles, bool? disconnectAfterAutomation, 
                                             string lastAutoActionSummary)
        {
            Log("UpdateAutoActionSettings(...)");

            // Edits the cached settings row; this overload also writes AutomationStarted and the
            // summary, which the later overload leaves alone.
            var aa = LoadAutoActionSetting();

            aa.AutomationStarted = automationStarted;
            aa.AutoActionEnabled = autoActionEnabled;
            aa.AutoActionUpdateLoggerFW = autoActionUpdateLoggerFirmware;
            aa.AutoActionLoggerFWLocation = autoActionLoggerFirmwareLocation;
            aa.AutoActionUpdateiPackFW = autoActionUpdateiPackFirmware;
            aa.AutoActioniPackFWLocation = autoActioniPackFirmwareLocation;
            aa.AutoActionRetriveUnsentFiles = autoActionRetriveUnsentFiles;
            aa.AutoActionImportFiles = autoActionImportFiles;
            aa.DisconnectAfterAutomation = disconnectAfterAutomation;
            aa.EarliestFileToRetrieveDate = earliestFileToRetrieveDate;
            // The summary is cut to its first 2000 characters: a 2500-character summary is stored
            // as characters 0 to 1999, while null or shorter text is stored as given.
            if (lastAutoActionSummary != null && lastAutoActionSummary.Length > 2000)
            {
                aa.LastAutoActionSummary = lastAutoActionSummary.Substring(0, 2000);
            }
            else
            {
                aa.LastAutoActionSummary = lastAutoActionSummary;
            }

            // InternalSaveChanges also resets the descriptor, so AutomationIsEnabled and
            // AutomationRunning are recomputed on the next Descriptor read; the event then clears
            // cachedAutoActionSetting.
            InternalSaveChanges();
            RaiseAutoActionSettingUpdated();
        }

        /// <summary>
        /// Updates only the AutomationStarted component of the AutoActionSettings in the datastore.
        /// </summary>
        /// <param name="automationStarted"></param>
        public void UpdateAutomationStarted(DateTime? automationStarted)
        {
            Log($"UpdateAutomationStarted({automationStarted})");

            // Only the start time changes; setting null makes the Descriptor report automation as
            // not running after its rebuild.
            LoadAutoActionSetting().AutomationStarted = automationStarted;

            InternalSaveChanges();
            RaiseAutoActionSettingUpdated();
        }

        public void UpdateAutoActionSettings(DateTime? earliestFileToRetrieveDate, bool? autoActionEnabled,
                                             bool? autoActionUpdateLoggerFirmware, string autoActionLoggerFirmwareLocation,
                                             bool? autoActionUpdateiPackFirmware, string autoActioniPackFirmwareLocation,
                                             bool? autoActionRetriveUnsentFiles, bool? autoActionImportFiles, bool? disconnectAfterAutomation)
        {
            Log("UpdateAutoActionSettings(...)");

            var aa = LoadAutoActionSetting();

            // This overload leaves AutomationStarted and LastAutoActionSummary untouched.
            aa.AutoActionEnabled = autoActionEnabled;
            aa.AutoActionUpdateLoggerFW = autoActionUpdateLoggerFirmware;
            aa.AutoActionLoggerFWLocation = autoActionLoggerFirmwareLocation;
            aa.AutoActionUpdateiPackFW = autoActionUpdateiPackFirmware;
            aa.AutoActioniPackFWLocation = autoActioniPackFirmwareLocation;
            aa.AutoActionRetriveUnsentFiles = autoActionRetriveUnsentFiles;
            aa.AutoActionImportFiles = autoActionImportFiles;
            aa.DisconnectAfterAutomation = disconnectAfterAutomation;
            aa.EarliestFileToRetrieveDate = earliestFileToRetrieveDate;
            
            InternalSaveChanges();
            RaiseAutoActionSettingUpdated();
        }
        #endregion


        #region EventItem -=[ .Update ]=-
        public void UpdateEventItem(Types.EventItem sourceEventItem, byte Class, short code, int? param1, int? param2, int? param3)
        {
            Log("UpdateEventItem(...)");

            // Looks up the stored row by package ID and timestamp; the edits below apply to that
            // row, so InternalSaveChanges persists them.
            var ei = GetInternalEvent(sourceEventItem.PackageID, sourceEventItem.TimeStamp);

            ei.Class = Class;
            ei.Code = code;
            ei.Param1 = param1;
            ei.Param2 = param2;
            ei.Param3 = param3;

            InternalSaveChanges();
        }
        #endregion


        #region SensorHistoryItem -=[ .Update ]=-

        public void UpdateSensorHistoryItem(Types.SensorHistory sourceSensorHistory,
            double? boomAngle, string description, decimal? height, short dataType,
            double offset, double scaleFactor, byte? scmType, string serialNumber, string units,
            double vaneMountingAngle, byte referenceVoltage, byte mathType,
            float thermistorA, float thermistorB, float thermistorC, float deadBandEastSide,
            float deadBandWestSide, bool statDataEnable, bool rawSampleEnable)
        {
            Log("UpdateSensorHistoryItem(...)");

            // FindSensorHistory returns the stored row for this channel and timestamp, so the
            // assignments below are saved by InternalSaveChanges.
            var ei = FindSensorHistory(sourceSensorHistory.Channel, sourceSensorHistory.TimeStamp);

            ei.BoomAngle = boomAngle;
            ei.Description = description;
            ei.Height = height;
            ei.DataType = dataType;
            ei.Offset = offset;
            ei.ScaleFactor = scaleFactor;
            ei.SCMType = scmType;
            ei.SerialNumber = serialNumber;
            ei.Units = units;
            ei.VaneMountingAngle = vaneMountingAngle;
            // ExportChannel is set to 0 on every update; there is no parameter for it.
            ei.ExportChannel = 0;
            ei.Voltage = referenceVoltage;
            ei.MathType = mathType;
            ei.ThermistorA = thermistorA;
            ei.ThermistorB = thermistorB;
            ei.ThermistorC = thermistorC;
            ei.DeadBandEastSide = deadBandEastSide;
            ei.DeadBandWestSide = deadBandWestSide;
            ei.StatDataEnable = statDataEnable;
            ei.RawSampleEnable = rawSampleEnable;

            InternalSaveChanges();
        }

        #endregion


        #region Note -=[ .Update ]=-
        public void UpdateNote(Types.Note note)
        {
            // Searches only GetInternalAllNotes, which applies the commission-based span, so a
            // note older than m_BufferedLastPackageTimestamp is not found; no match leaves
            // everything unchanged without an error.
            var updateme = GetInternalAllNotes().FirstOrDefault(c => c.NoteID == note.NoteID);

            if (updateme != null)
            {
                updateme.Note1 = note.Note1;
                updateme.TimeStamp = note.TimeStamp;
                updateme.Username = note.Username;
                InternalSaveChanges();
            }
        }
        #endregion

        #region Sensor History -=[ .Update ]=-

        /// <summary>
        /// Deletes the original history and then re-adds the modified history and then ensures that no
        /// adjacent histories are duplicated.
        /// </summary>
        /// <param name="originalHistory"></param>
        /// <param name="modifiedHistory"></param>
        public void EditSensorHistory(Types.SensorHistory originalHistory, Types.SensorHistory modifiedHistory)
        {
            // Delete finds the original by TimeStamp and Channel and saves; Add then stores the
            // modified row and saves; collapsing runs last so it works on the result of both
            // steps.
            Delete(originalHistory);
            Add(modifiedHistory);
            CollapseDuplicateAdjacentHistories();
        }

        /// <summary>
        /// Deletes the Seonsor History and then ensures that no adjacent
        /// histories are duplicated.
        /// </summary>
        /// <param name="sh"></param>
        public void DeleteSensorHistory(Types.SensorHistory sh)
        {
            // The collapse after the delete can merge the histories on either side of the removed
            // one if they now hold identical values.
            Delete(sh);
            CollapseDuplicateAdjacentHistories();
        }

        /// <summary>
        /// This function removes Sensor History items that are redundant and just
        /// take up space, and are generall confusing.
        /// </summary>
        public void CollapseDuplicateAdjacentHistories()
        {
            // We want to crunch all of the histories down to a minimal state where
            // we combine information that is identical and just hop past the redundant
            // information.

            IQueryable<IGrouping<byte, SensorHistory>> allSensorHistories;
            // Deferred query; its rows are read by the foreach below inside the lock.
            allSensorHistories = GroupSensorHistoriesByChannel();

            // We have all channels, as selected above, but the results are unordered
            // so we are going to ensure the proper ordering for each subgroup

            var itemsToRemove = new List<SensorHistory>();
            
            lock (m_SVContext.DbContextLock)
            {
                foreach (var channelGroup in allSensorHistories)
                {
                    /*
                     * This code actually defines the set comparison that takes place.  In order
                     * to determine whether or not the values are all identical, we need to compare
                     * all of the values of the source.  By adding more dimensions to the primary
                     * key comparison over which we chunk, we can make sure that *all* of the
                     * dimensions in the Sensor History Table contribute toward the clustering
                     * action.  This way we can be sure that we have true duplicates in any given
                     * chunk.  To add fields to the primary key comparison group, just add them
                     * to the anonymous type of the chunk function.
                     */

                    var groupedByIdenticalFields = channelGroup.OrderBy(c => c.TimeStamp).ChunkBy(sh => new
                        {
                            sh.BoomAngle,
                            sh.Channel,
                            sh.Description,
                            sh.Height,
                            sh.DataType,
                            sh.Offset,
                            sh.ScaleFactor,
                            sh.SCMType,
                            sh.SerialNumber,
                            sh.Units,
                            sh.VaneMountingAngle,
                            sh.Voltage,
                            sh.MathType,
                            sh.ThermistorA,
                            sh.ThermistorB,
                            sh.ThermistorC,
                            sh.DeadBandEastSide,
                            sh.DeadBandWestSide,
                            sh.StatDataEnable,
                            sh.RawSampleEnable,
                            sh.AnalogMode,
                            sh.ExcitationMode,
                            sh.ExcitationValue,
                            sh.SignalType,
                            sh.EnabledInternalPullUp
                        });

                    foreach (var itemsWhereAllFieldsAreIdentical in groupedByIdenticalFields)
                    {
                        // A chunk of one has nothing redundant. In a larger chunk the earliest row
                        // is kept, since each channel group was ordered by TimeStamp first, and
                        // the rest are queued: with histories at 09:00 and 10:00 both at height
                        // 40, then 11:00 at height 60, the 10:00 row is queued.
                        if (itemsWhereAllFieldsAreIdentical.Count() > 1)
                        {
                            foreach (var redundant in itemsWhereAllFieldsAreIdentical.Skip(1))
                            {
                                itemsToRemove.Add(redundant);
                            }
                        }
                    }
                }
            }
            // The items that need to be updated are all inserirted into the list now, I didn't
            // want to delete it in the middle of the cycle, because it might blaw up.

            foreach (var sh in itemsToRemove)
            {
                // Each removal goes through Delete(Types.SensorHistory), which looks the row up
                // again by TimeStamp and Channel and saves once per item.
                Delete(sh.ConvertToRepoType());
            }
        }

        #endregion

        #endregion

        #region Delete Package Data

        public void DeletePackageData(int packageNumber)
        {
            lock(this.m_SVContext.DbContextLock)
            {
                // Finds the package by its Number, not its PackageID; an unknown number skips the
                // deletes but still saves and raises the event.
                var model = m_SVContext.Packages.Find().FirstOrDefault(p => p.Number == packageNumber);
                if (model != null)
                {
                    // The raw SQL below uses the PackageID, and all fourteen statements share one
                    // connection that ExecuteNonQuerySql opens and closes for each statement.
                    var copyNumber = model.PackageID;
                    using (var connection = new SqlCeConnection(GetDbConnectionString(this.Path)))
                    {
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_EventItem        WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_File             WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailySVLogger    WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailySVAnalog    WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailySVDigital   WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailySVDiagnostic    WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailySerialChannel   WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DailyCalculatedChannel   WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVGeneric   WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVAnem      WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVVane      WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVTotal     WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVSimple    WHERE PackageID = " + copyNumber.ToString());
                        this.ExecuteNonQuerySql(connection, "DELETE FROM Product_DataPointsSVRemoteComm  WHERE PackageID = " + copyNumber.ToString());
                    }

                    // Takes the package with the smallest TimeStamp among those the context
                    // returns; the model itself is removed from the context only after the channel
                    // loop.
                    var latestPackage = m_SVContext.Packages.Find().OrderBy(p => p.TimeStamp).FirstOrDefault();
                    if (latestPackage == null)
                    {
                        // When the query finds no package, the Device_Index table is emptied and
                        // the method returns at once, so neither Save nor
                        // RaisePackageDataChangedEvent runs on this path.
                        this.ExecuteNonQuerySql(this.Path, "DELETE FROM Device_Index");
                        return;
                    }
                    // Channels 1 to 26 are checked in turn; a channel that already has a history
                    // at the chosen package's TimeStamp is left alone.
                    for (var channelIndex = 1; channelIndex <= 26; channelIndex++)
                    {
                        var latest = m_SVContext.SensorHistories.Find().FirstOrDefault(a => a.TimeStamp == latestPackage.TimeStamp && a.Channel == channelIndex);
                        if (latest == null)
                        {
                            SensorHistory previous = null;
                            var sensors = m_SVContext.SensorHistories.Find().Where(s => s.Channel == channelIndex).OrderBy(r => r.TimeStamp);
                            var sensorChannelCount = 0;
                            // Walks the channel's histories oldest first, deleting those older
                            // than the package TimeStamp until one at or after it is reached; the
                            // last row is kept as previous when it is not exactly at that time.
                            // With the package at 12:00 and histories at 08:00, 10:00 and 14:00,
                            // the first two are deleted and 14:00 becomes previous; with only
                            // 08:00 and 10:00, 08:00 is deleted and 10:00 becomes previous.
                            foreach (var channel in sensors)
                            {
                                sensorChannelCount++;
                                // sensors.Count() runs the query again on each pass; comparing it
                                // with the running counter identifies the final row.
                                if (sensorChannelCount == sensors.Count() && channel.TimeStamp != latestPackage.TimeStamp)
                                {
                                    previous = channel;
                                    break;
                                }

                                if (channel.TimeStamp < latestPackage.TimeStamp)
                                {
                                    this.m_SVContext.SensorHistories.Delete(channel);
                                    continue;
                                }

                                previous = channel;
                                break;
                            }

                            // The settings of previous move to the package TimeStamp: a copy with
                            // the new time is added and previous is deleted, so the channel's
                            // history then starts exactly there.
                            if (previous != null)
                            {
                                var z = new SensorHistory();

                                /* Copy all of the settings from previous to z, except that we change z's TimeStamp
                                 * to be the first datapoint of the newly aggregated database. */

                                z.TimeStamp = latestPackage.TimeStamp;
                                z.Channel = previous.Channel;
                                z.ExportChannel = previous.ExportChannel;
                                z.DataType = previous.DataType;
                                z.Description = previous.Description;
                                z.SerialNumber = previous.SerialNumber;
                                z.SCMType = previous.SCMType;
                                z.Height = previous.Height;
                                z.ScaleFactor = previous.ScaleFactor;
                                z.Offset = previous.Offset;
                                z.BoomAngle = previous.BoomAngle;
                                z.Units = previous.Units;
                                z.LoggerExportChannel = previous.LoggerExportChannel;
                                z.MathType = previous.MathType;
                                z.VaneMountingAngle = previous.VaneMountingAngle;
                                z.Voltage = previous.Voltage;
                                z.ThermistorA = previous.ThermistorA;
                                z.ThermistorB = previous.ThermistorB;
                                z.ThermistorC = previous.ThermistorC;
                                z.DeadBandEastSide = previous.DeadBandEastSide;
                                z.DeadBandWestSide = previous.DeadBandWestSide;
                                z.StatDataEnable = previous.StatDataEnable;
                                z.RawSampleEnable = previous.RawSampleEnable;

                                /* Copy BELMETO 2 properties. */
                                z.AnalogMode = previous.AnalogMode;
                                z.ExcitationMode = previous.ExcitationMode;
                                z.ExcitationValue = previous.ExcitationValue;
                                z.SignalType = previous.SignalType;
                                z.EnabledInternalPullUp = previous.EnabledInternalPullUp;

                                m_SVContext.SensorHistories.Add(z);
                                m_SVContext.SensorHistories.Delete(previous);
                            }
                        }
                    }
                    // Removed only after the channel pass; the single Save below then writes the
                    // context's deletes, additions and this package removal together.
                    this.m_SVContext.Packages.Delete(model);
                }
                this.m_SVContext.Save();
            } // END -> lock this.m_SVContext.DbContextLock
            // Raised after the lock is released, so summaries and caches are refreshed on the next
            // read.
            RaisePackageDataChangedEvent();
        }

        #endregion

        #region SqlCe related utility functions

        internal static string GetDbConnectionString(string dataSource)
        {
            // Both raw SQL helpers and the separate-context updates build their connection strings
            // here; Max Database Size is given in megabytes.
            return @"Data Source = " + dataSource + @"; Max Database Size = 4091;";
        }

        private DataTable GetDataTable(string source, string sql)
        {
            var results = new DataTable();

            lock (m_SVContext.DbContextLock)
            {
                // Opens a fresh connection to the given file for each query; the connection closes
                // at the end of the using block while the filled table stays usable.
                using (SqlCeConnection conn = new SqlCeConnection(GetDbConnectionString(source)))
                {
                    conn.Open();
                    SqlCeDataAdapter adapter = new SqlCeDataAdapter(sql, conn);
                    adapter.Fill(results);
                }
            }

            return results;
        }
        /// <summary>
        /// Executes the SQL statement sql against the database file targetSource.
        /// </summary>
        /// <param name="targetSource"></param>
        /// <param name="sql"></param>
        private void ExecuteNonQuerySql(string targetSource, string sql)
        {

            lock (m_SVContext.DbContextLock)
            {
                // Opens its own connection per statement, so callers with a single statement need
                // not manage one.
                using (SqlCeConnection conn = new SqlCeConnection(GetDbConnectionString(targetSource)))
                {
                    SqlCeCommand deleteCommand = new SqlCeCommand(sql, conn);
                    conn.Open();
                    deleteCommand.ExecuteNonQuery();
                    deleteCommand.Dispose();
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Executes the SQL statement sql using the sql connection.
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="sql"></param>
        private void ExecuteNonQuerySql(SqlCeConnection conn, string sql)
        {
            lock (m_SVContext.DbContextLock)
            {
                // Opens and closes the passed connection around each statement, so one connection
                // serves many calls, as in DeleteReport and DeletePackageData. If ExecuteNonQuery
                // throws, the Dispose and Close lines are skipped and the caller's using block
                // closes the connection.
                SqlCeCommand deleteCommand = new SqlCeCommand(sql, conn);
                conn.Open();
                deleteCommand.ExecuteNonQuery();
                deleteCommand.Dispose();
                conn.Close();
            }
        }

        #endregion
    
        #region -=[ Dispose ]=-
        /// <summary>
        /// Used for controlling the process of rendering the unmanaged resources for garbage collection.
        /// </summary>
        public void Dispose()
        {
            Log("Dispose()");

            if (m_SVContext != null)
            {
                // The context is disposed under its own lock so it does not cut into an operation
                // holding that lock; a second Dispose finds null and skips this block.
                lock (m_SVContext.DbContextLock)
                {
                    m_SVContext.Dispose();
                }
            }

            // After this, methods that read m_SVContext.DbContextLock throw
            // NullReferenceException, while IsValid returns false.
            m_SVContext = null;
        }
        #endregion

        #region -=[ Log ]=-
        internal void Log(string msg)
        {
            // Logging is off by default, so nothing is built or raised until LoggingEnabled is
            // set.
            if (LoggingEnabled==false)
                return;

            var ev = new LogEventArgs();
            ev.Value = msg + Environment.NewLine;
            // Copying the delegate to a local keeps a handler removed on another thread between
            // the null check and the call from causing a null call.
            var handler = LogEvent;
            if ( handler != null)
                handler(this, ev);
        }
        #endregion

        #region -=[ RaisePackageDataChangedEvent ]=-

        protected virtual void RaisePackageDataChangedEvent()
        {
            // Handlers run on the calling thread before the write method returns.
            PackageDataChanged?.Invoke(this, EventArgs.Empty);
        }

        private void HandlePackageDataChanged(object sender, EventArgs e)
        {
            // Marks the package summaries for recompute and drops the daily logger and last
            // connection caches; the site and automation caches stay as they are.
            m_RequireFirstLoad = true;
            
            cachedDailyLoggers = null;
            cachedLastConnection = null;
        }

        #endregion

        #region -=[ RaiseLastConnectionUpdatedEvent ]=-

        protected virtual void RaiseLastConnectionUpdatedEvent()
        {
            // Handlers run synchronously; HandleLastConnectionUpdated is the handler the
            // constructor attaches.
            LastConnectionUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void HandleLastConnectionUpdated(object sender, EventArgs e)
        {
            // The next LoadLastConnection reads the first row from the context again.
            cachedLastConnection = null;
        }
        #endregion

        #region -=[ RaiseAutoActionSettingUpdated ]=-

        protected virtual void RaiseAutoActionSettingUpdated()
        {
            // Raised after both UpdateAutoActionSettings overloads and UpdateAutomationStarted.
            AutoActionSettingUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void HandleAutoActionSettingUpdated(object sender, EventArgs e)
        {
            // The next LoadAutoActionSetting reads the first row again.
            cachedAutoActionSetting = null;
        }
        #endregion

        #region -=[ RaiseSitePropertiesUpdated ]=-

        protected virtual void RaiseSitePropertiesUpdated()
        {
            // Raised by InternalSaveChanges and by the site property add, delete and update
            // methods.
            SitePropertiesUpdated?.Invoke(this, EventArgs.Empty);
        }

        private void HandleSitePropertiesUpdated(object sender, EventArgs e)
        {
            // The next LoadSiteProperty reads the first row again, and GetBufferedCommissionDate
            // then sees the stored values.
            cachedSiteProperty = null;
        }
        #endregion

        #region -=[ IsFileWithinSearchSpan ]=-
        private bool IsFileWithinSearchSpan(File item)
        {
            // A file counts only when both timestamps exist and the file starts at or after the
            // bound: with the bound at 02:30, a file starting at 02:30 is kept and one at 02:29 is
            // not.
            if (item.FirstDatapoint.HasValue && m_BufferedLastPackageTimestamp.HasValue)
                return item.FirstDatapoint.Value >= m_BufferedLastPackageTimestamp.Value;

            return false;
        }
        #endregion

        #region -=[ IsFileWithinSearchSpanEvenIfNoFirstTimeStamp ]=-
        private bool IsFileWithinSearchSpanEvenIfNoFirstTimeStamp(File item)
        {
            // Files lacking a FirstDatapoint are always included, while dated files need the same
            // at-or-after test; with a null bound dated files are excluded.
            if (item.FirstDatapoint.HasValue && m_BufferedLastPackageTimestamp.HasValue)
                return item.FirstDatapoint.Value >= m_BufferedLastPackageTimestamp.Value;
            else if (item.FirstDatapoint.HasValue == false)
                return true;

            return false;
        }
        #endregion

        #region -=[ IsPackageWithinSearchSpan ]=-
        private bool IsPackageWithinSearchSpan(Package item)
        {
            // Same at-or-after test on the package TimeStamp; a null bound rejects every package.
            if (m_BufferedLastPackageTimestamp.HasValue)
                return item.TimeStamp >= m_BufferedLastPackageTimestamp.Value;

            return false;
        }
        private bool IsSerialNumberHistoryWithinSearchSpan(SerialNumberHistory item)
        {
            // Strictly after, unlike the other span tests; GetSerialNumberHistories adds the
            // latest history at or before the bound separately.
            if (m_BufferedLastPackageTimestamp.HasValue)
                return item.TimeStamp > m_BufferedLastPackageTimestamp.Value;

            return false;
        }
        #endregion

        #region -=[ IsNoteWithinSearchSpan ]=-
        private bool IsNoteWithinSearchSpan(Note item)
        {
            // Same at-or-after test on the note TimeStamp; UpdateNote inherits this limit.
            if (m_BufferedLastPackageTimestamp.HasValue)
                return item.TimeStamp >= m_BufferedLastPackageTimestamp.Value;

            return false;
        }
        #endregion

        #region -=[ IsAnemometerWithinSearchSpan ]=-
        private bool IsAnemometerWithinSearchSpan(DataPointsSVAnemometer item)
        {
            // Same at-or-after test on the anemometer point TimeStamp.
            if (m_BufferedLastPackageTimestamp.HasValue)
                return item.TimeStamp >= m_BufferedLastPackageTimestamp.Value;

            return false;
        }
        #endregion

        #region -=[ IsRemoteCommDataPointWithinSearchSpan ]=-

        private bool IsRemoteCommDataPointWithinSearchSpan(DataPointsSVRemoteComm item)
        {
            // Same at-or-after test on the remote communication point TimeStamp.
            if (m_BufferedLastPackageTimestamp.HasValue)
                return item.TimeStamp >= m_BufferedLastPackageTimestamp.Value;

            return false;
        }

        #endregion
        #region -=[ Members ]=-
        /// <summary>
        /// The lower bound used by most queries: the commission date shifted by the timezone hours,
        /// or null when that cannot be derived. Field initializers run before the constructor body,
        /// so the constructor's assignment replaces this null.
        /// </summary>
        private DateTime? m_BufferedLastPackageTimestamp = null;

        /// <summary>
        /// Both flags start true so the first read of any package summary runs UpdatePackageData;
        /// HandlePackageDataChanged sets the first, commission date or timezone changes set the
        /// second, and UpdatePackageData clears both.
        /// </summary>
        private bool m_RequireFirstLoad = true;
        private bool m_RequireIncrementalLoad = true;
        /// <summary>
        /// Filled only by UpdatePackageData through the private setters and read through the
        /// matching public properties.
        /// </summary>
        private DateTime? m_FirstPackageTimestamp = null;
        private DateTime? m_LastPackageTimestamp = null;
        /// <summary>
        /// Numeric fields start at 0, which is also what the TryParse calls in UpdatePackageData
        /// leave when a column value does not parse.
        /// </summary>
        private short m_LastPackageRevision = 0;
        private byte m_LastPackageComponentType = 0;
        private int m_LastPackageSerialNumber = 0;
        #endregion
    }
}
