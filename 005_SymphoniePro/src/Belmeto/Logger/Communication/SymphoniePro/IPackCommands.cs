using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.Connecting;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// The transport calls GPPISV makes; GPPITransport (and WideGppiTransport) implement them.
    /// </summary>
    internal interface IPackCommands
    {
        event EventHandler<string> GeneralErrorEvent;
        event EventHandler<FileDownloadProgressEventArgs> FileDownloadProgressChanged;
        event EventHandler<byte> FirmwareUpdateProgressUpdated;

        ISiteConnector SiteConnector { get; set; }

        GPPIFlit BuildFlit(ushort command, RouteFlag route);
        GPPIFlit BuildFlitWithPayload(ushort command, RouteFlag route, byte[] payload);
        void Cancel();
        void ClearCancel();
        void CancelAllCommands();
        void Reset(RouteFlag reportFlag);

        PackageReturn PreparePackageFile(uint pkg_index, PackageFileFormat packageFormat);
        Task<Tuple<byte[], string, DownloadPackageResult>> DownloadPackageAsync(uint pkg_index);
        byte[] ReadPreparedFile(uint pkg_index, uint length);
        byte[] ReadPackageData(uint pkg_index, byte size);
        PackageRangeSummary GetPackageRangeSummary(DateTime start_date, DateTime end_date);
        PackageDataSummary GetDataSummaryInfo();
        void ClosePackage();
        void MarkPackage(uint pkg_index, PackageDataStream stream);
        void MarkAllPackagesAllStreams();
        void MarkAllPackages(PackageDataStream stream);
        void ClearAllPackageMarks();
        PackageFileLock GetPackageFileLock(string nameToSave);
        void RenewPackageFileLock(uint lockValue);
        bool ReleasePackageFileLock(uint lockValue);
        DateTime? RequestTimestamp(uint token);

        void SendUserMessage(UserMessageType user_msg_type, string user_msg);
        CardStatus GetCardStatus();
        DateTime GetDateTime();
        void SetTime(DateTime newDateTime);
        List<RecentEvent> GetEvents();
        MostRecentMeasurement MostRecentMeasurement();
        AnalogToDigitalConverterConstants GetAnalogToDigitalConverterConstants();
        DeviceMfgInfo GetMfgInfo();
        DeviceMfgInfo GetMfgInfoAsProductCode();
        ExtendedEquipmentInfo GetEquipmentInfo();
        WiringPanelTypeExtended GetWiringPanelType();
        void SetWiringPanelType(WiringPanelTypeExtended type);

        uint AuthenticateSession(uint keySeed);
        SecurityStatus GetSecurityStatus();
        void SetPin(uint plcPassword);
        void SetEncryptionKey(byte[] fdlConfig);

        FwStoreResult CreateFirmwareFile(FirmwareFile fileToSend);
        FirmwareFileLoadOrOpenStatus StartStoreFirmwareFile(FirmwareFile fileToSend);
        void FormatFwFileSystem(bool upgradeFs, RouteFlag route);
        FwUploadState? GetFwUploadState();
        void SetFwUploadState(FwUploadState e);
        void FwStartTowerUpload(uint pin);
        void FwStopTowerUpload();
        FirmwareUpdateStatus GetFirmwareUpdateStatus(bool acknowledge);

        ChannelRates GetAllChannelRates();
        void SetChannelRates(ChannelRates ratesToSet, bool setCustomDataLoggingDefaults = true);
        ChannelConfig GetChannelConfig();
        void SetChannelConfig(ChannelConfig config);
        ChannelDescriptors GetChannelDescriptors();
        void SetChannelDescriptors(ChannelDescriptors message);
        ChannelRate[] GetSerialChannelRates();
        void SetSerialChannelRates(ChannelRate[] rates, bool setCustomDataLoggingDefaults = true);
        SerialDescriptor[] GetSerialChannelDescriptors(uint? loggerFwVersion);
        void SetSerialChannelDescriptors(SerialDescriptor[] allDescriptors, uint? loggerFwVersion);
        ChannelRate[] GetCalculatedChannelRates();
        void SetCalculatedChannelRates(ChannelRate[] rates, bool setCustomDataLoggingDefaults = true);
        CalculatedDescriptor[] GetCalculatedChannelDescriptors();
        void SetCalculatedChannelDescriptors(CalculatedDescriptor[] descriptors);
        SiteDescriptor GetSiteDescriptor();
        void SetSiteDescriptor(SiteDescriptor message);
        TimeServiceConfiguration GetTimeServiceConfiguration();
        void SetTimeServiceConfiguration(TimeServiceConfiguration message);
        CallSchedule GetCallSchedule();
        void SetCallSchedule(CallSchedule message);
        RcpDescriptor GetRcpDescriptor();
        void SetRcpDescriptor(RcpDescriptor message);
        SmtpDescriptor GetSmtpDescriptor();
        void SetSmtpDescriptor(SmtpDescriptor message);

        string GPackGetModemId();
        ModemTypes GPackSymCheckId();
        byte GPackGetModemAntennaStrength();
        EthernetInfo GetEthernetInfo();
        void SetEthernetInfo(EthernetInfo message);
        PppInfo GetPppInfo();
        void SetPppInfo(PppInfo message);
        IPackStatus GetIPackStatus();
        IPackModemStatus GetIPackModemStatus();
        RealTimeGpsData GetRealTimeGpsData();
        IPackModemBand GetIPackBand();
        void SetIPackBand(IPackModemBand modemBand);
        string GetIPackModel();
        IPackEthernetStatus GetIPackEthernetStatus();
        ModbusDescriptor GetModbusDescriptor();
        void SetModbusDescriptor(ModbusDescriptor modbusDescriptor);
        bool KeepIPackAlive();
        IPackOperator GetIPackOperator();
        void SetIPackOperator(IPackOperator message);
        void TurnIPackOn(bool sendToLogger);
        void TurnIPackOff(bool sendToLogger);
        void SymComTestConnection(TestConnectionType on, RouteFlag route);
        string ConvertIPackToTdd();
        bool IsIPackAValidConvertToTDDCandidate(out string returningError);
    }
}
