using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;


namespace Belmeto.Logger.Communication.SymphoniePro
{
	/// <summary>
	/// Command surface for one connected logger and its iPack. Getters read a configuration or
	/// status block from the device, and setters write one back.
	/// </summary>
	public interface IGppiSV
	{
		/// <summary>
		/// Whether you're talking to device over serial, USB or Magic.
		/// </summary>
		ConnectionProtocol ConnectionType { get; }

		/// <summary>
		/// send an Set command to enable modbus
		/// </summary>
		void EnableModbus();

		/// <summary>
		/// send an Set command to disable modbus
		/// </summary>
		void DisableModbus();

		void RebootiPack();

		/// <summary>
		/// Keeps the iPack session alive.
		/// </summary>
		bool KeepIPackAlive();

		void SetIPackMode(IPackMode iPackMode);

		event EventHandler<CommandRetryEventArgs> CommandRetrySucceeded;

		event EventHandler<CommandRetryEventArgs> CommandRetryFailed;

		void SymComClearEquipmentInfoCache();

		/// <summary>
		/// Ends the current device link. The Disconnect event is the notification side of this.
		/// </summary>
		void SymComDisconnect();

		ConnectionStatistics GetConnectionStatistics();
		ConnectedEquipmentInfo GetEquipInfo();

		List<IPackOperator> GetIPackOperators();

		/// <summary>
		/// This event is useful to update on the progress of an iPack firmware upgrade
		/// If you simply want to know the current status of a firmware upgrade attempt, you may wonder
		/// why this event is never fired for the duration of the upgrade process.  It may be fired 
		/// after attempting to check the upgrade status. 
		/// </summary>
		event GPPISV.DelegateFirmwareStatusUpdate FirmwareUpdateStateChanged;

		/// <summary>
		/// This occurs while an iPack firmware upgrade is in progress.
		/// </summary>
		event EventHandler<PercentCompletedEventArgs> FirmwareUpdateProgress;

		/// <summary>
		/// Checks the status of an iPack firmware upgrade if the device is still connected.
		/// This will fire a <see cref="FirmwareUpdateStateChanged"/> event.
		/// </summary>
		/// <returns>Whether it is safe to disconnect from the logger.</returns>
		Task<bool> CheckIPackUpgradeStatusAsync();

		event DelegateGotFlit GotFlit;

		event DelegateErrorMessage ErrorMessage;

		void RaiseErrorMessage(string message);

		event DelegateGotBadBytes GotBadBytes;

		event DelegateFileDownloadProgress FileDownloadProgress;

		event DelegateSentFlit SentFlit;

		event DelegateDisconnect Disconnect;

		event DelegateProgress Progress;

		void Cancel();
		/// <summary>
		/// Unlike Cancel, this applies to every pending command rather than only the current one.
		/// </summary>
		void CancelAllCommands();

		void ClosePackage();

		void DeleteMeasurementData();

		void FormatFwFileSystem(bool scriptOnly, Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.RouteFlag routeFlag);

		void FwStartTowerUpload(uint pin);

		/// <summary>
		/// Gets analog to digital converter constants
		/// </summary>
		/// <returns>Analog to digital converter constants</returns>
		AnalogToDigitalConverterConstants GetAdcConstants();

		CallSchedule GetCallSchedule();

		CardStatus GetCardStatus();

		ChannelConfig GetChannelConfig();

		ChannelDescriptors GetChannelDescriptors();

		SerialDescriptor[] GetSerialChannelDescriptors();

		CalculatedDescriptor[] GetCalculatedChannelDescriptors();

		ChannelRate[] GetSerialChannelRates();

		ChannelRates GetChannelRates();

		ChannelRate[] GetCalculatedChannelRates();

		ExtendedEquipmentInfo GetExtendedEquipmentInfo();

		/// <summary>
		/// acknowledge chooses whether reading the status also acknowledges it on the device.
		/// </summary>
		FirmwareUpdateStatus GetFirmwareUpdateStatus(bool acknowledge);

		IPackModemBand GetIPackBand();

		string GetIPackActiveOperator();

		DeviceMfgInfo GetIPackDeviceMfgInfo();

		IPackEthernetStatus GetIPackEthernetStatus();

		RealTimeGpsData GetIPackGpsData();

		IPackModemStatus GetIPackModemStatus();

		IPackOperator GetIPackOperator();

		IPackStatus GetiPackStatus();

		DeviceMfgInfo GetLoggerDeviceMfgInfo();

		MostRecentMeasurement GetMeasurements();

		ModbusDescriptor GetModbusDescriptor();

		PackageDataSummary GetPackageDataSummary();

		/// <summary>
		/// A named lock must be held before a package download. Its lockValue is later passed to
		/// renew or release it.
		/// </summary>
		PackageFileLock GetPackageFileLock(string lockName);

		/// <summary>
		/// Gets the package range summary.
		/// </summary>
		/// <param name="dateFrom">Date from.</param>
		/// <param name="dateTo">Date to.</param>
		PackageRangeSummary GetPackageRangeSummary(DateTime dateFrom, DateTime dateTo);

