using System;
using System.Collections.Generic;
using static Belmeto.SymProCommon.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

#pragma warning disable 1591            // This suppresses that an XML comment is missing

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// Contract for one connection to a logger and its iPack. Calls return the decoded reply
    /// payload, or nothing for pure commands, so most members are request and reply round trips.
    /// </summary>
    public interface IGppiTransport
    {
        #region Events

        /// <summary>
        /// The events are declared with delegate types nested in the GPPITransport class below, so
        /// subscribers must match those signatures.
        /// </summary>
        event GPPITransport.DelegateDisconnect    Disconnect;
        event GPPITransport.DelegateSentFlit      SentFlit;
        /// <summary>
        /// Raised with the raw bytes that could not be framed as a flit, so a listener can log
        /// them.
        /// </summary>
        event GPPITransport.DelegateGotBadBytes   GotBadBytes;
        event GPPITransport.DelegateGotFlit       GotFlit;
        /// <summary>
        /// RaiseErrorMessage lets callers outside the transport fire this same event.
        /// </summary>
        event GPPITransport.DelegateErrorMessage  ErrorMessage;

        /// <summary>
        /// Called to raise an error messages event.
        /// </summary>
        void RaiseErrorMessage(String message);

        event GPPITransport.DelegateProgress               Progress;
        /// <summary>
        /// The handler returns a bool, unlike Progress, so a download listener can send a value
        /// back to the transport on each percentage step.
        /// </summary>
        event GPPITransport.DelegateFileDownloadProgress   FileDownloadProgress;

        #endregion

        /// <summary>
        /// Sends a command flit.
        /// </summary>
        GPPIFlit SendCommand(UInt16 command, RouteFlag routeFlag);

        /// <summary>
        /// Sends a command flit including a payload.
        /// </summary>
        GPPIFlit SendCommand(UInt16 command, RouteFlag routeFlag, byte[] payload);

        /// <summary>
        /// Terminates the connection to the transport layer.
        /// </summary>
        void Terminate();

        /// <summary>
        /// Terminates the connection Cancels all serial commands
        /// </summary>
        void Cancel();

        /// <summary>
        /// Clears the cancel flag.
        /// </summary>
        void ClearCancel();

        #region Package file

        /// <summary>
        /// reads from ram buffer allocated in the PrepareUnsentPackage Command.  This buffer will not be
        /// available until the last command is completed.
        /// </summary>
        byte[] ReadPreparedFile(UInt32 fileNumber, UInt32 length);

        /// <summary>
        /// Read block of the package based on a target point
        /// </summary>
        /// <param name="target">Package target</param>
        byte[] ReadPackageFileBlock(MemoryTargetWide target);

        /// <summary>
        /// Prepares by file format, an unsent package file and puts into a location to allow
        /// subsequent commands of readblock to return its address and length.
        /// </summary>
        PackageReturn PrepareUnsentPackageFile(PackageFileFormat Format);

        /// <summary>
        /// Prepare package by package number and file format, and puts result in a location
        /// to allow returning of this value and subsequent commands of readblock to return its address and length.
        /// </summary>
        PackageReturn PreparePackageFile(UInt32 packageNumber, PackageFileFormat format);

        /// <summary>
        /// Prepare package by package address and file format.
        /// </summary>
        PackageReturn PreparePackageFileByAddress(UInt32 packageAddress, PackageFileFormat format);

        #endregion

        #region Package management

        /// <summary>
        /// Orders the command to return an object containing package numbers and addresses
        /// and package counts based on the date range on inputs.
        /// </summary>
        /// <param name="dateFrom">Start date for packages.</param>
        /// <param name="dateTo">Date of the last packages to retrieve.</param>
        PackageRangeResponse GetPackageRange(DateTime dateFrom, DateTime dateTo);

        /// <summary>
        /// Gets the next unsent package and data associated with it.
        /// </summary>
        /// <returns>The return object containg addrsses and lengths to then pass to readmemory </returns>
        PackageReturn RequestUnsentPackage();

        /// <summary>
        /// Gets a specific package by package number that was provided in a package range response
        /// </summary>
        /// <returns>The return object containg addrsses and lengths to then pass to readmemory </returns>
        PackageReturn RequestPackageByNumber(UInt32 packageNumber);

        /// <summary>
        /// Goes to logger to determine the available packages on the logger.
        /// </summary>
        PackageStatus GetPackageStatus();

        /// <summary>
        /// Sends a user note to the logger to be included in the next opened package.
        /// </summary>
        void SendUserMessage(UserMessageType type, String message);

        /// <summary>
        /// Closes the current package. This is automatically called by changing site descriptors.
        /// </summary>
        void ClosePackage();

        /// <summary>
        /// Erases measurement data on the logger; the shown signature takes no arguments and
        /// returns nothing.
        /// </summary>
        void DeleteMeasurementData();
        #endregion 

        #region Pack status

        /// <summary>
        /// Return combined status information for wireless data and alarm system.
        /// </summary>
        CardStatus GetCardStatus();

        #endregion

        #region Package file complete step

        /// <summary>
        /// Marks the package as 'complete' on the logger based on a package number.
        /// </summary>
        /// <param name="packageNumber">Package number.</param>
        /// <param name="packageStream">Package data stream, iPack or Symphonie Plus</param>
        void MarkPackage(UInt32 packageNumber, PackageDataStream packageStream);

        /// <summary>
        /// Marks all packages as 'complete' on the logger
        /// </summary>
        void MarkAllPackagesAllStreams();

        /// <summary>
        /// Marks all packages on the logger as complete.
        /// </summary>
        /// <param name="packageStream">Package data stream, iPack or Symphonie Plus</param>
        void MarkAllPackages(PackageDataStream packageStream);

        #endregion

        #region Firmware Transfer

        /// <summary>
        /// Open or load new fw file
        /// </summary>
        FirmwareFileLoadOrOpenStatus OpenOrLoadFwFile(FirmwareFile firmwareFile);

        /// <summary>
        /// Format File System on logger
        /// </summary>
        void FormatFwFileSystem(Boolean ScriptOnly, RouteFlag routeFlag);

        /// <summary>
        /// Stores the firmware image and reports the result as FwStoreResult.
        /// </summary>
        FwStoreResult StoreFirmwareImage( FirmwareFile firmwareFile);

        /// <summary>
        /// Return current state of firmware upload
        /// </summary>
        FwUploadState? FwGetUploadState();

        /// <summary>
        /// Set fw upload state
        /// </summary>
        void FwSetUploadState(FwUploadState uploadState);

        /// <summary>
        /// Start upload
        /// </summary>
        void FwStartTowerUpload(UInt32 pin);

        /// <summary>
        /// Stop upload
        /// </summary>
        void FwStopTowerUpload();

        /// <summary>
        /// Check for firmware update status
        /// </summary>
        FirmwareUpdateStatus GetFirmwareUpdateStatus(Boolean acknowledge);

        #endregion

        #region Misc

        /// <summary>
        /// Sends a command to reset the logger.
        /// </summary>
        void Reset(RouteFlag rtFlag);

        /// <summary>
        /// Gets the time on the logger.
        /// </summary>
        DateTime GetTime();

        /// <summary>
        /// Sets the time on the logger
        /// </summary>
        void SetTime(DateTime utcTime);

        /// <summary>
        /// Gets the call jobs that are due to happen.
        /// </summary>
        PendingJobs GetPendingJobs(RouteFlag rtFlag);

        /// <summary>
        /// Takes no route flag, unlike Reset and GetPendingJobs.
        /// </summary>
        void CancelAllCommands();

        /// <summary>
        /// Gets a device mfg info structure.
        /// </summary>
        DeviceMfgInfo GetLoggerDeviceMfgInfo();

        /// <summary>
        /// Gets a device mfg info structure.
        /// </summary>
        DeviceMfgInfo GetIPackDeviceMfgInfo();

        /// <summary>
        /// Returns the logger's recent events as a list.
        /// </summary>
        List<RecentEvent> GetRecentEvents();

        #endregion

        #region Performances Configuration

        /// <summary>
        /// Gets the channel rate info
        /// </summary>
        ChannelRates GetChannelRates();

        /// <summary>
        /// Sets the channel rates
        /// </summary>
        void SetChannelRates(ChannelRates channelRates);

        #endregion

        #region Measurements

        /// <summary>
        /// Gets the most recent performance measurements for all channels.
        /// </summary>
        MostRecentMeasurementBasic GetMeasurementsBasic(bool initiateNew);

        /// <summary>
        /// Gets the most recent performance measurements for all channels.
        /// </summary>
        MostRecentMeasurement GetMeasurements(bool initiateNew);

        #endregion

        #region Channel Configuration

        /// <summary>
        /// Gets the channel configuration info.
        /// </summary>
        ChannelConfig GetChannelConfig();

        /// <summary>
        /// Sets the channel configuration.
        /// </summary>
        void SetChannelConfig(ChannelConfig channelConfig);

        /// <summary>
        /// Gets the lower level channel configuration descriptors.
        /// The detailed information about each channel.  (The ChannelConfig is a brief).
        /// </summary>
        ChannelDescriptors GetChannelDescriptors();

        /// <summary>
        /// Sets the channel descriptors.
        /// </summary>
        void SetChannelDescriptors(ChannelDescriptors channelDescriptors);

        #endregion

        #region Site descriptor

        /// <summary>
        /// Gets the site descriptor.
        /// </summary>
        SiteDescriptors GetSiteDescriptors();

        /// <summary>
        /// Sets the site descriptors.
        /// </summary>
        void SetSiteDescriptors(SiteDescriptors siteDescriptors);

        #endregion

        /// <summary>
        /// Get Ethernet info.
        /// </summary>
        EthernetInfo IPackGetEthernetInfo();

        /// <summary>
        /// Set Ethernet info.
        /// </summary>
        void IPackSetEthernetInfo(EthernetInfo ethernetInfo);

        /// <summary>
        /// Gets the ppp information
        /// </summary>
        PPPInfo IPackGetPPPInfo();

        /// <summary>
        /// Gets the ppp information
        /// </summary>
        PPPInfo IPackGetPPPInfoNominal();

        /// <summary>
        /// Sets the ppp information
        /// </summary>
        void IPackSetPPPInfo(PPPInfo pppInfo);

        /// <summary>
        /// Gets the time from the logger and iPack.
        /// </summary>
        TimeInfo GetTimeInfo();

        /// <summary>
        /// Gets the iPack status
        /// </summary>
        IPackStatus GetiPackStatus();

        /// <summary>
        /// Gets the time from the logger and iPack.
        /// </summary>
        TimeInfo GetTimeInfoNominal();

        /// <summary>
        /// Sets the time on the logger and iPack.
        /// </summary>
        void SetTimeInfo(TimeInfo timeInfo);

        /// <summary>
        /// Gets the call schedule from the logger/iPack.
        /// </summary>
        CallSchedule GetCallSchedule();

        /// <summary>
        /// Sets the call schedule on the logger and iPack.
        /// </summary>
        void SetCallSchedule(CallSchedule callschedule);

        /// <summary>
        /// Get RCP Descriptors
        /// </summary>
        RcpDescriptors GetRcpDescriptors();

        /// <summary>
        /// Get RCP Descriptors nominal.
        /// </summary>
        RcpDescriptors GetRcpDescriptorsNominal();

        /// <summary>
        /// Set RCP Descriptors.
        /// </summary>
        void SetRcpDescriptors(RcpDescriptors rcpDescriptors);

        /// <summary>
        /// Get SMTP Descriptors
        /// </summary>
        SmtpDescriptors GetSmtpDescriptors();

        /// <summary>
        /// Set SMTP Descriptors
        /// </summary>
        void SetSmtpDescriptors(SmtpDescriptors smtpDescriptors);

        /// <summary>
        /// Gets the security status.
        /// </summary>
        SecurityStatus GetSecurityStatus();

        /// <summary>
        /// Set PIN
        /// </summary>
        void SetPIN(uint pin);

        /// <summary>
        /// Set the encryption key.
        /// </summary>
        void SetEncryptionKey(Byte[] key);

        /// <summary>
        /// Turn the iPack on.
        /// </summary>
        void TurnIPackOn(bool sendToLogger);

        /// <summary>
        /// Turn the iPack off.
        /// </summary>
        void TurnIPackOff(bool sendToLogger);

        /// <summary>
        /// Perform a test connection
        /// </summary>
        void SymComTestConnection(TestConnectionType type, RouteFlag routeFlag);

        /// <summary>
        /// Get modem information.
        /// </summary>
        IPackModemStatus GetIPackModemStatus();

        /// <summary>
        /// Returns the modem identifier as a string.
        /// </summary>
        String GPackGetModemId();

        /// <summary>
        /// Gets Modem Device Type
        /// </summary>
        ModemTypes GPackSymCheckId();

        /// <summary>
        /// Signal strength is reported as a single byte.
        /// </summary>
        byte GPackGetModemAntennaStrength();

        /// <summary>
        /// Gets the current GPS data from the iPack.
        /// </summary>
        RealTimeGpsData GetIPackGpsData();

        /// <summary>
        /// Gets the logger ADC constants.
        /// </summary>
        AnalogToDigitalConverterConstants GetAdcConstants();

        /// <summary>
        /// Gets the band in which the GSM iPack modem is set to.
        /// </summary>
		IPackModemBand GetIPackBand();

        /// <summary>
        /// Sets the band in which the GSM iPack modem is set to.
        /// </summary>
		void SetIPackBand(IPackModemBand band);

        /// <summary>
        /// Gets the active GSM iPack network operator.
        /// </summary>
        String GetIPackActiveOperator();

        /// <summary>
        /// Get the next lock for the package files.
        /// </summary>
        PackageFileLock GetPackageFileLock(string lockName);

        /// <summary>
        /// Renews an existing lock.
        /// </summary>
        void RenewPackageFileLock(UInt32 lockValue);

        /// <summary>
        /// Unlocks existing lock.
        /// </summary>
        bool ReleasePackageFileLock(UInt32 lockValue);

        /// <summary>
        /// Ethernet status of the iPack, which is separate from the settings that
        /// IPackGetEthernetInfo returns.
        /// </summary>
        IPackEthernetStatus GetIPackEthernetStatus();

        /// <summary>
        /// The Modbus descriptor is read and written as one whole object.
        /// </summary>
        ModbusDescriptor GetModbusDescriptor();
        void SetModbusDescriptor(ModbusDescriptor descriptor);

		/// <summary>
		/// Sets the network operator the iPack uses; GetIPackActiveOperator reads back the current
		/// one as a string.
		/// </summary>
		void SetIPackOperator(IPackOperator iPackOperator);
    
        /// <summary>
        /// Returns the extended equipment information.
        /// </summary>
        ExtendedEquipmentInfo GetExtendedEquipmentInfo();

        /// <summary>
        /// Sends the PIN and returns a 32-bit result.
        /// </summary>
        UInt32 Unlock(UInt32 pin);
    }

    /// <summary>
    /// Holds only the delegate types that the IGppiTransport events use.
    /// </summary>
    public class GPPITransport
    {
        public delegate void DelegateDisconnect  ();
        public delegate void DelegateSentFlit    (GPPIFlit flit);
        public delegate void DelegateGotBadBytes (Byte[] bytes);
        public delegate void DelegateGotFlit     (string source, GPPIFlit flit);
        public delegate void DelegateErrorMessage(string message);
        public delegate void DelegateProgress    (int percentage);
        /// <summary>
        /// A bool return means that with several subscribers only the last handler's value reaches
        /// the caller.
        /// </summary>
        public delegate bool DelegateFileDownloadProgress(uint percentage);
    }
}
