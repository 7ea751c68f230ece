/*
 * Wraps a connected SymCom link so callers can query and configure a Symphonie logger and its
 * iPack through GPPI flits. The constructor checks that the link carries a serial number, picks a
 * wide or standard transport by firmware version, forwards the transport's error and progress
 * events, and starts a one-second timer. Most public methods forward straight to that transport,
 * which is handed the SendGPPICommand overloads as its send callbacks; these build a flit, pass
 * its bytes to SymCom or a site connector, parse the reply into _lastGppiFlit and retry failed
 * sends. Modbus toggling, iPack mode, operator scanning and upgrade polling send or poll here
 * directly, and Terminate stops the timer and closes the link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Structures;
using IPackMode = Belmeto.SymProCommon.Structures.IPackMode;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    ///     This is a class that has been used to create functions that simplify querying Symphonie 4/5
    ///     for specific data using GPPI flits.
    /// </summary>
    /// <remarks>
    ///     <para>
    ///         This is a wrapper class for SymCom that can be used to get much more specific information from a Symphonie unit.
    ///     </para>
    /// </remarks>
    public class GPPISV : IGppiSV
    {
        /// <summary>
        /// Set once from the connection statistics read during construction; nothing else here
        /// updates it.
        /// </summary>
        private ConnectionProtocol _connectionType;
        /// <summary>
        /// Counts timer ticks since the last parsed reply or the last flush; OnReceiveCommand
        /// resets it to zero, and HandleMissingByteTimerElapsed resets it after 60 ticks.
        /// </summary>
        private int _ipackBurstTimerLoopCount;
        /// <summary>
        /// Reply slot shared by the send path: SendGPPICommand and its helper clear it before each
        /// send, OnReceiveCommand fills it when a reply parses, and the helper then checks it for
        /// null and for the expected command.
        /// </summary>
        private GPPIFlit _lastGppiFlit;
        private readonly ISymCom _symCom;
        /// <summary>
        /// Number of valid bytes at the start of _missingBytes; the timer flush reports that many
        /// and sets it back to zero, and so does each parsed reply.
        /// </summary>
        private ushort _symcomMissingByteCount;

        public delegate void DelegateFirmwareStatusUpdate(FirmwareUpdateState status, string message);

        /// <summary>
        /// Exposed only through MaxWideFlitPayload, which the constructor passes to whichever
        /// transport it builds.
        /// </summary>
        private readonly ushort _maxFlitSize = 1494;

        /// <summary>
        /// Backing store handed to GotBadBytes subscribers, starting at index zero, for
        /// _symcomMissingByteCount bytes.
        /// </summary>
        private readonly byte[] _missingBytes = new byte[1500];
        /// <summary>
        /// Ticks every 1000 ms, so 60 ticks in HandleMissingByteTimerElapsed is about a minute; it
        /// is started during construction and closed and nulled by Terminate.
        /// </summary>
        private System.Timers.Timer _missingByteTimer = new System.Timers.Timer(1000);
        /// <summary>
        /// Cache filled by GetEquipInfo and read back through GetConnectedEquipment.
        /// </summary>
        private ConnectedEquipmentInfo _connectedEquipmentInfo;
        private DelegateFirmwareStatusUpdate _firmwareStatusUpdate;
        private EventHandler<PercentCompletedEventArgs> _firmwareUpdateProgress;
        /// <summary>
        /// Built once in the constructor and never replaced; almost every public member delegates
        /// to it.
        /// </summary>
        private readonly IPackCommands _gppiTransport;
        private DelegateGotFlit _gotFlit;
        private DelegateErrorMessage _errorMessage;
        private DelegateGotBadBytes _gotBadBytes;
        private DelegateFileDownloadProgress _fileDownloadProgress;
        private DelegateSentFlit _sentFlit;
        private DelegateDisconnect _disconnect;
        private DelegateProgress _progress;
        /// <summary>
        /// Holds the SymCom handle as text, not the serial number, and prefixes every send-failure
        /// error message.
        /// </summary>
        private string _serialNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="GPPISV"/> class
        /// </summary>
        /// <param name="symCom">A Connected or Opened SymCom instance that is not GPPI enabled</param>
        /// <exception cref="SymComException">When symcom isn't valid or SerialNumber isn't valid</exception>
        public GPPISV(ISymCom symCom)
        {
            // A null link is rejected before anything else touches it.
            var symcom = symCom ?? throw new SymComException("Symcom must not be null", null, 0);
            _symCom = symcom;

            // A serial number of zero is treated the same as missing equipment info, so a link
            // whose info has not been read yet cannot be wrapped.
            if (symCom.EquipInfo == null || symCom.EquipInfo.LoggerInfo == null || symCom.EquipInfo.LoggerInfo.SerialNumber == 0)
            {
                throw new SymComException("Serial Number is missing", null, 0);
            }

            // Firmware version 20600 and above gets WideGppiTransport; anything lower, or a null
            // version from the null-conditional chain (a lifted comparison with null is false),
            // gets GPPITransport. Both receive the same payload ceiling and two send callbacks,
            // one routed over SymCom and one over a given site connector.
            _gppiTransport = symCom?.EquipInfo?.LoggerInfo?.FirmwareVersion >= 20600
                ? (IPackCommands)
                new WideGppiTransport(MaxWideFlitPayload, (f, r, b) => SendGPPICommand(f, r, b), (f, r, b, sc) => SendGPPICommand(f, r, b, sc))
                : new GPPITransport(MaxWideFlitPayload, (f, r, b) => SendGPPICommand(f, r, b), (f, r, b, sc) => SendGPPICommand(f, r, b, sc));

            // The transport's three events (error text, download progress and percent progress)
            // are forwarded to this class's own events.
            _gppiTransport.GeneralErrorEvent += OnErrorMessage;
            _gppiTransport.FileDownloadProgressChanged += OnFileDownloadProgress;
            _gppiTransport.FirmwareUpdateProgressUpdated += OnProgress;
            // Records the handle text, reads the connection type and starts the timer; from here
            // on the instance owns a running timer until Terminate.
            OnChangeConnectionType();
        }

        /// <summary>
        /// Reflects the protocol reported at construction; if SymCom returned no statistics, this
        /// is whatever a default ConnectionStatistics holds.
        /// </summary>
        public ConnectionProtocol ConnectionType
        {
            get { return _connectionType; }
        }

        /// <summary>
        ///     Maximum allowable size, in bytes, of a flit payload that is handed to the transport.
        /// </summary>
        protected ushort MaxWideFlitPayload
        {
            get { return _maxFlitSize; }
        }

        private void OnChangeConnectionType()
        {
            _serialNumber = _symCom.Handle.ToString();
            var connectionStats = GetConnectionStatistics();
            OnChangeConnectionType(connectionStats.ConnectionType);
            // The handler is attached before Start so no tick is missed; Terminate detaches the
            // same handler.
            _missingByteTimer.Elapsed += HandleMissingByteTimerElapsed;
            _missingByteTimer.Start();
            return;
        }

        /// <summary>
        /// Public method that sends onto the transport layer.
        /// </summary>
        /// <param name="command">The command to be sent</param>
        /// <param name="routeFlag">The route to send the command to</param>
        /// <returns>GPPIFlit with the response from the command.</returns>
        public GPPIFlit SendCommand(ushort command, RouteFlag routeFlag)
        {
            return _gppiTransport.BuildFlit(command, routeFlag);
        }

        /// <summary>
        /// Sends the GPPI Command.
        /// </summary>
        /// <param name="command">The command to be sent.</param>
        /// <param name="routeFlag">The route to send the command to.</param>
        /// <param name="payload">The payload.</param>
        /// <returns>GPPIFlit with the response from the command.</returns>
        public GPPIFlit SendCommand(ushort command, RouteFlag routeFlag, byte[] payload)
        {
            return _gppiTransport.BuildFlitWithPayload(command, routeFlag, payload);
        }

        /// <inheritdoc />
        public void Terminate()
        {
            // Detach and close the timer first; setting the field to null makes a repeated
            // Terminate skip this block.
            if (_missingByteTimer != null)
            {
                _missingByteTimer.Elapsed -= HandleMissingByteTimerElapsed;
                _missingByteTimer.Close();
                _missingByteTimer = null;
            }

            // _symCom is readonly and the constructor throws on null, so this guard passes and a
            // repeated Terminate closes the link and raises Disconnect again.
            if (_symCom == null) return;

            _symCom.Close();
            // Disconnect subscribers are notified only after the link is closed.
            RaiseDisconnect();
        }

        /// <inheritdoc />
        public void Cancel()
        {
            _gppiTransport.Cancel();
        }

        /// <inheritdoc />
        public void ClearCancel()
        {
            _gppiTransport.ClearCancel();
        }

        /// <inheritdoc />
        public PackageReturn PreparePackageFile(uint packageNumber, PackageFileFormat format)
        {
            return _gppiTransport.PreparePackageFile(packageNumber, format);
        }

        /// <inheritdoc />
        public async Task<Tuple<byte[], string, DownloadPackageResult>> DownloadPackageAsync(uint packageNumber)
        {
            // Awaits the transport's download and returns its tuple of bytes, text and result
            // unchanged.
            return await _gppiTransport.DownloadPackageAsync(packageNumber);
        }

        /// <inheritdoc />
        public byte[] ReadPreparedFile(uint fileNumber, uint length)
        {
            return _gppiTransport.ReadPreparedFile(fileNumber, length);
        }

        /// <inheritdoc />
        public PackageRangeSummary GetPackageRangeSummary(DateTime dateFrom, DateTime dateTo)
        {
            return _gppiTransport.GetPackageRangeSummary(dateFrom, dateTo);
        }

        /// <inheritdoc />
        public PackageDataSummary GetPackageDataSummary()
        {
            return _gppiTransport.GetDataSummaryInfo();
        }

        /// <inheritdoc />
        public void SendUserMessage(UserMessageType type, string message)
        {
            _gppiTransport.SendUserMessage(type, message);
        }

        /// <inheritdoc />
        public void ClosePackage()
        {
            _gppiTransport.ClosePackage();
        }

        /// <inheritdoc />
        public void MarkPackage(uint packageNumber, PackageDataStream packageStream)
        {
            _gppiTransport.MarkPackage(packageNumber, packageStream);
        }

        /// <inheritdoc />
        public void MarkAllPackagesAllStreams()
        {
            _gppiTransport.MarkAllPackagesAllStreams();
        }

        /// <inheritdoc />
        public void MarkAllPackages(PackageDataStream packageStream)
        {
            _gppiTransport.MarkAllPackages(packageStream);
        }

        /// <inheritdoc />
        public CardStatus GetCardStatus()
        {
            return _gppiTransport.GetCardStatus();
        }

        /// <inheritdoc />
        public string GPackGetModemId()
        {
            return _gppiTransport.GPackGetModemId();
        }

        /// <inheritdoc />
        public ModemTypes GPackSymCheckId()
        {
            return _gppiTransport.GPackSymCheckId();
        }

        /// <inheritdoc />
        public byte GPackGetModemAntennaStrength()
        {
            return _gppiTransport.GPackGetModemAntennaStrength();
        }

        /// <inheritdoc />
        public void SetWiringPanelType(WiringPanelTypeExtended wiringPanelType)
        {
            _gppiTransport.SetWiringPanelType(wiringPanelType);
        }

        /// <inheritdoc />
        public FwStoreResult StoreFirmwareImage(FirmwareFile firmwareFile)
        {
            // Maps to the transport's CreateFirmwareFile; the open-or-load member below maps to
            // StartStoreFirmwareFile instead.
            return _gppiTransport.CreateFirmwareFile(firmwareFile);
        }

        /// <inheritdoc />
        public FirmwareFileLoadOrOpenStatus OpenOrLoadFwFile(FirmwareFile firmwareFile)
        {
            return _gppiTransport.StartStoreFirmwareFile(firmwareFile);
        }

        /// <inheritdoc />
        public void FormatFwFileSystem(bool scriptOnly, RouteFlag routeFlag)
        {
            _gppiTransport.FormatFwFileSystem(scriptOnly, routeFlag);
        }

        /// <inheritdoc />
        public FwUploadState? FwGetUploadState()
        {
            return _gppiTransport.GetFwUploadState();
        }

        /// <inheritdoc />
        public void FwSetUploadState(FwUploadState uploadState)
        {
            _gppiTransport.SetFwUploadState(uploadState);
        }

        /// <inheritdoc />
        public void FwStartTowerUpload(uint pin)
        {
            _gppiTransport.FwStartTowerUpload(pin);
        }

        /// <inheritdoc />
        public void FwStopTowerUpload()
        {
            _gppiTransport.FwStopTowerUpload();
        }

        /// <summary>
        /// Internal entry that reads package data from the transport for the given process time and
        /// enable flag and returns the raw bytes.
        /// </summary>
        internal byte[] SendRawCommand(uint currentProcessTime, byte enableProcess)
        {
            return _gppiTransport.ReadPackageData(currentProcessTime, enableProcess);
        }

        /// <inheritdoc />
        public FirmwareUpdateStatus GetFirmwareUpdateStatus(bool acknowledge)
        {
            return _gppiTransport.GetFirmwareUpdateStatus(acknowledge);
        }

        /// <inheritdoc />
        public void Reset(RouteFlag routeFlag)
        {
            _gppiTransport.Reset(routeFlag);
        }

        /// <inheritdoc />
        public WiringPanelTypeExtended GetWiringPanelType()
        {
            return _gppiTransport.GetWiringPanelType();
        }

        /// <inheritdoc />
        public DateTime GetTime()
        {
            return _gppiTransport.GetDateTime();
        }

        ///<inheritdoc />
        public void SetTime(DateTime utcTime)
        {
            _gppiTransport.SetTime(utcTime);
        }

        ///<inheritdoc />
        public void CancelAllCommands()
        {
            _gppiTransport.CancelAllCommands();
        }

        ///<inheritdoc />
        public DeviceMfgInfo GetLoggerDeviceMfgInfo()
        {
            return _gppiTransport.GetMfgInfo();
        }

        /// <inheritdoc />
        public DateTime? GetPackageDateTime(uint packageNumber)
        {
            return _gppiTransport.RequestTimestamp(packageNumber);
        }

        /// <inheritdoc />
        public DeviceMfgInfo GetIPackDeviceMfgInfo()
        {
            return _gppiTransport.GetMfgInfoAsProductCode();
        }

        /// <inheritdoc />
        public List<RecentEvent> GetRecentEvents()
        {
            return _gppiTransport.GetEvents();
        }

        /// <inheritdoc />
        public ChannelRates GetChannelRates()
        {
            return _gppiTransport.GetAllChannelRates();
        }

        /// <inheritdoc />
        public ChannelRate[] GetSerialChannelRates()
        {
            return _gppiTransport.GetSerialChannelRates();
        }

        /// <inheritdoc />
        public void SetSerialChannelRates(ChannelRate[] rates, bool validate = true)
        {
            _gppiTransport.SetSerialChannelRates(rates, validate);
        }

        /// <inheritdoc />
        public SerialDescriptor[] GetSerialChannelDescriptors()
        {
            // Passes the logger firmware version from the link's equipment info, null if any link
            // in that chain is null.
            return _gppiTransport.GetSerialChannelDescriptors(_symCom?.EquipInfo?.LoggerInfo?.FirmwareVersion);
        }

        /// <inheritdoc />
        public void SetSerialChannelDescriptors(SerialDescriptor[] serialChannelDescriptors)
        {
            _gppiTransport.SetSerialChannelDescriptors(serialChannelDescriptors, _symCom?.EquipInfo?.LoggerInfo?.FirmwareVersion);
        }

        /// <inheritdoc />
        public void SetChannelRates(ChannelRates channelRates, bool validate = true)
        {
            _gppiTransport.SetChannelRates(channelRates, validate);
        }

        /// <inheritdoc />
        public ChannelRate[] GetCalculatedChannelRates()
        {
            return _gppiTransport.GetCalculatedChannelRates();
        }

        /// <inheritdoc />
        public void SetCalculatedChannelRates(ChannelRate[] rates, bool validate = true)
        {
            _gppiTransport.SetCalculatedChannelRates(rates, validate);
        }

        /// <inheritdoc />
        public CalculatedDescriptor[] GetCalculatedChannelDescriptors()
        {
            return _gppiTransport.GetCalculatedChannelDescriptors();
        }

        /// <inheritdoc />
        public void SetCalculatedChannelDescriptors(CalculatedDescriptor[] calculatedChannelDescriptors)
        {
            _gppiTransport.SetCalculatedChannelDescriptors(calculatedChannelDescriptors);
        }

        /// <inheritdoc />
        public MostRecentMeasurement GetMeasurements()
        {
            return _gppiTransport.MostRecentMeasurement();
        }

        /// <inheritdoc />
        public ChannelConfig GetChannelConfig()
        {
            return _gppiTransport.GetChannelConfig();
        }

        /// <inheritdoc />
        public void SetChannelConfig(ChannelConfig channelConfig)
        {
            _gppiTransport.SetChannelConfig(channelConfig);
        }

        /// <inheritdoc />
        public ChannelDescriptors GetChannelDescriptors()
        {
            return _gppiTransport.GetChannelDescriptors();
        }

        /// <inheritdoc />
        public void SetChannelDescriptors(ChannelDescriptors channelDescriptors)
        {
            _gppiTransport.SetChannelDescriptors(channelDescriptors);
        }

        /// <inheritdoc />
        public SiteDescriptor GetSiteDescriptor()
        {
            return _gppiTransport.GetSiteDescriptor();
        }

        /// <inheritdoc />
        public void SetSiteDescriptor(SiteDescriptor siteDescriptor)
        {
            _gppiTransport.SetSiteDescriptor(siteDescriptor);
        }

        /// <inheritdoc />
        public EthernetInfo IPackGetEthernetInfo()
        {
            return _gppiTransport.GetEthernetInfo();
        }

        /// <inheritdoc />
        public void IPackSetEthernetInfo(EthernetInfo ethernetInfo)
        {
            _gppiTransport.SetEthernetInfo(ethernetInfo);
        }

        /// <inheritdoc />
        public PppInfo GetPppInfo()
        {
            return _gppiTransport.GetPppInfo();
        }

        /// <inheritdoc />
        public void SetPppInfo(PppInfo pppInfo)
        {
            _gppiTransport.SetPppInfo(pppInfo);
        }

        /// <inheritdoc />
        public IPackStatus GetiPackStatus()
        {
            return _gppiTransport.GetIPackStatus();
        }

        /// <inheritdoc />
        public TimeServiceConfiguration GetTimeServiceConfiguration()
        {
            return _gppiTransport.GetTimeServiceConfiguration();
        }

        /// <inheritdoc />
        public void SetTimeServiceConfiguration(TimeServiceConfiguration config)
        {
            _gppiTransport.SetTimeServiceConfiguration(config);
        }

        /// <inheritdoc />
        public CallSchedule GetCallSchedule()
        {
            return _gppiTransport.GetCallSchedule();
        }

        /// <inheritdoc />
        public void SetCallSchedule(CallSchedule callschedule)
        {
            _gppiTransport.SetCallSchedule(callschedule);
        }

        /// <inheritdoc />
        public RcpDescriptor GetRcpDescriptor()
        {
            return _gppiTransport.GetRcpDescriptor();
        }

        /// <inheritdoc />
        public void SetRcpDescriptor(RcpDescriptor rcpDescriptor)
        {
            _gppiTransport.SetRcpDescriptor(rcpDescriptor);
        }

        /// <inheritdoc />
        public SmtpDescriptor GetSmtpDescriptor()
        {
            return _gppiTransport.GetSmtpDescriptor();
        }

        /// <inheritdoc />
        public void SetSmtpDescriptor(SmtpDescriptor descriptor)
        {
            _gppiTransport.SetSmtpDescriptor(descriptor);
        }

        /// <inheritdoc />
        public SecurityStatus GetSecurityStatus()
        {
            return _gppiTransport.GetSecurityStatus();
        }

        /// <inheritdoc />
        public void SetPIN(uint pin)
        {
            _gppiTransport.SetPin(pin);
        }

        /// <inheritdoc />
        public void SetEncryptionKey(byte[] key)
        {
            _gppiTransport.SetEncryptionKey(key);
        }

        /// <inheritdoc />
        public void TurnIPackOn(bool sendToLogger)
        {
            _gppiTransport.TurnIPackOn(sendToLogger);
        }

        /// <inheritdoc />
        public void TurnIPackOff(bool sendToLogger)
        {
            _gppiTransport.TurnIPackOff(sendToLogger);
        }

        /// <inheritdoc />
        public void SymComTestConnection(TestConnectionType type, RouteFlag routeFlag)
        {
            _gppiTransport.SymComTestConnection(type, routeFlag);
        }

        /// <inheritdoc />
        public IPackModemStatus GetIPackModemStatus()
        {
            return _gppiTransport.GetIPackModemStatus();
        }

        /// <inheritdoc />
        public RealTimeGpsData GetIPackGpsData()
        {
            return _gppiTransport.GetRealTimeGpsData();
        }

        /// <inheritdoc />
        public AnalogToDigitalConverterConstants GetAdcConstants()
        {
            return _gppiTransport.GetAnalogToDigitalConverterConstants();
        }

        /// <inheritdoc />
        public IPackModemBand GetIPackBand()
        {
            return _gppiTransport.GetIPackBand();
        }

        /// <inheritdoc />
        public void SetIPackBand(IPackModemBand band)
        {
            _gppiTransport.SetIPackBand(band);
        }

        /// <inheritdoc />
        public string GetIPackActiveOperator()
        {
            // Returns the transport's GetIPackModel result.
            return _gppiTransport.GetIPackModel();
        }

        /// <inheritdoc />
        public PackageFileLock GetPackageFileLock(string lockName)
        {
            return _gppiTransport.GetPackageFileLock(lockName);
        }

        /// <inheritdoc />
        public void RenewPackageFileLock(uint lockValue)
        {
            _gppiTransport.RenewPackageFileLock(lockValue);
        }

        /// <inheritdoc />
        public bool ReleasePackageFileLock(uint lockValue)
        {
            return _gppiTransport.ReleasePackageFileLock(lockValue);
        }

        /// <inheritdoc />
        public IPackEthernetStatus GetIPackEthernetStatus()
        {
            return _gppiTransport.GetIPackEthernetStatus();
        }

        /// <inheritdoc />
        public ModbusDescriptor GetModbusDescriptor()
        {
            return _gppiTransport.GetModbusDescriptor();
        }

        /// <inheritdoc />
        public void SetModbusDescriptor(ModbusDescriptor descriptor)
        {
            _gppiTransport.SetModbusDescriptor(descriptor);
        }

        /// <inheritdoc />
        public void SetIPackOperator(IPackOperator iPackOperator)
        {
            _gppiTransport.SetIPackOperator(iPackOperator);
        }

        /// <inheritdoc />
        public ExtendedEquipmentInfo GetExtendedEquipmentInfo()
        {
            return _gppiTransport.GetEquipmentInfo();
        }

        /// <inheritdoc />
        public uint Unlock(uint pin)
        {
            // Returns the transport's AuthenticateSession result for the given PIN.
            return _gppiTransport.AuthenticateSession(pin);
        }

        /// <inheritdoc />
        public bool IsIPackAValidConvertToTDDCandidate(out string message)
        {
            return _gppiTransport.IsIPackAValidConvertToTDDCandidate(out message);
        }

        /// <inheritdoc />
        public string Convert2GtoTDD()
        {
            return _gppiTransport.ConvertIPackToTdd();
        }

        /// <inheritdoc />
        public void DeleteMeasurementData()
        {
            // Clears all package marks through the transport; no other deletion step is done here.
            _gppiTransport.ClearAllPackageMarks();
        }

        /// <inheritdoc />
        public IPackOperator GetIPackOperator()
        {
            return _gppiTransport.GetIPackOperator();
        }

        /// <inheritdoc />
        public ISiteConnector SiteConnector
        {
            // The connector lives on the transport, so SetSiteConnector and outside callers both
            // change what the transport uses.
            get { return _gppiTransport.SiteConnector; }
            set { _gppiTransport.SiteConnector = value; }
        }

        /// <summary>
        /// Runs on a thread-pool thread each second. Ticks accumulate until 60, then the counter
        /// resets and any pending bytes are reported once through GotBadBytes and discarded.
        /// Because a parsed reply resets the tick count, the flush only happens after about a
        /// minute without replies.
        /// </summary>
        private void HandleMissingByteTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            lock (_missingByteTimer)
            {
                _ipackBurstTimerLoopCount++;
                //If _symcomMissingByteCount > 0 after 60s, and nothing else happened
                //to clear it, clear the count and dump bytes as they are.
                if (_ipackBurstTimerLoopCount < 60) return;
                _ipackBurstTimerLoopCount = 0;

                // A zero count means nothing is pending, so the 60-tick pass ends with only the
                // counter reset.
                if (_symcomMissingByteCount <= 0) return;
                RaiseGotBadBytes(_missingBytes, 0, _symcomMissingByteCount);
                _symcomMissingByteCount = 0;
            }
        }

        /// <summary>
        /// Parses a reply buffer into _lastGppiFlit. count is the length of the request just sent;
        /// the whole receivedBytes array is parsed, not only count bytes.
        /// </summary>
        private void OnReceiveCommand(byte[] receivedBytes, int count)
        {
            // If the reply is longer than the request by 1500 or more, throw before parsing; for a
            // 20-byte request this trips at a 1520-byte reply. The throw sits outside the try
            // below, so it reaches SendGPPICommandHelper's catch, which reports and rethrows it.
            if ((receivedBytes.Length - count) >= 1500)
            {
                throw new System.Exception("Too many bytes received from symcom, something is wrong.");
            }
            try
            {
                // A null result from FromBytes leaves _lastGppiFlit null, which the helper turns
                // into ReceiveTimeoutException.
                var flit = GPPIFlit.FromBytes(receivedBytes, 0, receivedBytes.Length);
                if (flit != null)
                {
                    // A parsed reply restarts the minute-long flush window, publishes the flit and
                    // drops any pending missing-byte count.
                    _ipackBurstTimerLoopCount = 0;
                    _lastGppiFlit = flit;
                    RaiseGotFlit(flit);
                    _symcomMissingByteCount = 0;
                }
            }
            catch (Exception ex)
            {
                // Parse exceptions are reported but swallowed, so _lastGppiFlit stays null and the
                // sender sees a receive timeout instead.
                RaiseErrorMessage("Error reading received command bytes: " + ex.Message);
            }
        }

        /// <summary>
        /// First transport callback: the bytes go over the SymCom link.
        /// </summary>
        protected GPPIFlit SendGPPICommand(ushort command, RouteFlag routeFlag, byte[] payload)
        {
            return
                SendGPPICommand(command, routeFlag, payload, _symCom.SendCommand);
        }

        /// <summary>
        /// Second transport callback: the same send path over a site connector's SendCommand, so
        /// the connector must be non-null when this is called.
        /// </summary>
        protected GPPIFlit SendGPPICommand(ushort command, RouteFlag routeFlag, byte[] payload, ISiteConnector siteConnector)
        {
            return
                SendGPPICommand(command, routeFlag, payload, siteConnector.SendCommand);
        }

        /// <summary>
        /// Builds a connector gateway with a monitor collection and picks the first connector whose
        /// DeviceHandle equals this link's handle; if none match, SiteConnector becomes null.
        /// </summary>
        protected void SetSiteConnector()
        {
            IConnectorsGateway connectorsGateway = new SymphoniePro.Connecting.ConnectorsGateway();
            connectorsGateway.SiteConnectorCollections.Add(new SymphoniePro.Connecting.MonitorSiteConnectorsCollection());
            SiteConnector = connectorsGateway.SiteConnectors.FirstOrDefault(sc => sc.DeviceHandle.Equals(_symCom.Handle));
        }

        /// <summary>
        /// Static, so turning retries off affects every instance at once.
        /// </summary>
        public static bool IsSendGppiCommandRetryEnabled { get; set; } = true;

        ///<summary>
        /// Send a command to the unit using SymCom or SymCam
        ///</summary>
        ///<param name="command">The command to send</param>
        ///<param name="routeFlag">Which unit to send the command to</param>
        ///<param name="payload">The payload</param>
        ///<param name="sendCommandHandler">A function used for sending the command/payload</param>
        ///<returns>A GPPI flit object</returns>
        ///<exception cref="SymComException">When there are problems</exception>
        private GPPIFlit SendGPPICommand(ushort command, RouteFlag routeFlag, byte[] payload, Func<byte[], byte[]> sendCommandHandler)
        {
            // With retries on, a failed send is tried up to four times, sleeping 1 s, 2 s and 3 s
            // between attempts (6 s in all) before the last exception is rethrown. With retries
            // off the limit is 0, so the first failure gives 1 >= 0 and rethrows without sleeping.
            // The result is whatever the last helper call left in _lastGppiFlit.
            byte commandMaxAttempts = 4;
            byte numberOfAttempts = 0;
            bool commandSent = false;

            if (IsSendGppiCommandRetryEnabled == false)
            {
                commandMaxAttempts = 0;
            }

            // Clearing the slot before the loop keeps a reply from an earlier command from being
            // returned.
            _lastGppiFlit = null;
            while (!commandSent)
            {
                try
                {
                    numberOfAttempts++;
                    SendGPPICommandHelper(command, routeFlag, payload, sendCommandHandler);

                    // CommandRetrySucceeded fires only when success came after at least one
                    // failure; a first-try success raises nothing.
                    if (numberOfAttempts > 1)
                    {
                        OnCommandRetry(true, command, routeFlag, payload, numberOfAttempts);
                    }
                    commandSent = true;
                }
                catch (Exception)
                {
                    // Any exception type counts as a failed attempt, including the
                    // ReceiveTimeoutException and WrongResponseException the helper throws.
                    if (numberOfAttempts >= commandMaxAttempts)
                    {
                        OnCommandRetry(false, command, routeFlag, payload, numberOfAttempts);
                        // A bare throw keeps the helper's exception and its stack trace.
                        throw;
                    }

                    // The back-off grows with the attempt number (1000 ms after attempt 1, 2000 ms
                    // after attempt 2) and blocks the calling thread.
                    Thread.Sleep(1000 * numberOfAttempts);
                }
            }

            return _lastGppiFlit;
        }

        /// <summary>
        /// Performs one request/response exchange: builds the flit, raises SentFlit, sends its
        /// bytes, parses the reply, then checks that a reply arrived and that it answers the same
        /// command.
        /// </summary>
        private void SendGPPICommandHelper(ushort command, RouteFlag routeFlag, byte[] payload, Func<byte[], byte[]> sendCommandHandler)
        {
            _lastGppiFlit = null;
            try
            {
                var quest = new GPPIFlit(command, payload);
                RaiseSentFlit(quest);
                // ToSymBytes is called twice with the same route byte; this first call only
                // supplies the request length that OnReceiveCommand compares with the reply size.
                var wherebytelength = quest.ToSymBytes((byte)routeFlag).Length;
                var receivedBytes = sendCommandHandler(quest.ToSymBytes((byte)routeFlag));
                OnReceiveCommand(receivedBytes, wherebytelength);
            }
            catch (Exception ex1)
            {
                // Both branches report the failure with the handle-text prefix. Listed commands
                // rethrow the original exception; all others are wrapped in SendFailedException
                // carrying the command code. The retry loop in SendGPPICommand catches either, so
                // the branch decides only which exception type finally reaches the caller.
                if (CommandIsRetryable(command))
                {
                    RaiseErrorMessage(_serialNumber + ": SendGPPICommand failed: " + ex1.Message);
                    throw;
                }
                else
                {
                    RaiseErrorMessage(_serialNumber + ": SendGPPICommand failed: " + ex1.Message);
                    throw new SendFailedException("Send Failed", command, ex1);
                }
            }

            // These checks sit outside the try, so their exceptions are neither reported through
            // ErrorMessage nor wrapped.
            if (_lastGppiFlit == null)
            {
                throw new ReceiveTimeoutException("No response from SymCom", command);
            }

            // The reply command is compared with the request code converted by
            // FlitCommands.ConvertToFlitCommand, so a reply that parsed but answers another
            // command is rejected.
            if (_lastGppiFlit.Command != FlitCommands.ConvertToFlitCommand(command))
            {
                throw
                    new WrongResponseException(
                        "Received " + _lastGppiFlit.Command + " response from Symcom - wanted " + command, command);
            }
        }

        /// <summary>
        /// Returns true only for the fixed set of command codes listed, matched numerically.
        /// </summary>
        private bool CommandIsRetryable(ushort command)
        {
            switch (command)
            {
                case 119:
                case 439:
                case 446:
                case 448:
                case 449:
                case 450:
                case 451:
                case 452:
                case 497:
                case 511:
                case 513:
                case 516:
                case 517:
                case 518:
                case 519:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Raised by OnCommandRetry with the command, route, payload and attempt count of the send.
        /// </summary>
        public event EventHandler<CommandRetryEventArgs> CommandRetrySucceeded;

        public event EventHandler<CommandRetryEventArgs> CommandRetryFailed;

        /// <summary>
        /// A null statistics result is replaced by a default ConnectionStatistics, so callers never
        /// get null.
        /// </summary>
        public ConnectionStatistics GetConnectionStatistics()
        {
            return _symCom.GetConnectionStats() ?? new ConnectionStatistics();
        }

        public void SymComClearEquipmentInfoCache()
        {
            _symCom.ClearEquipInfoCache();
        }

        internal ConnectedEquipmentInfo GetConnectedEquipment()
        {
            return _connectedEquipmentInfo;
        }

        internal void SetConnectedEquipment(ConnectedEquipmentInfo connectedEquipmentInfo)
        {
            _connectedEquipmentInfo = connectedEquipmentInfo;
        }

        /// <summary>
        /// Fetches fresh equipment info on each call, replaces the cache and returns it; a null
        /// from SymCom becomes an empty ConnectedEquipmentInfo.
        /// </summary>
        public ConnectedEquipmentInfo GetEquipInfo()
        {
            SetConnectedEquipment(_symCom.GetEquipInfo() ?? new ConnectedEquipmentInfo());
            return GetConnectedEquipment();
        }

        /// <summary>
        /// Disconnects the link without stopping the timer or raising Disconnect; Terminate does
        /// both.
        /// </summary>
        public void SymComDisconnect()
        {
            _symCom.Disconnect();
        }

        /// <summary>
        /// Pings the iPack first, then polls the active operator every 2 s and collects each one
        /// until an operator whose PickedOperatorIndex was already collected appears.
        /// </summary>
        public List<IPackOperator> GetIPackOperators()
        {
            _gppiTransport.KeepIPackAlive();
            var ipackOperators = new List<IPackOperator>();
            ulong elapsed = 0;
            const ulong timeout = 60000; //60 sec

            // The loop runs while elapsed is at most 60000, so it can poll 31 times: after the
            // 30th poll elapsed is exactly 60000, and one more poll brings it to 62000.
            while (elapsed <= timeout)
            {
                try
                {
                    Thread.Sleep(2000);
                    elapsed += 2000;
                    var ipackOperator = _gppiTransport.GetIPackOperator();

                    // A repeated index ends the scan; the repeat itself is not added.
                    if (ipackOperators.Any(io => io.PickedOperatorIndex.Equals(ipackOperator.PickedOperatorIndex)))
                    {
                        break;
                    }

                    ipackOperators.Add(ipackOperator);
                }
                catch (SymComException e)
                {
                    // SymComException with error 10118 is ignored and polling continues; any other
                    // code or exception type ends the scan by propagating.
                    if (e.Error != 10118)
                    {
                        throw;
                    }
                }
            }

            // Reaching 62000 throws, including when the 31st poll found the repeat that broke the
            // loop.
            if (elapsed > timeout)
            {
                throw new ReceiveTimeoutException();
            }

            return ipackOperators;
        }

        /// <summary>
        /// Goes straight to the retrying send path rather than the transport; the returned flit is
        /// not inspected, so success means only that a reply with the matching command arrived.
        /// </summary>
        public void EnableModbus()
        {
            {
                var result = SendGPPICommand(441, RouteFlag.IPACK, new byte[] { 0 });
            }
        }

        /// <summary>
        /// Same pattern as EnableModbus with the other command code.
        /// </summary>
        public void DisableModbus()
        {
            {
                var result = SendGPPICommand(442, RouteFlag.IPACK, new byte[] { 0 });
            }
        }

        public bool KeepIPackAlive()
        {
            return _gppiTransport.KeepIPackAlive();
        }

        /// <summary>
        /// Reboots by asking the logger route for a RequestReset test connection.
        /// </summary>
        public void RebootiPack()
        {
            SymComTestConnection(TestConnectionType.RequestReset, RouteFlag.LOGGER);
        }

        /// <summary>
        /// The mode's numeric value is cast to the single payload byte; the reply is checked only
        /// for its command.
        /// </summary>
        public void SetIPackMode(IPackMode iPackMode)
        {
            {
                var result = SendGPPICommand(463, RouteFlag.IPACK, new[] { (byte)iPackMode });
            }
        }

        private void OnChangeConnectionType(ConnectionProtocol e)
        {
            _connectionType = e;
        }

        /// <summary>
        /// Packs the attempt details into one args object and raises the succeeded or failed event
        /// depending on commandSucceded.
        /// </summary>
        private void OnCommandRetry(bool commandSucceded, ushort flitCommand, RouteFlag routeFlag, byte[] payload, byte numberOfAttempts)
        {
            var commandRetryEventArgs = new CommandRetryEventArgs
            {
                FlitCommand = flitCommand,
                RouteFlag = routeFlag,
                Payload = payload,
                NumberOfAttempts = numberOfAttempts
            };

            if (commandSucceded)
            {
                CommandRetrySucceeded?.Invoke(this, commandRetryEventArgs);
            }
            else
            {
                CommandRetryFailed?.Invoke(this, commandRetryEventArgs);
            }
        }

        /// <summary>
        /// Each event below keeps its handlers in a private delegate field, combined and removed by
        /// hand in these accessors.
        /// </summary>
        public event DelegateFirmwareStatusUpdate FirmwareUpdateStateChanged
        {
            add { _firmwareStatusUpdate = (DelegateFirmwareStatusUpdate)Delegate.Combine(_firmwareStatusUpdate, value); }
            remove { _firmwareStatusUpdate = (DelegateFirmwareStatusUpdate)Delegate.Remove(_firmwareStatusUpdate, value); }
        }

        /// <summary>
        /// A null message reaches subscribers as an empty string.
        /// </summary>
        private void OnFirmwareUpdateStateChanged(FirmwareUpdateState status, string message)
        {
            _firmwareStatusUpdate?.Invoke(status, message ?? string.Empty);
        }

        public event EventHandler<PercentCompletedEventArgs> FirmwareUpdateProgress
        {
            add { _firmwareUpdateProgress = (EventHandler<PercentCompletedEventArgs>)Delegate.Combine(_firmwareUpdateProgress, value); }
            remove { _firmwareUpdateProgress = (EventHandler<PercentCompletedEventArgs>)Delegate.Remove(_firmwareUpdateProgress, value); }
        }

        /// <summary>
        /// Wraps the given percent in PercentCompletedEventArgs and raises FirmwareUpdateProgress.
        /// </summary>
        private void OnFirmwareUpdateProgress(byte enableProcess)
        {
            _firmwareUpdateProgress?.Invoke(this, new PercentCompletedEventArgs(enableProcess));
        }

        /// <summary>
        /// Check the iPack firmware (silent) upgrade status on the connected equipment.
        /// </summary>
        /// <returns>true if the connected iPack reported an upgrade error, otherwise false</returns>
        public async Task<bool> CheckIPackUpgradeStatusAsync()
        {
            // Polls the firmware update status every two seconds, acknowledging each read, and
            // turns changes in the active process into FirmwareUpdateStateChanged events. Polling
            // stops on Idle, CancelingSpooling or an unrecognized process.
            FirmwareUpdateStatus status;
            FwActiveProcess? lastActiveProcess = null;
            bool errored = false;
            bool keepPolling = true;

            while (keepPolling)
            {
                await Task.Delay(2 * 1000);

                status = GetFirmwareUpdateStatus(true);
                // On the first poll this takes the current value, so no change event fires then.
                // Example: polls returning VerLocalImage then VerInstImage raise only
                // VerifyingInstall; VerifyingLocal is not raised because it was already active at
                // the first poll.
                lastActiveProcess = lastActiveProcess ?? status.ActiveProcess;

                switch (status.ActiveProcess)
                {
                    case FwActiveProcess.FwActiveProcessUpgradingIPack:
                        //Changed
                        if (lastActiveProcess != status.ActiveProcess)
                        {
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.UpgradingIPack, null);
                        }

                        break;
                    case FwActiveProcess.FwActiveProcessIdle:
                        keepPolling = false;
                        break;
                    // NoImage and the download, upload, delete and disable states below are polled
                    // through silently.
                    case FwActiveProcess.FwActiveProcessNoImage:
                        break;
                    case FwActiveProcess.FwActiveProcessCancelingSpooling:
                        if (lastActiveProcess != status.ActiveProcess)
                        {
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.CancelingUpgrade, null);
                        }
                        keepPolling = false;
                        break;
                    case FwActiveProcess.FwActiveProcessVerLocalImage:
                        if (lastActiveProcess != status.ActiveProcess)
                        {
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.VerifyingLocal, null);
                        }

                        break;
                    case FwActiveProcess.FwActiveProcessVerInstImage:
                        if (lastActiveProcess != status.ActiveProcess)
                        {
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.VerifyingInstall, null);
                        }

                        break;
                    case FwActiveProcess.FwActiveProcessRebooting:
                        if (lastActiveProcess != status.ActiveProcess)
                        {
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.RebootingIPack, null);
                        }

                        break;
                    case FwActiveProcess.FwActiveProcessDWIPackImg:
                        break;
                    case FwActiveProcess.FwActiveProcessProc2DisableCmd:
                        break;
                    case FwActiveProcess.FwActiveProcessDWModemImg:
                        break;
                    case FwActiveProcess.FwActiveProcessDeleteImage:
                        break;
                    case FwActiveProcess.FwActiveProcessUploadModemImg:
                        break;
                    case FwActiveProcess.FwActiveProcessUploadIPackImg:
                        break;
                    // Any other process value raises Unknown with the value in the message and
                    // stops polling without setting errored.
                    default:
                        OnFirmwareUpdateStateChanged(FirmwareUpdateState.Unknown, "Unknown Process: " + status.ActiveProcess);
                        keepPolling = false;
                        break;
                }

                // Updated after the switch so the next poll compares against this one.
                lastActiveProcess = status.ActiveProcess;

                // Errors are checked only on an Idle poll, which is also the poll that ends the
                // loop. A nonzero code counts as a failure unless it is 2501 from the Cellular
                // Comm Module reporting FwVersion 60, or 32107 from the Cellular Comm Module at
                // any version.
                if (status.ActiveProcess == FwActiveProcess.FwActiveProcessIdle && status.ErrorCode != 0)
                {
                    if (status.ErrorCode != 2501 || status.Descriptor.ComponentName != "Cellular Comm Module" ||
                        status.Descriptor.FwVersion != 60)
                    {
                        if (status.ErrorCode != 32107 || status.Descriptor.ComponentName != "Cellular Comm Module")
                        {
                            errored = true;
                            var message = status.ActiveProcess.ToString() + " - " + ErrorCodes.GetName(status.ErrorCode);
                            // The failure is reported as TimedOut whatever the error code, with
                            // the process name and error name in the message.
                            OnFirmwareUpdateStateChanged(FirmwareUpdateState.TimedOut, message);
                        }
                    }
                }

                // Progress is reported on every poll, including the final one.
                OnFirmwareUpdateProgress(status.PercentComplete);
            }

            return errored;
        }

        public event DelegateGotFlit GotFlit
        {
            add { _gotFlit = (DelegateGotFlit)Delegate.Combine(_gotFlit, value); }
            remove { _gotFlit = (DelegateGotFlit)Delegate.Remove(_gotFlit, value); }
        }

        /// <summary>
        /// Passes this instance as sender.
        /// </summary>
        protected void RaiseGotFlit(GPPIFlit flit)
        {
            _gotFlit?.Invoke(this, flit);
        }

        public event DelegateErrorMessage ErrorMessage
        {
            add { _errorMessage = (DelegateErrorMessage)Delegate.Combine(_errorMessage, value); }
            remove { _errorMessage = (DelegateErrorMessage)Delegate.Remove(_errorMessage, value); }
        }

        /// <summary>
        /// Public, and also reached from the transport's GeneralErrorEvent through OnErrorMessage.
        /// </summary>
        public void RaiseErrorMessage(string message)
        {
            _errorMessage?.Invoke(this, message);
        }

        public event DelegateGotBadBytes GotBadBytes
        {
            add { _gotBadBytes = (DelegateGotBadBytes)Delegate.Combine(_gotBadBytes, value); }
            remove { _gotBadBytes = (DelegateGotBadBytes)Delegate.Remove(_gotBadBytes, value); }
        }

        protected void RaiseGotBadBytes(byte[] bytes, int start, int length)
        {
            _gotBadBytes?.Invoke(this, bytes, start, length);
        }

        public event DelegateFileDownloadProgress FileDownloadProgress
        {
            add { _fileDownloadProgress = (DelegateFileDownloadProgress)Delegate.Combine(_fileDownloadProgress, value); }
            remove { _fileDownloadProgress = (DelegateFileDownloadProgress)Delegate.Remove(_fileDownloadProgress, value); }
        }

        /// <summary>
        /// No sender argument is passed, unlike the flit and error events.
        /// </summary>
        protected void RaiseFileDownloadProgress(int fileNumber, int fileSize, int bytesDownloaded, double millisecondsSpentDownloading)
        {
            _fileDownloadProgress?.Invoke(fileNumber, fileSize, bytesDownloaded, millisecondsSpentDownloading);
        }

        public event DelegateSentFlit SentFlit
        {
            add { _sentFlit = (DelegateSentFlit)Delegate.Combine(_sentFlit, value); }
            remove { _sentFlit = (DelegateSentFlit)Delegate.Remove(_sentFlit, value); }
        }

        protected void RaiseSentFlit(GPPIFlit flit)
        {
            _sentFlit?.Invoke(this, flit);
        }

        public event DelegateDisconnect Disconnect
        {
            add { _disconnect = (DelegateDisconnect)Delegate.Combine(_disconnect, value); }
            remove { _disconnect = (DelegateDisconnect)Delegate.Remove(_disconnect, value); }
        }

        protected void RaiseDisconnect()
        {
            _disconnect?.Invoke();
        }

        public event DelegateProgress Progress
        {
            add { _progress = (DelegateProgress)Delegate.Combine(_progress, value); }
            remove { _progress = (DelegateProgress)Delegate.Remove(_progress, value); }
        }

        /// <summary>
        /// Values above 100 are clamped, so 130 reaches subscribers as 100; values up to 100 pass
        /// unchanged.
        /// </summary>
        protected void RaiseProgress(byte percent)
        {
            if (percent > 100)
            {
                percent = 100;
            }

            _progress?.Invoke(percent);
        }

        /// <summary>
        /// Bridge from the transport's GeneralErrorEvent; the transport's sender is dropped and
        /// this instance becomes the sender.
        /// </summary>
        private void OnErrorMessage(object sender, string message)
        {
            RaiseErrorMessage(message);
        }

        /// <summary>
        /// Unpacks the transport's event args into the four values FileDownloadProgress takes.
        /// </summary>
        private void OnFileDownloadProgress(object sender, FileDownloadProgressEventArgs e)
        {
            RaiseFileDownloadProgress(e.FileNumber, e.FileSize, e.BytesDownloaded, e.MillisecondsSpentDownloading);
        }

        /// <summary>
        /// The transport's FirmwareUpdateProgressUpdated arrives here and goes to the Progress
        /// event with clamping, not to FirmwareUpdateProgress.
        /// </summary>
        private void OnProgress(object sender, byte e)
        {
            RaiseProgress(e);
        }
    }
}
