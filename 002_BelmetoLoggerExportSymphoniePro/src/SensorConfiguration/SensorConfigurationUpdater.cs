/*
 * Downloads newer sensor configuration files from a fixed update server into the local
 * configuration folder. GetUpdatesAsync loads and syncs both folders through a new factory, and
 * reduces serial entries to device ID, revision and path. It then fetches the server's index of
 * devices and revisions and downloads each file whose device is missing locally or has an older
 * local revision. Each download is written over the local file. Progress and errors reach callers
 * only through the LogMessage event; the async methods catch their own exceptions.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{

    public class SensorConfigurationUpdater
    {
        public delegate void LogMessageHandler(object o, string message);

        /// <summary>
        /// Address of the index file. The part before its last "/" is also the base address for
        /// each device file.
        /// </summary>
        public static string _UpdateServerUri = "https://sensorconfigs.example/sensorconfigurations/SensorConfigurations.json";
        /// <summary>
        /// Base address for per-device downloads by ID, used by the factory's lookups.
        /// </summary>
        internal static string _UrlForSyncedSensorConfigurationsById = "https://sensorconfigs.example/configurationsbyid";

        public event LogMessageHandler LogMessage;

        internal string _LocalConfigurationPath;
        internal string _DistributedConfigurationPath;
        internal void RaiseLogMessageHandler(string message)
        {
            LogMessage?.Invoke(this, message);
        }

        /// <summary>
        /// Sets process-wide ServicePointManager options, so TLS 1.2 also applies to the factory's
        /// later WebClient requests.
        /// </summary>
        public SensorConfigurationUpdater(string localConfigurationPath, string distributedConfigurationPath)
        {
            _LocalConfigurationPath = localConfigurationPath;
            _DistributedConfigurationPath = distributedConfigurationPath;

            ServicePointManager.Expect100Continue = true;
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
        }

        public async Task GetUpdatesAsync()
        {
            try
            {
                var updates = new List<ConfigurationUpdateInfo>();

                var sensorDefinitionFactory = new SensorConfigurationFactory();
                sensorDefinitionFactory.LoadConfigurations(_DistributedConfigurationPath, _LocalConfigurationPath);

                // This is the factory's own list, so the serial entries below are appended to it.
                // Only ID, revision and path are filled in, which is all GenerateUpdates reads.
                var localConfigurations = sensorDefinitionFactory.ExistingNonSerialSensorConfigurations;

                foreach (var config in sensorDefinitionFactory.ExistingSerialConfigurations)
                {
                    localConfigurations.Add(new AllSensorConfiguration
                    {
                        ConfigurationPath = config.ConfigurationPath,
                        DeviceId = config.DeviceId,
                        Revision = config.Revision,
                    });
                }

                // An unreachable server or an unreadable index yields an empty list. Nothing is
                // then downloaded, and the run still reports success if the local folder exists.
                var serverConfigInfo = await LoadServerConfigurationInfo(_UpdateServerUri);
                updates.AddRange(await GenerateUpdates(localConfigurations, serverConfigInfo, false));
                // Checked after downloading, so contents already fetched are discarded when the
                // folder is missing.
                if (!Directory.Exists(_LocalConfigurationPath))
                {
                    RaiseLogMessageHandler(
                        $"Error: Unable to update local sensor configuration defaults. Local configuration path does not exist: {_LocalConfigurationPath}");
                    return;
                }

                // Each target is deleted if present and rewritten with the downloaded text. The
                // target is the matched local file's path or a new name in the local folder.
                foreach (var update in updates)
                {
                    if (File.Exists(update.FileName))
                    {
                        File.Delete(update.FileName);
                    }
                    RaiseLogMessageHandler("Downloaded Configuration File : " + update.FileName);
                    File.WriteAllText(update.FileName, update.ConfigurationFileContextText);
                }

                RaiseLogMessageHandler("Getting sensor configurations completed successfully.");
            }
            catch (Exception e)
            {
                RaiseLogMessageHandler("Failed to synchronize sensor configurations files");
                RaiseLogMessageHandler("Error: " + e.Message);
            }
        }


        internal class ConfigurationInfo
        {
            public List<SerialSensorConfigurationInfo> SensorConfigurationInfo { get; set; }
        }

        /// <summary>
        /// Downloads and parses the server index. Any failure, such as an unreachable server or
        /// malformed JSON, returns an empty list.
        /// </summary>
        public async Task<List<SerialSensorConfigurationInfo>> LoadServerConfigurationInfo(string updateServerUri)
        {
            try
            {
                var webClient = new WebClient();
                var json = await webClient.DownloadStringTaskAsync(updateServerUri);
                var configInfo = JsonConvert.DeserializeObject<ConfigurationInfo>(json);
                return configInfo.SensorConfigurationInfo;
            }
            catch (Exception)
            {
                return new List<SerialSensorConfigurationInfo>();
            }
        }

        /// <summary>
        /// For each server entry, takes the first local configuration with the same device ID. It
        /// downloads the server file when there is no match or the local revision is lower.
        /// Example: local revision 3 and server "4" cause a download, while equal revisions are
        /// skipped. A failed download or an unparseable revision discards all updates collected so
        /// far and returns an empty list.
        /// </summary>
        public async Task<List<ConfigurationUpdateInfo>> GenerateUpdates(List<AllSensorConfiguration> localConfigs, List<SerialSensorConfigurationInfo> serverConfigInfos, bool isPreRelease)
        {
            try
            {
                var updates = new List<ConfigurationUpdateInfo>();

                // Drops the index file name and keeps the folder part of the address.
                var updateServerPath = _UpdateServerUri.Substring(0, _UpdateServerUri.LastIndexOf("/", StringComparison.Ordinal));

                foreach (var config in serverConfigInfos)
                {
                    var localConfig = localConfigs.FirstOrDefault(s => s.DeviceId == config.DeviceId);
                    if (localConfig == null || localConfig.Revision < config.RevisionNumber)
                    {
                        //Update needed;
                        //update local configuration
                        var configFileUpdate = new WebClient();
                        // New files are named "<Device>.config.json" in the local folder with a
                        // backslash separator. A matched local file keeps its own path, so it is
                        // overwritten in place.
                        var configFilePath = _LocalConfigurationPath + "\\" + config.Device + "." + SensorConfigurationFactory.DefinitionFileExtension;
                        if (localConfig != null)
                            configFilePath = localConfig.ConfigurationPath;

                        var serverPath = updateServerPath + "/" + config.Device + "." + SensorConfigurationFactory.DefinitionFileExtension;
                        updates.Add(new ConfigurationUpdateInfo
                        {
                            ConfigurationFileContextText = await configFileUpdate.DownloadStringTaskAsync(serverPath),
                            DeviceId = config.DeviceId,
                            FileName = configFilePath,
                        });
                    }
                }

                return updates;
            }
            catch (Exception e)
            {
                RaiseLogMessageHandler("Failed to update sensor configurations files");
                RaiseLogMessageHandler("Error: " + e.Message);
                return new List<ConfigurationUpdateInfo>();
            }
        }

    }
}
