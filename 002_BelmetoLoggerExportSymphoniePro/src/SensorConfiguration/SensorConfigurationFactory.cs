/*
 * Loads sensor configuration JSON files from a user folder and a distributed folder into separate
 * lists by kind: analog standard, serial, and SDI-12 or Modbus RTU. It also brings the user folder
 * up to date with newer distributed revisions. LoadConfigurations is the entry point: it records
 * both paths, loads every file, syncs files by device and revision, and reloads if anything was
 * copied. Lookups by device ID search the user-folder list first, then a per-instance download
 * cache, then fetch JSON from the updater's by-ID address. Load and sync failures are raised
 * through the failure event and collected as messages rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Belmeto.Common.IO;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    public class SensorConfigurationFactory
    {
        /// <summary>
        /// Lists matching files. The public constructor uses the default proxy, and the internal
        /// one accepts another implementation.
        /// </summary>
        private readonly IDirectoryProxy _directoryProxyObject;
        /// <summary>
        /// Both paths are null until LoadConfigurations sets them. The user path is also the copy
        /// target during sync.
        /// </summary>
        private string _distributedConfigurationsPath;
        private string _usersConfigurationsPath;

        /// <summary>
        /// Files are matched with the pattern "*.config.json", and the updater names new files as
        /// the device name plus this suffix.
        /// </summary>
        public static readonly string DefinitionFileExtension = "config.json";
        /// <summary>
        /// Raised for each file that fails to load and for a failed sync, before the matching
        /// message is added to LoadExceptionMessages.
        /// </summary>
        public event EventHandler<SensorConfigurationLoadFailureEventArgs> SensorDefinitionLoadFailed;
        public SensorConfigurationFactory()
        {
            _directoryProxyObject = new DirectoryProxy();
            InitializeConfigurations();
        }

        internal SensorConfigurationFactory(IDirectoryProxy directoryProxyObject)
        {
            _directoryProxyObject = directoryProxyObject;
            InitializeConfigurations();
        }

        /// <summary>
        /// Serial configurations from the user folder. After every reset this list starts with a
        /// "No Device" placeholder with device ID 0, so a lookup for ID 0 resolves to it.
        /// </summary>
        public List<SerialSensorConfiguration> ExistingSerialConfigurations { get; private set; }
        /// <summary>
        /// Distributed configurations are only compared against the user-folder lists during sync.
        /// The device lookups below never search them.
        /// </summary>
        public List<SerialSensorConfiguration> DistributedSerialConfigurations { get; private set; }

        public List<StandardConfiguration> ExistingStandardConfigurations { get; private set; }
        public List<StandardConfiguration> DistributedStandardConfigurations { get; private set; }

        public List<AllSensorConfiguration> ExistingNonSerialSensorConfigurations { get; private set; }
        public List<AllSensorConfiguration> DistributedNonSerialSensorConfigurations { get; private set; }

        /// <summary>
        /// Accumulates formatted failure text from loads and syncs; it is emptied on every reset.
        /// </summary>
        public List<string> LoadExceptionMessages { get; private set; }

        /// <summary>
        /// Replaces every list with a fresh one, discarding earlier loads and messages. It runs at
        /// construction and at the start of every reload, so reloading never duplicates entries.
        /// The download caches are not touched.
        /// </summary>
        private void InitializeConfigurations()
        {
            ExistingSerialConfigurations = new List<SerialSensorConfiguration>();
            ExistingSerialConfigurations.Add(new SerialSensorConfiguration()
            {
                Device = "No Device",
                DeviceShort = "No Device",
                DeviceId = 0,
                SensorChannels = new List<SerialSensorChannelDefinition>(),
            });
            DistributedSerialConfigurations = new List<SerialSensorConfiguration>();

            ExistingStandardConfigurations = new List<StandardConfiguration>();
            DistributedStandardConfigurations = new List<StandardConfiguration>();

            ExistingNonSerialSensorConfigurations = new List<AllSensorConfiguration>();
            DistributedNonSerialSensorConfigurations = new List<AllSensorConfiguration>();

            LoadExceptionMessages = new List<string>();
        }

        /// <summary>
        /// Reads the file once as the base type only to find its configuration type, then
        /// deserializes it again as the concrete type. The result goes into the user or distributed
        /// list for that type. A type outside the handled cases is read but stored nowhere, and the
        /// call still returns true. Any exception (missing file, bad JSON, duplicate register) is
        /// raised as an event, recorded and turned into false.
        /// </summary>
        public bool LoadConfiguration(string configurationPath, bool isPathDistributedConfigurations)
        {
            var success = true;
            try
            {
                // Type name handling is off, so $type entries in the JSON do not choose which .NET
                // type gets created.
                var settings = new JsonSerializerSettings
                {
                    TypeNameHandling = TypeNameHandling.None
                };
                var configTypeData = JsonConvert.DeserializeObject<BaseSensorConfiguration>(File.ReadAllText(configurationPath), settings);
                // An empty file deserializes to null. The exception from reading its type is then
                // handled like any other load failure.
                switch (configTypeData.ConfigurationType)
                {
                    case ConfigurationType.Analog:
                        {
                            var configData = JsonConvert.DeserializeObject<StandardConfiguration>(File.ReadAllText(configurationPath));
                            // The source path is kept on the object because sync later copies from
                            // it and deletes by it.
                            configData.ConfigurationPath = configurationPath;
                            if (isPathDistributedConfigurations)
                            {
                                DistributedStandardConfigurations.Add(configData);
                            }
                            else
                            {
                                ExistingStandardConfigurations.Add(configData);
                            }
                            break;
                        }
                    case ConfigurationType.Serial:
                        {
                            var configData = JsonConvert.DeserializeObject<SerialSensorConfiguration>(File.ReadAllText(configurationPath));
                            configData.ConfigurationPath = configurationPath;

                            // A serial file whose channels share a starting register is rejected
                            // before it reaches either list, because register lookups return only
                            // the first match.
                            ThrowExceptionIfDuplicateStartingRegisterIsFound(configData);

                            if (isPathDistributedConfigurations)
                            {
                                DistributedSerialConfigurations.Add(configData);
                            }
                            else
                            {
                                ExistingSerialConfigurations.Add(configData);
                            }
                            break;
                        }
                    // SDI-12 and Modbus RTU files share one list and one deserialized type.
                    case ConfigurationType.SDI12:
                    case ConfigurationType.ModbusRtu:
                        {
                            var configData = JsonConvert.DeserializeObject<AllSensorConfiguration>(File.ReadAllText(configurationPath));
                            configData.ConfigurationPath = configurationPath;
                            if (isPathDistributedConfigurations)
                            {
                                DistributedNonSerialSensorConfigurations.Add(configData);
                            }
                            else
                            {
                                ExistingNonSerialSensorConfigurations.Add(configData);
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                var message = new SensorConfigurationLoadFailureEventArgs
                {
                    Message = e.Message,
                    FilePath = configurationPath
                };
                SensorDefinitionLoadFailed?.Invoke(this, message);
                // ErrorMessage wraps the exception text with the file path into a two-line
                // message.
                LoadExceptionMessages.Add(message.ErrorMessage);
                success = false;
            }
            return success;
        }

        /// <summary>
        /// For each channel, counts how many channels share its starting register and throws on the
        /// first count above one. Example: registers 100, 102, 100 give a count of 2 at the first
        /// channel, so the message reports 2 channels.
        /// </summary>
        internal void ThrowExceptionIfDuplicateStartingRegisterIsFound(SerialSensorConfiguration serialConfig)
        {
            foreach (var channel in serialConfig.SensorChannels)
            {
                var duplicateCount = serialConfig.SensorChannels.Count(s => s.StartingRegister == channel.StartingRegister);
                if (duplicateCount > 1)
                    throw new Exception(string.Format(" {0} channels are using the same starting register", duplicateCount));
            }
        }

        /// <summary>
        /// Standard analog configurations are not synced, only serial and non-serial ones. Returns
        /// true when at least one file was copied, which makes the caller reload. An exception
        /// stops the remaining copies and is reported through the event and messages. The result
        /// then reflects only the copies already made.
        /// </summary>
        internal bool SyncDistributedAndUserConfigs()
        {
            var hasCopied = false;
            try
            {
                foreach (var distributedConfig in DistributedSerialConfigurations)
                {
                    // Matches on device name, not ID, and compares against the highest local
                    // revision. Example: local revisions 2 and 3 for one device make 3 the
                    // comparison value, so a distributed revision 4 replaces the revision-3 file
                    // and a revision 3 is left alone.
                    var localConfig = ExistingSerialConfigurations
                        .Where(c => c.Device == distributedConfig.Device)
                        .OrderByDescending(c => c.Revision)
                        .FirstOrDefault();
                    // A device with no user-folder entry gets the distributed file copied in under
                    // its own file name.
                    if (localConfig == null)
                    {
                       if(distributedConfig.ConfigurationPath != null)
                        {
                            var dstFile = Path.Combine(_usersConfigurationsPath, Path.GetFileName(distributedConfig.ConfigurationPath));
                            // File.Copy without overwrite throws when the target exists, so an
                            // existing file of that name is deleted first.
                            if (File.Exists(dstFile))
                            {
                                File.Delete(dstFile);
                                File.Copy(distributedConfig.ConfigurationPath, dstFile);
                            }
                            else
                            {
                                File.Copy(distributedConfig.ConfigurationPath, dstFile);
                            }
                            hasCopied = true;
                        }
                    }
                    else if (distributedConfig.ConfigurationPath != null
                             && distributedConfig.Revision > localConfig.Revision)
                    {
                        // The older local file is removed by its own path. The new copy takes the
                        // distributed file's name, which may differ from the deleted one.
                        File.Delete(localConfig.ConfigurationPath);
                        var dstFile = Path.Combine(_usersConfigurationsPath, Path.GetFileName(distributedConfig.ConfigurationPath));
                        File.Copy(distributedConfig.ConfigurationPath, dstFile);
                        hasCopied = true;
                    }
                }

                // The same rules apply to SDI-12 and Modbus RTU configurations.
                foreach (var distributedConfig in DistributedNonSerialSensorConfigurations)
                {
                    var localConfig = ExistingNonSerialSensorConfigurations
                        .Where(c => c.Device == distributedConfig.Device)
                        .OrderByDescending(c => c.Revision)
                        .FirstOrDefault();
                    if (localConfig == null)
                    {
                        if (distributedConfig.ConfigurationPath != null)
                        {
                            var dstFile = Path.Combine(_usersConfigurationsPath, Path.GetFileName(distributedConfig.ConfigurationPath));
                            if (File.Exists(dstFile))
                            {
                                File.Delete(dstFile);
                                File.Copy(distributedConfig.ConfigurationPath, dstFile);
                            }
                            else
                            {
                                File.Copy(distributedConfig.ConfigurationPath, dstFile);
                            }
                            hasCopied = true;
                        }
                    }
                    else if (distributedConfig.ConfigurationPath != null
                             && distributedConfig.Revision > localConfig.Revision)
                    {
                        File.Delete(localConfig.ConfigurationPath);
                        var dstFile = Path.Combine(_usersConfigurationsPath, Path.GetFileName(distributedConfig.ConfigurationPath));
                        File.Copy(distributedConfig.ConfigurationPath, dstFile);
                        hasCopied = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Sync failures carry no file path, so the path line in ErrorMessage stays empty.
                var message = new SensorConfigurationLoadFailureEventArgs { Message = "Error syncing sensor configurations: " + e.Message };
                SensorDefinitionLoadFailed?.Invoke(this, message);
                LoadExceptionMessages.Add(message.ErrorMessage);
            }
            return hasCopied;
        }

        /// <summary>
        /// Must run before lookups can find anything on disk. The second load runs only when sync
        /// copied a file, so the lists then reflect the updated user folder.
        /// </summary>
        public void LoadConfigurations(string distributedConfigurationsPath, string localConfigurationsPath)
        {
            _usersConfigurationsPath = localConfigurationsPath;
            _distributedConfigurationsPath = distributedConfigurationsPath;

            LoadFromConfigurationPaths();

            if (SyncDistributedAndUserConfigs())
            {
                LoadFromConfigurationPaths();
            }
        }

        /// <summary>
        /// Resets all lists, then loads every matching file from the user folder into the existing
        /// lists and from the distributed folder into the distributed lists. A missing folder is
        /// skipped without error.
        /// </summary>
        private void LoadFromConfigurationPaths()
        {
            InitializeConfigurations();
            if (Directory.Exists(_usersConfigurationsPath))
            {
                var localFilePaths = _directoryProxyObject.GetFilePaths(_usersConfigurationsPath,
                    $"*.{DefinitionFileExtension}");
                foreach (var filePath in localFilePaths)
                {
                    LoadConfiguration(filePath, false);
                }
            }

            if (Directory.Exists(_distributedConfigurationsPath))
            {
                var distributedFilePaths = _directoryProxyObject.GetFilePaths(_distributedConfigurationsPath,
                    $"*.{DefinitionFileExtension}");
                foreach (var filePath in distributedFilePaths)
                {
                    LoadConfiguration(filePath, true);
                }
            }
        }

        /// <summary>
        /// Per-instance caches of configurations fetched by device ID. They are created on first
        /// lookup and survive reloads.
        /// </summary>
        public List<SerialSensorConfiguration> DownloadedSerialConfigurations { get; set; }
        public List<AllSensorConfiguration> DownloadedNonSerialConfigurations { get; set; }

        /// <summary>
        /// Looks up a serial configuration in the user-folder list, then the download cache, and
        /// last downloads "&lt;id&gt;.json" from the by-ID address, caching the result. Any
        /// download or parse failure returns null and caches nothing. Example: ID 42, absent
        /// locally and in the cache, triggers one request, and a second call for 42 finds it in the
        /// cache.
        /// </summary>
        public SerialSensorConfiguration GetSerialConfiguration(int deviceId)
        {
            if (DownloadedSerialConfigurations == null)
            {
                DownloadedSerialConfigurations = new List<SerialSensorConfiguration>();
            }

            var config = ExistingSerialConfigurations
                .FirstOrDefault(s => s.DeviceId == deviceId);

            config = config ?? DownloadedSerialConfigurations
                     ?.FirstOrDefault(s => s.DeviceId == deviceId);

            if (config == null)
            {
                var url = $"{SensorConfigurationUpdater._UrlForSyncedSensorConfigurationsById}/{deviceId}.json";

                try
                {
                    var webClient = new WebClient();

                    config = JsonConvert.DeserializeObject<SerialSensorConfiguration>(webClient.DownloadString(url));

                    DownloadedSerialConfigurations.Add(config);
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return config;
        }

        /// <summary>
        /// Returns null when no configuration can be found or downloaded, or when none of its
        /// channels starts at the given register.
        /// </summary>
        public SerialSensorChannelDefinition GetSerialChannelDefinition(int deviceId, int startingRegister)
        {
            var serialConfig = GetSerialConfiguration(deviceId);

            if (serialConfig == null)
            {
                return null;
            }

            return serialConfig.SensorChannels.FirstOrDefault(c => c.StartingRegister == startingRegister);
        }

        /// <summary>
        /// Builds a comma-separated list of serial device IDs, from the file's daily serial
        /// channels, that have no local, cached or downloadable configuration. With onlySamples
        /// set, channels without raw samples enabled are skipped. A failed lookup caches nothing,
        /// so an ID used by several channels is retried and listed once per channel. Example:
        /// missing IDs 7, 7, 9 give "7, 7, 9". An empty string means every configuration was found.
        /// </summary>
        public string CheckForSensorConfigurations(IFileReadResult fileData, bool onlySamples = false)
        {
            var missingIds = string.Empty;

            //scan file for serial channels to make sure configurations are available
            foreach (var channel in fileData.RootPackage.DataPoints.OfType<DailySerialChannel>())
            {
                if (!onlySamples || channel.Rate.RawSamplesEnabled)
                {
                    var config = GetSerialConfiguration(channel.Descriptor.DeviceId);
                    if (config == null)
                    {
                        missingIds += $"{channel.Descriptor.DeviceId}, ";
                    }
                }
            }

            // Removes the trailing separator, so "7, 9, " becomes "7, 9".
            missingIds = missingIds.TrimEnd(',', ' ');
            return missingIds;
        }

        /// <summary>
        /// Uses the same lookup order as the serial variant. A downloaded file is cached only when
        /// it is Modbus RTU or SDI-12; any other type is still returned but fetched again on the
        /// next call.
        /// </summary>
        public AllSensorConfiguration GetNonSerialConfiguration(int deviceId)
        {
            if (DownloadedNonSerialConfigurations == null)
            {
                DownloadedNonSerialConfigurations = new List<AllSensorConfiguration>();
            }

            var config = ExistingNonSerialSensorConfigurations
                .FirstOrDefault(s => s.DeviceId == deviceId);

            config = config ?? DownloadedNonSerialConfigurations
                     ?.FirstOrDefault(s => s.DeviceId == deviceId);

            if (config == null)
            {
                var url = $"{SensorConfigurationUpdater._UrlForSyncedSensorConfigurationsById}/{deviceId}.json";

                try
                {
                    var webClient = new WebClient();

                    config = JsonConvert.DeserializeObject<AllSensorConfiguration>(webClient.DownloadString(url));

                    if (config.ConfigurationType == ConfigurationType.ModbusRtu || config.ConfigurationType == ConfigurationType.SDI12)
                    {
                        DownloadedNonSerialConfigurations.Add(config);
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            return config;
        }

        /// <summary>
        /// Returns the whole configuration for the device, or null, exactly as
        /// GetNonSerialConfiguration does.
        /// </summary>
        public AllSensorConfiguration GetNonSerialChannelDefinition(int deviceId)
        {
            var nonSerialConfig = GetNonSerialConfiguration(deviceId);

            if (nonSerialConfig == null)
            {
                return null;
            }

            return nonSerialConfig;
        }

       
    }
}