		PppInfo GetPppInfo();

		RcpDescriptor GetRcpDescriptor();

		/// <summary>
		/// The last 100 events from the logger. "No Link", "Open", "Close", etc.
		/// </summary>
		List<RecentEvent> GetRecentEvents();

		SecurityStatus GetSecurityStatus();

		SiteDescriptor GetSiteDescriptor();

		SmtpDescriptor GetSmtpDescriptor();

		WiringPanelTypeExtended GetWiringPanelType();

		DateTime GetTime();

		TimeServiceConfiguration GetTimeServiceConfiguration();

		byte GPackGetModemAntennaStrength();

		string GPackGetModemId();

		Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.ModemTypes GPackSymCheckId();

		EthernetInfo IPackGetEthernetInfo();

		void IPackSetEthernetInfo(EthernetInfo ethernetInfo);

		void MarkAllPackagesAllStreams();

		/// <summary>
		/// Marks a single package on a single stream, whereas MarkAllPackagesAllStreams covers
		/// every combination.
		/// </summary>
		void MarkPackage(uint packageNumber, PackageDataStream packageStream);

		/// <summary>
		/// Opens or loads a firmware file into the logger so that it can be uploaded to the towers.
		/// </summary>
		/// <param name="firmwareFile">Firmware file object.</param>
		/// <returns>Was the firmware file loaded or opened successfully?</returns>
		FirmwareFileLoadOrOpenStatus OpenOrLoadFwFile(FirmwareFile firmwareFile);

		/// <summary>
		/// The package must be prepared before ReadPreparedFile can read it by file number.
		/// </summary>
		PackageReturn PreparePackageFile(uint packageNumber, PackageFileFormat format);

		/// <summary>
		/// Fork this API call async
		/// </summary>
		/// <param name="packageNumber"></param>
		/// <returns>
		/// Item1: Prepared package as a byte array. Call InvalidOperationException if the byte array is null.
		/// Item2: Error message, if anything was raised.
		/// Item3: A DownloadPackageResult enum value
		/// </returns>
		Task<Tuple<byte[], string, DownloadPackageResult>> DownloadPackageAsync(uint packageNumber);

		/// <summary>
		/// length is the number of bytes requested from the prepared file.
		/// </summary>
		byte[] ReadPreparedFile(uint fileNumber, uint length);

		/// <summary>
		/// Returns whether the device accepted the release.
		/// </summary>
		bool ReleasePackageFileLock(uint lockValue);

		/// <summary>
		/// Renew a held lock during long downloads so that it stays owned.
		/// </summary>
		void RenewPackageFileLock(uint lockValue);

		void Reset(RouteFlag routeFlag);

		void SendUserMessage(Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.UserMessageType type, string message);

		void SetCallSchedule(CallSchedule callschedule);

		void SetChannelDescriptors(ChannelDescriptors channelDescriptors);

		void SetSerialChannelDescriptors(SerialDescriptor[] serialChannelDescriptors);

		/// <summary>
		/// With validate true the rates are checked before sending; passing false skips that check.
		/// </summary>
		void SetCalculatedChannelRates(ChannelRate[] rates, bool validate = true);

		void SetCalculatedChannelDescriptors(CalculatedDescriptor[] calculatedChannelDescriptors);

		void SetChannelRates(ChannelRates channelRates, bool validate = true);

		void SetSerialChannelRates(ChannelRate[] rates, bool validate = true);

		void SetChannelConfig(ChannelConfig channelConfig);

		void SetEncryptionKey(byte[] key);

		void SetIPackBand(IPackModemBand band);

		void SetIPackOperator(IPackOperator iPackOperator);

		void SetModbusDescriptor(ModbusDescriptor descriptor);

		void SetPIN(uint pin);

		void SetPppInfo(PppInfo pppInfo);

		void SetRcpDescriptor(RcpDescriptor rcpDescriptor);

		/// <summary>
		/// Set the site descriptor on the iSX.
		/// </summary>
		/// <param name="siteDescriptor">Site configuration data</param>
		void SetSiteDescriptor(SiteDescriptor siteDescriptor);

		void SetSmtpDescriptor(SmtpDescriptor descriptor);

		/// <summary>
		/// Expects a UTC time, as the parameter name states.
		/// </summary>
		void SetTime(DateTime utcTime);

		void SetTimeServiceConfiguration(TimeServiceConfiguration config);

		void SetWiringPanelType(WiringPanelTypeExtended wiringPanelType);

		FwStoreResult StoreFirmwareImage(FirmwareFile firmwareFile);

		void SymComTestConnection(TestConnectionType type, RouteFlag routeFlag);

		void Terminate();

		void TurnIPackOff(bool sendToLogger);

		void TurnIPackOn(bool sendToLogger);

		/// <summary>
		/// Returns a value from the device in exchange for the PIN.
		/// </summary>
		uint Unlock(uint pin);

		/// <summary>
		/// Check this before calling Convert2GtoTDD; message explains a rejection.
		/// </summary>
		bool IsIPackAValidConvertToTDDCandidate(out string message);

		string Convert2GtoTDD();
    }
}
