/*
 * Keeps a per-site cache of values read from a connected logger, one entry per ItemType, and saves
 * it as a binary file named after the site number. SetCachedItem stores values and saves, and
 * GetCachedItem returns them after checking each value's runtime type. The Available property
 * decides whether the cache is complete, and saving (ToFile) only happens while it is. The two
 * async loaders unlock the logger with SitePin when needed and run its queries; each ends by
 * raising change notifications so that bound views re-read Available and DateCachedString.
 */
using GalaSoft.MvvmLight;
using Belmeto.Common;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using Belmeto.PortalStrings;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class CachedDeviceData : ObservableObject
    {
        /// <summary>
        /// The parameterless form starts with an empty item list and a zero site number, so ToFile
        /// never writes it to disk.
        /// </summary>
        public CachedDeviceData()
        {
            cachedData.CachedDataItems = new List<CachedDataItem>();
        }

        /// <summary>
        /// FromFile leaves CachedDataItems null when there is no file, the site number is zero or
        /// the file could not be read. In that case a fresh version 1 cache with an empty list is
        /// built. ToFile is asked to save it, but ToFile writes nothing until Available is true.
        /// </summary>
        public CachedDeviceData(uint sitenumber)
        {
            FromFile(sitenumber);

            if (cachedData.CachedDataItems == null)
            {
                cachedData.Version = 1;
                cachedData.SiteNumber = sitenumber;
                cachedData.CachedDataItems = new List<CachedDataItem>();
                if (sitenumber > 0)
                {
                    ToFile();
                }
            }
        }

        /// <summary>
        /// Used by both loaders to unlock the logger when its descriptor is not yet authenticated.
        /// </summary>
        private int? _pin;
        /// <summary>
        /// A struct, so until a constructor sets CachedDataItems its list is null. Available and
        /// FromFile both test for that null.
        /// </summary>
        internal CachedData cachedData;

        public int? SitePin
        {
            get { return _pin; }
            set { _pin = value; }
        }

        /// <summary>
        /// Always true here; every public entry point and the file routines check it, so turning it
        /// off makes the cache inert and Available false.
        /// </summary>
        public static bool IsCachedDataEnabled { get; } = true;

        /// <summary>
        /// Forwards to the MvvmLight RaisePropertyChanged so bindings see changes to Available and
        /// DateCachedString.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// Guards SetCachedItem and the lookup in GetCachedItem so the item list is not changed
        /// while it is being searched.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Keeps at most one item per type: the value of an existing item of that type is replaced,
        /// otherwise a new item is added. Every call rewrites the file through ToFile, which still
        /// writes only when the whole cache is Available.
        /// </summary>
        public void SetCachedItem(ItemType typ, object obj)
        {
            lock (lockObj)
            {
                CachedDataItem itm;
                if (!cachedData.CachedDataItems.Where(n => n.Type == typ).FirstOrDefault<CachedDataItem>().IsNotNull())
                {
                    itm = new CachedDataItem
                    {
                        Type = typ
                    };
                    cachedData.CachedDataItems.Add(itm);
                }
                else
                {
                    itm = cachedData.CachedDataItems.Where(n => n.Type == typ).First();
                }
                itm.Value = obj;
                ToFile();
            }
        }

        /// <summary>
        /// Returns null when no item of this type exists; in that case bRetVal stays true and the
        /// invalid path below is skipped. A stored value of the wrong type, or a stored null (the
        /// is test fails on null), counts as invalid.
        /// </summary>
        public object GetCachedItem(ItemType typ)
        {
            object obj = null;
            bool bRetVal = true;
            lock (lockObj)
            {
                CachedDataItem itm = cachedData.CachedDataItems.Where(n => n.Type == typ).FirstOrDefault<CachedDataItem>();
                if (itm.IsNotNull())
                {
                    obj = itm.Value;
                    // Each ItemType has its expected runtime type here. A new ItemType value with
                    // no case would be returned without any check.
                    switch (typ)
                    {
                        case ItemType.EquipmentInfo:
                            bRetVal = obj is ConnectedEquipmentInfo;
                            break;

                        case ItemType.ExtendedEquipmentInfo:
                            bRetVal = obj is ExtendedEquipmentInfo;
                            break;

                        case ItemType.DeviceMfgInfo:
                            bRetVal = obj is DeviceMfgInfo;
                            break;

                        case ItemType.LoggerDateTime:
                            bRetVal = obj is DateTime;
                            break;

                        case ItemType.CardStatus:
                            bRetVal = obj is CardStatus;
                            break;

                        case ItemType.PackageStatus:
                            bRetVal = obj is PackageDataSummary;
                            break;

                        case ItemType.AdcConstants:
                            bRetVal = obj is AnalogToDigitalConverterConstants;
                            break;

                        case ItemType.SecurityStatus:
                            bRetVal = obj is SecurityStatus;
                            break;

                        case ItemType.SiteDescriptors:
                            bRetVal = obj is SiteDescriptor;
                            break;

                        case ItemType.ChannelConfig:
                            bRetVal = obj is ChannelConfig;
                            break;

                        case ItemType.ChannelRates:
                            // Fully qualified because a ChannelRates type is named in more than
                            // one imported namespace; note that SerialChannelRates and
                            // CalculatedChannelRates expect ChannelRate arrays instead.
                            bRetVal = obj is Belmeto.Logger.Communication.ChannelRates;
                            break;

                        case ItemType.ChannelDescriptors:
                            bRetVal = obj is ChannelDescriptors;
                            break;

                        case ItemType.WiringPanelType:
                            bRetVal = obj is WiringPanelTypeExtended;
                            break;

                        case ItemType.SerialChannelRates:
                            bRetVal = obj is ChannelRate[];
                            break;

                        case ItemType.SerialChannelDescriptors:
                            bRetVal = obj is SerialDescriptor[];
                            break;

                        case ItemType.CalculatedChannelRates:
                            bRetVal = obj is ChannelRate[];
                            break;

                        case ItemType.CalculatedChannelDescriptors:
                            bRetVal = obj is CalculatedDescriptor[];
                            break;

                        case ItemType.CallSchedule:
                            bRetVal = obj is CallSchedule;
                            break;

                        case ItemType.SmtpDescriptors:
                            bRetVal = obj is SmtpDescriptor;
                            break;

                        case ItemType.RcpDescriptor:
                            bRetVal = obj is RcpDescriptor;
                            break;

                        case ItemType.TimeServiceConfiguration:
                            bRetVal = obj is TimeServiceConfiguration;
                            break;
                    }
                }
            }
            // Runs outside the lock. It records a telemetry value of 0 and returns null, so
            // Available treats the item as absent.
            if (!bRetVal)
            {
                App.Monitor.TrackFeatureValue("GetCachedItem(Invalid)", 0);
                RemoveFile();
                obj = null;
            }
            return obj;
        }

        #region Serialization

        /// <summary>
        /// Returns false only when serialization throws; when the guard skips writing it still
        /// returns true. FileMode.Create replaces any earlier file for the site. The notifications
        /// are raised whether or not anything was written.
        /// </summary>
        internal bool ToFile()
        {
            bool success = true;
            if (cachedData.SiteNumber > 0 && Available && IsCachedDataEnabled)
            {
                IFormatter formatter = new BinaryFormatter();
                string file = UserSettings.FormatCachedDataPath((int)cachedData.SiteNumber);
                try
                {
                    using (FileStream stream = new FileStream(file, FileMode.Create))
                    {
                        formatter.Serialize(stream, cachedData);
                    }
                }
                catch (Exception)
                {
                    success = false;
                }
            }

            OnPropertyChanged("Available");
            OnPropertyChanged("DateCachedString");

            return success;
        }

        /// <summary>
        /// A file that cannot be deserialized is deleted, and any error from that deletion is
        /// ignored. cachedData then stays at its default, with a null item list.
        /// </summary>
        private void FromFile(uint sitenumber)
        {
            if (sitenumber > 0 && IsCachedDataEnabled)
            {
                string file = UserSettings.FormatCachedDataPath((int)sitenumber);
                if (File.Exists(file))
                {
                    try
                    {
                        IFormatter formatter = new BinaryFormatter();
                        using (FileStream stream = new FileStream(file, FileMode.Open))
                        {
                            cachedData = (CachedData)formatter.Deserialize(stream);
                        }
                    }
                    catch (Exception)
                    {
                        try
                        {
                            if (File.Exists(file))
                            {
                                File.Delete(file);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                // A loaded but incomplete or invalid cache is emptied rather than kept in part.
                // Available is false whenever any required item is missing or fails its type check
                // in GetCachedItem.
                if ((!this.Available && cachedData.CachedDataItems.IsNotNull()))
                {
                    cachedData.CachedDataItems.Clear();
                }
            }
        }

        private void RemoveFile()
        {
            if (cachedData.SiteNumber > 0)
            {
                UserSettings.FormatCachedDataPath((int)cachedData.SiteNumber);
            }
        }

        /// <summary>
        /// Gives up quietly when caching is off, or when the logger is disconnected or still
        /// unauthenticated after the optional PIN unlock. Any exception from a query is swallowed,
        /// and then no notifications are raised.
        /// </summary>
        public async Task LoadDataFromLoggerAsync(ILoggerManager lgr, string rawFileSearch, LoadType loadType)
        {
            if (!CachedDeviceData.IsCachedDataEnabled)
            {
                return;
            }

            if (!lgr.Descriptor.Authenticated && this.SitePin.HasValue)
            {
                lgr.Unlock((uint)this.SitePin.Value);
            }

            if (!lgr.IsConnected || !lgr.Descriptor.Authenticated)
            {
                return;
            }

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                var taskList = new List<Task>();

                // Equipment info, hardware info and time are queried in order before the
                // concurrent group starts; only the queries added to taskList run together.
                lgr.QueryEquipInfo();

                await lgr.QueryHWInfoAsync();
                await lgr.QueryTimeAsync();
                taskList.Add(lgr.QueryExtEquipmentInfoAsync());

                // LoadType.Common adds no group, so only the base queries above run. All runs
                // every group, and Logger, Channels and Schedules each add their own group.
                if (loadType == LoadType.All || loadType == LoadType.Logger)
                {
                    taskList.Add(lgr.QueryLoggerDataAsync(rawFileSearch));
                    taskList.Add(lgr.UpdateLoggerSecurityInfoAsync());
                    taskList.Add(lgr.QuerySiteDescriptorsAsync());
                }

                if (loadType == LoadType.All || loadType == LoadType.Channels)
                {
                    taskList.Add(lgr.QueryChannelConfigurationDataAsync());
                    taskList.Add(lgr.QueryLoggerWiringPanelTypeAsync());
                }

                if (loadType == LoadType.All || loadType == LoadType.Schedules)
                {
                    taskList.Add(lgr.QueryCallScheduleAsync());
                    taskList.Add(lgr.QuerySmtpDescriptorsAsync());
                    taskList.Add(lgr.QueryRcpDescriptorAsync());
                    taskList.Add(lgr.QueryTimeServiceConfigAsync());
                }

                await Task.WhenAll(taskList);
                this.OnPropertyChanged("Available");
                this.OnPropertyChanged("DateCachedString");
                taskList = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same gating as LoadDataFromLoggerAsync, but each query runs only when its ItemType has
        /// no entry in the list; items whose values are present but of the wrong type do not
        /// trigger a query here.
        /// </summary>
        public async Task LoadMissingDataFromLoggerAsync(ILoggerManager lgr, string rawFileSearch)
        {
            if(!IsCachedDataEnabled)
            {
                return;
            }

            if (!lgr.Descriptor.Authenticated && this.SitePin.HasValue)
            {
                lgr.Unlock((uint)this.SitePin.Value);
            }

            if (!lgr.IsConnected || !lgr.Descriptor.Authenticated)
            {
                return;
            }

            try
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();

                var taskList = new List<Task>();
                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.EquipmentInfo))
                {
                    lgr.QueryEquipInfo();
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.DeviceMfgInfo))
                {
                    await lgr.QueryHWInfoAsync();
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.LoggerDateTime))
                {
                    await lgr.QueryTimeAsync();
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.ExtendedEquipmentInfo))
                {
                    taskList.Add(lgr.QueryExtEquipmentInfoAsync());
                }

                // QueryLoggerDataAsync is started if any one of PackageStatus, AdcConstants or
                // SecurityStatus is missing. A missing SecurityStatus also adds
                // UpdateLoggerSecurityInfoAsync below.
                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.PackageStatus) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.AdcConstants) ||
                    !this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SecurityStatus)))
                {
                    taskList.Add(lgr.QueryLoggerDataAsync(rawFileSearch));
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SecurityStatus))
                {
                    taskList.Add(lgr.UpdateLoggerSecurityInfoAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SiteDescriptors))
                {
                    taskList.Add(lgr.QuerySiteDescriptorsAsync());
                }

                // One channel configuration query is started if any of the seven channel-related
                // item types is missing.
                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.ChannelConfig) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.ChannelRates) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.ChannelDescriptors) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SerialChannelDescriptors) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SerialChannelRates) ||
                    (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.CalculatedChannelDescriptors) ||
                     !this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.CalculatedChannelRates)))))))
                {
                    taskList.Add(lgr.QueryChannelConfigurationDataAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.WiringPanelType))
                {
                    taskList.Add(lgr.QueryLoggerWiringPanelTypeAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.CallSchedule))
                {
                    taskList.Add(lgr.QueryCallScheduleAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.SmtpDescriptors))
                {
                    taskList.Add(lgr.QuerySmtpDescriptorsAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.RcpDescriptor))
                {
                    taskList.Add(lgr.QueryRcpDescriptorAsync());
                }

                if (!this.cachedData.CachedDataItems.Any(n => n.Type == ItemType.TimeServiceConfiguration))
                {
                    taskList.Add(lgr.QueryTimeServiceConfigAsync());
                }

                await Task.WhenAll(taskList);
                this.OnPropertyChanged("Available");
                this.OnPropertyChanged("DateCachedString");
                taskList = null;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// True only when every ItemType value has an entry and GetCachedItem accepts its value.
        /// Each call walks the full enum and type-checks every item, so it costs more than a field
        /// read.
        /// </summary>
        public bool Available 
        { 
            get 
            {
                if(!IsCachedDataEnabled)
                {
                    return false;
                }

                bool bRetVal = true;

                if (cachedData.CachedDataItems == null)
                {
                    bRetVal = false;
                }
                else
                {
                    foreach (ItemType itm in System.Enum.GetValues(typeof(ItemType)))
                    {
                        if (cachedData.CachedDataItems.Where(n => n.Type == itm).ToList().Count == 0)
                        {
                            // Serial items may be missing without making the cache unavailable
                            // when the firmware does not support Modbus RTU. For example, when
                            // FirmwareSupportsModbusRtu returns false and both serial types are
                            // absent, the loop continues and can still return true.
                            if(itm == ItemType.SerialChannelRates || itm == ItemType.SerialChannelDescriptors)
                            {
                                if(!FirmwareSupportsModbusRtu())
                                {
                                    continue;
                                }
                            }
                            // The same exemption applies to calculated channel items when
                            // FirmwareSupportsCalculatedChannels returns false.
                            if(itm == ItemType.CalculatedChannelDescriptors || itm ==ItemType.CalculatedChannelRates)
                            {
                                if(!FirmwareSupportsCalculatedChannels())
                                {
                                    continue;
                                }
                            }
                            bRetVal = false;
                            break;
                        }

                        // Present items must also pass the type check; a failing value makes the
                        // cache unavailable.
                        if(GetCachedItem(itm).IsNull())
                        {
                            bRetVal = false;
                            break;
                        }
                    }
                }

                return bRetVal; 
            }
        }

        /// <summary>
        /// Turns both the fixed code 30100 and the logger's FirmwareVersion into names via
        /// StringsManager.GetFirmwareName and parses them as System.Version. It returns true when
        /// the actual version is equal to or above the required one, because the negated comparison
        /// is false only when required is greater. With no EquipmentInfo cached it returns false.
        /// </summary>
        public bool FirmwareSupportsModbusRtu()
        {
            var info = this.GetCachedItem(ItemType.EquipmentInfo) as ConnectedEquipmentInfo;
            if(info.IsNotNull())
            {
                Version required = new Version(StringsManager.GetFirmwareName(30100));
                Version actual = new Version(StringsManager.GetFirmwareName(info.LoggerInfo.FirmwareVersion));
                return !(0 < required.CompareTo(actual));
            }
            return false;
        }

        /// <summary>
        /// Same comparison as FirmwareSupportsModbusRtu, against the fixed code 30200.
        /// </summary>
        public bool FirmwareSupportsCalculatedChannels()
        {
            var info = this.GetCachedItem(ItemType.EquipmentInfo) as ConnectedEquipmentInfo;
            if (info.IsNotNull())
            {
                Version required = new Version(StringsManager.GetFirmwareName(30200));
                Version actual = new Version(StringsManager.GetFirmwareName(info.LoggerInfo.FirmwareVersion));
                return !(0 < required.CompareTo(actual));
            }
            return false;
        }

        private bool CachedDataAvailable()
        {
            bool bRetVal = true;
            if (this.Available)
            {
                foreach (var itm in Enum.GetValues(typeof(ItemType)))
                {
                    if (this.GetCachedItem((ItemType)itm).IsNull())
                    {
                        bRetVal = false;
                        break;
                    }
                }
            }
            return bRetVal;
        }

        /// <summary>
        /// Shows the latest TimeStamp among the items, with the full month name, day, year and
        /// 12-hour time with an AM/PM designator; it is an empty string when AnyAndNotNull is false
        /// for the list.
        /// </summary>
        public string DateCachedString { get { return (this.cachedData.CachedDataItems.AnyAndNotNull()) ? this.cachedData.CachedDataItems.Max(n => n.TimeStamp).ToString("MMMM d, yyyy - h:mm:ss tt") : string.Empty; } }

        #endregion

        /// <summary>
        /// Marked Serializable because BinaryFormatter writes and reads this struct, together with
        /// its item list, as the whole file.
        /// </summary>
        [Serializable]
        internal struct CachedData
        {
            public uint Version;
            public uint SiteNumber;
            public List<CachedDataItem> CachedDataItems;
        }

        /// <summary>
        /// Available and CachedDataAvailable loop over every value of this enum, so a new value
        /// becomes required for completeness unless Available exempts it, and it also needs a type
        /// case in GetCachedItem.
        /// </summary>
        public enum ItemType
        {
            EquipmentInfo,

            ExtendedEquipmentInfo,

            DeviceMfgInfo,

            LoggerDateTime,

            CardStatus,

            PackageStatus,

            AdcConstants,

            SecurityStatus,

            SiteDescriptors,

            ChannelConfig,

            ChannelRates,

            ChannelDescriptors,

            SerialChannelDescriptors,

            SerialChannelRates,

            CallSchedule,

            SmtpDescriptors,

            RcpDescriptor,

            TimeServiceConfiguration,

            WiringPanelType,

            CalculatedChannelDescriptors,

            CalculatedChannelRates,
        }

        /// <summary>
        /// Chooses which groups of queries LoadDataFromLoggerAsync adds to the concurrent batch.
        /// </summary>
        public enum LoadType
        {
            All,

            Common,

            Logger,

            Channels,

            Schedules
        }
    }
}
