/*
 * Declares the contract for working with one data logger. Query methods read settings, status,
 * events and package data, and the matching Set methods write them. The call schedule, SMTP, RCP
 * and time service setters take the whole LoggerDescriptor, while their queries each return a
 * single descriptor type. Firmware capability checks and a few other members are synchronous, and
 * most device work returns a Task. Events report file download progress, file lock changes,
 * automation messages, cached connection changes and iPack power changes.
 */
using Belmeto.LoggerApp.SymPro.Managers;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ConnectionStatus = Belmeto.SymProCommon.Enums.ConnectionStatus;
using EventItemDetail = Belmeto.LoggerApp.SymPro.Models.EventItemDetail;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using MostRecentMeasurement = Belmeto.Logger.Communication.MostRecentMeasurement;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface ILoggerManager : IDisposable
    {
        event EventHandler UpdateLoggerInfo;
        /// <summary>
        /// Nullable, so callers must handle the case with no value.
        /// </summary>
        uint? LastSuccessfulPIN { get; }
        LoggerDescriptor Descriptor { get; }
        void OnUpdateLoggerInfo();

        ConnectionStatus ConnectionStatus { get; set; }
        ConnectionProtocol ConnectionProtocol { get; }
        bool IsConnected { get; }
        bool IsCached { get; }
        bool IsConnectedOrCached { get; }
        bool IsResetting { get; set; }
        LoggerLiveData LiveData { get; set; }
        /// <summary>
        /// These capability checks return bool directly, without a Task, unlike the Query methods.
        /// </summary>
        bool FirmwareSupportsExtendedAnalog();
        bool FirmwareSupportsModbusRtu();
        bool FirmwareSupportsWiringPanelType();
        bool FirmwareSupportsCalculatedChannels();
        bool FirmwareSupportsSerialInputsForDniChannels();
        bool FirmwareSupportsCalculationTypeInsolation();
        bool FirmwareSupportsCalculationTypeDailySum();
        bool FirmwareSupportsMathTypeTotal();
        bool FirmwareSupportsLongControlStartAddress();



        /// <summary>
        /// These three events use delegate types nested in the LoggerManager class, so the
        /// interface depends on that class.
        /// </summary>
        event LoggerManager.DelegateFileDownloadProgress FileDownloadProgress;
        event LoggerManager.DelegateLoggerFileLockEvent LoggerFileLockChangeEvent;
        event LoggerManager.DelegateAutomationActionMessage1 AutomationActionLog1;
        event DelegateCachedConnectionChanged CachedConnectionChanged;
        event EventHandler TurningIPackOn;
        event EventHandler TurningIPackOff;

        Task UpdateInfoAsync(ConnectedEquipmentInfo info);

        Task<SecurityStatus> QuerySecurityStatusAsync();

        Task<ExtendedEquipmentInfo> QueryExtEquipmentInfoAsync();
        Task<SiteDescriptors> QuerySiteDescriptorsAsync();
        Task<LoggerCardStatusInfo> QueryLoggerCardStatusAsync();
        Task<List<EventItemDetail>> QueryLoggerRecentEventsAsync(ISymPROSite site);
        Task MarkAllFilesSentAsync();
        Task<LoggerPackageStatusInfo> QueryLoggerPackageStatusAsync(string rawFileSearch, ISymPROSite site);
        MostRecentMeasurement GetMeasurementsBasic();
        int ClosePackage();
        /// <summary>
        /// Returns three values packed as a Tuple of bool, string and byte array; here the
        /// encryption key arrives as uint[], while SetEncryptionKeyAsync takes a byte array.
        /// </summary>
        Task<Tuple<bool, string, byte[]>> DownloadPackageFileAsync(IMessageLogger messageLogger, uint siteNumber, int packageNumber, DownloadPackageFileMode downloadMode, string rawFileSearch, uint[] encryptionKey, IRawFileReader rawFileReader);
        /// <summary>
        /// Packages dated before startDate are skipped; null skips nothing by date.
        /// </summary>
        Task<DownloadUnsentResult> DownloadUnsentPackagesAsync(IMessageLogger eventLog, ISymPROSite site, string rawFileSearch, DownloadPackageFileMode downloadMode, DateTime? startDate);
        Task QueryChannelConfigurationDataAsync();
        Task QueryLoggerDataAsync(string rawFileSearch);
        Task<CallSchedule> QueryCallScheduleAsync();
        Task<SmtpDescriptor> QuerySmtpDescriptorsAsync();
        Task<RcpDescriptor> QueryRcpDescriptorAsync();
        Task<PackageRangeSummary> QueryPackageRangeAsync(DateTime from, DateTime to);
        Task<TimeServiceConfiguration> QueryTimeServiceConfigAsync();
        /// <summary>
        /// Besides the site, this query needs a metric flag and a SensorConfigurationFactory; its
        /// ChannelRatesCollection result is the type SetChannelRatesCollectionAsync takes.
        /// </summary>
        Task<ChannelRatesCollection> QueryChannelRatesCollectionAsync(ISymPROSite site, bool isMetric, SensorConfigurationFactory sensorConfigurationFactory);
        Task QueryLoggerWiringPanelTypeAsync();
        /// <summary>
        /// QueryLoggerWiringPanelTypeAsync returns only a Task, while this one returns the
        /// WiringPanelTypeExtended that SetWiringPanelTypeAsync takes.
        /// </summary>
        Task<WiringPanelTypeExtended> QueryWiringPanelAsync(ISymPROSite site);
        /// <summary>
        /// Synchronous, and returns ConnectedEquipmentInfo, the type UpdateInfoAsync accepts.
        /// </summary>
        ConnectedEquipmentInfo QueryEquipInfo();
        Task QueryHWInfoAsync();
        Task<DateTime> QueryTimeAsync();
        Task<FirmwareUpdateStatus> QueryFirmwareUpdateStatusAsync();
        Task<IPackStatus> QueryIPackStatusAsync();
        Task QueryADCConstantsAsync();

        /// <summary>
        /// Fully qualified so that Enums means the Communication constants class and not the
        /// SymProCommon Enums, since both namespaces are imported above.
        /// </summary>
        Task SetUserMessageAsync(Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.UserMessageType type, string message);
        Task SetPINAsync(uint pin);
        Task DisablePINAsync();
        Task SetEncryptionKeyAsync(byte[] key);
        Task DisableEncryptionAsync();
        Task SetSiteDescriptorsAsync(SiteDescriptors descriptors);
        Task SetCallScheduleAsync(LoggerDescriptor descriptors);
        Task SetSmtpDescriptorsAsync(LoggerDescriptor descriptors);
        Task SetRcpDescriptorsAsync(LoggerDescriptor descriptors);
        Task SetTimeServiceConfigAsync(LoggerDescriptor descriptors);
        Task SetChannelRatesCollectionAsync(ChannelRatesCollection rates);
        Task SetWiringPanelTypeAsync(WiringPanelTypeExtended panelType);
        Task SetTimeAsync(DateTime time);

        Task UpdateLoggerDeviceInfoAsync();
        Task UpdateLoggerSecurityInfoAsync();
        /// <summary>
        /// Unlock is synchronous and returns ConnectedEquipmentInfo, whereas setting or disabling
        /// the PIN goes through Tasks.
        /// </summary>
        ConnectedEquipmentInfo Unlock(uint pin);

        Task FwStartUploadAsync();
        Task CancelAllCommandsAsync();
        Task ResetAsync();
        Task DisconnectAsync();
        Task TestConnectionAsync(Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.TestConnectionType type);
        Task TurnOnIPackAsync(bool forceSendCmd = false);
        Task TurnOffIPackAsync();

        Task<ConnectionStatistics> GetConnectionStatisticsAsync();
        /// <summary>
        /// Cancel is synchronous and separate from CancelAllCommandsAsync, which returns a Task.
        /// </summary>
        void Cancel();
        void Dispose();
        void SetGppiCom(IGppiSV gppi);
        void DeleteMeasurementData();
    }
}
