using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro;
using static Belmeto.Logger.Communication.SymphoniePro.Monitor;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using ConnectionStatus = Belmeto.SymProCommon.Enums.ConnectionStatus;
using SiteInfo = Belmeto.Logger.Communication.SymphoniePro.Monitor.SiteInfo;

namespace Belmeto.LoggerApp.SymPro.Managers
{
  public partial class ConnectedDevicesManager : IConnectedDevicesManager, IDisposable, IImportFileTracking
  {
    #region Fields
    private readonly ILoggerManager logger;
    /// <summary>
    /// Static and shared by every site's manager. The tunnel lookups treat null as no tunnel
    /// available.
    /// </summary>
    public static IConnectorsGateway Gateways;
    /// <summary>
    /// Firmware upgrade manager.
    /// </summary>
    private FirmwareUpdateManager firmware;
    /// <summary>
    /// Current iPack manager.
    /// </summary>
    private IiPackManager iPack;
    private ConnectionStatus connectionStatus;
    /// <summary>
    /// Protocol of the current primary connection.
    /// </summary>
    private ConnectionProtocol primaryConnectionType;
    /// <summary>
    /// Current primary device connection.
    /// </summary>
    private DeviceConnection primaryConnection;
    /// <summary>
    /// List of all currently connected devices.
    /// </summary>
    private readonly List<DeviceConnection> activeConnections;
    private string deviceName;
    private ConnectionProtocol connectionType;
    /// <summary>
    /// Current active connection's ID. This is simply reported by the underlying transport layer.
    /// </summary>
    private uint connectionId;
    /// <summary>
    /// Current active connection's assigned handle.
    /// </summary>
    private uint deviceHandle;
    /// <summary>
    /// Is the logger or iPack firmware updating?
    /// </summary>
    private bool updating;
    /// <summary>
    /// Did we encounter an firmware upgrade error?
    /// </summary>
    private bool encounteredUpdateError;
    /// <summary>
    /// Last FLASH firmware related error message.
    /// </summary>
    private string errorMessage;
    private uint siteId;
    private AutomationManager automation;
    private string inUse;
    #endregion

    #region Delegates
    /// <summary>
    /// Signal to the rest of the app that we started the import manager watch
    /// </summary>
    public event EventHandler ImportStarted;
    /// <summary>
    /// Signal to the rest of the app that we stopped the import manager watch
    /// </summary>
    public event EventHandler ImportStopped;
    /// <summary>
    /// Signals a first connection has been established.
    /// </summary>
    public event EventHandler FirstConnectionEstablished;
    public event DelegateCachedConnectionChanged CachedConnectionChanged;
    public event DelegateConnectedDevicesUpdated ConnectedDevicesUpdated;
    public event DelegateIPackConnectionChanged IPackConnectionChanged;
    public event DelegateFirmwareProgress FirmwareProgress;
    public event DelegateFirmwareStatusUpdate FirmwareStatusUpdate;
    public event DelegateIsUpdatingFWChanged IsUpdatingFirmwareChanged;
    
    /// <summary>
    /// Called when [import started].
    /// </summary>
    public virtual void OnImportStarted()
    {
      // Fire the event
      ImportStarted?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Called when [import stopped].
    /// </summary>
    public virtual void OnImportStopped()
    {
      // Fire the event
      ImportStopped?.Invoke(this, EventArgs.Empty);
    }
    #endregion


    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectedDevicesManager"/> class for site 0.
    /// </summary>
    internal ConnectedDevicesManager() : this(0u) { }
    
    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectedDevicesManager"/> class.
    /// </summary>
    /// <param name="siteNumber">The site number.</param>
    public ConnectedDevicesManager(uint siteNumber) : this(siteNumber, new LoggerManager(null, siteNumber)) { }

    /// <summary>
    /// Initializes a new instance of the <see cref="ConnectedDevicesManager"/> class.
    /// </summary>
    /// <param name="siteNumber">The site number.</param>
    /// <param name="loggerManager">The logger manager.</param>
    /// <exception cref="ArgumentNullException">loggerManager</exception>
    public ConnectedDevicesManager(uint siteNumber, ILoggerManager loggerManager)
    {
      // Validate params
      if(loggerManager == null) { throw new ArgumentNullException("loggerManager"); }
      SiteNumber = siteNumber;
      // The raw setter is used, so no IsUpdatingFirmwareChanged event is raised during
      // construction.
      SetIsUpdatingFirmware(false);
      this.logger = loggerManager;
      ConnectionStatus = ConnectionStatus.Disconnected;
      activeConnections = new List<DeviceConnection>();
      // The cached info is applied without awaiting, so the constructor returns before the logger
      // has it.
      if(CachedData.Available)
        Logger.UpdateInfoAsync((ConnectedEquipmentInfo)CachedData.GetCachedItem(CachedDeviceData.ItemType.EquipmentInfo));
      // Subscribed after the cache load, so changes raised by that load may still reach handlers.
      Logger.CachedConnectionChanged += LoggerCachedConnectionChanged;
    }
    #endregion

    #region Members

    public ILoggerManager Logger { get { return logger; } }

    /// <summary>
    /// Gets the IPack manager.
    /// </summary>
    public virtual IiPackManager IPack
    {
      get { return iPack; }
      set { iPack = value; }
    }    
    
    public ConnectionStatus ConnectionStatus
    {
      get { return connectionStatus; }
      set
      {
        connectionStatus = value;
        // Kept in step with the logger on every set, including the Disconnected state set in the
        // constructor.
        Logger.ConnectionStatus = value;
      }
    }
        
    public virtual ConnectionProtocol PrimaryConnectionType
    {
      get { return primaryConnectionType; }
      set { primaryConnectionType = value; }
    }
    

    
    internal virtual DeviceConnection GetPrimaryConnection()
    {
      return primaryConnection;
    }

    internal virtual void SetPrimaryConnection(DeviceConnection connection)
    {
      primaryConnection = connection;
    }

    
    public virtual List<DeviceConnection> ActiveConnections { get { return activeConnections; } }
    
    
    public virtual string DeviceName { get { return deviceName; } }

    private void SetDeviceName(string e)
    {
      deviceName = e;
    }

    
    public virtual ConnectionProtocol ConnectionTransport { get { return connectionType; } }

    private void SetConnectionType(ConnectionProtocol e)
    {
      connectionType = e;
    }

    
    public virtual uint ConnectionId { get { return connectionId; } }

    private void SetConnectionId(uint e)
    {
      connectionId = e;
    }

    
    public virtual uint DeviceHandle { get { return deviceHandle; } }

    private void SetDeviceHandle(uint e)
    {
      deviceHandle = e;
    }

    
    public virtual bool IsUpdatingFirmware { get { return updating; } }

    private void SetIsUpdatingFirmware(bool e)
    {
      updating = e;
    }

    
    public virtual bool ErrorUpdatingFirmware { get { return encounteredUpdateError; } }

    private void SetErrorUpdatingFirmware(bool e)
    {
      encounteredUpdateError = e;
    }

    
    public virtual string ErrorUpdatingFirmwareMessage { get { return errorMessage; } }

    private void SetErrorUpdatingFirmwareMessage(string e)
    {
      errorMessage = e;
    }
    
    public bool PrimaryConnectionIsRemote
    {
      get
      {
        // Tunnel is absent from this list.
        return PrimaryConnectionType == ConnectionProtocol.Inetra ||
          PrimaryConnectionType == ConnectionProtocol.RFMessageEngine ||
          PrimaryConnectionType == ConnectionProtocol.TcpIn;
      }
    }

    private FirmwareUpdateManager GetFirmwareManager()
    {
      return firmware;
    }

    private void SetFirmwareManager(FirmwareUpdateManager e)
    {
      firmware = e;
    }



    public string TunnelSourceName
    {
      get
      {
        // Empty unless the transport is Tunnel and a primary exists. Empty is also returned when
        // no gateway holds the handle.
        if (ConnectionTransport != ConnectionProtocol.Tunnel || GetPrimaryConnection() == null) return string.Empty;
        string site = string.Empty;
        if (Gateways != null)
          foreach (ISiteConnectorCollection parent in Gateways.SiteConnectorCollections)
            foreach (ISiteConnector sitecon in parent.SiteConnectors)
              if (sitecon.DeviceHandle == GetPrimaryConnection()._DeviceHandle)
              {
                site = parent.Name;
                // The break leaves only the inner loop. The outer loop keeps scanning, so a later
                // collection with the same handle overwrites site.
                break;
              }
        return site;
      }
    }

    public bool IsAvailableViaTunnel
    {
      get { return GetPrimaryConnection() != null && this.ConnectionTransport == ConnectionProtocol.Tunnel; }
    }

    public bool IsTunnelConnectionValid
    {
      get
      {
        if (ConnectedDevicesManager.Gateways == null || GetPrimaryConnection() == null) return false;
        foreach (var parent in ConnectedDevicesManager.Gateways.SiteConnectorCollections)
          if (parent.SiteConnectors.Any(x => x.DeviceHandle.Equals(GetPrimaryConnection()._DeviceHandle)))
            return true;
        return false;
      }
    }    
    
    public CachedDeviceData CachedData { get { return App.CachedData(SiteNumber); } }
    
    private void LoggerCachedConnectionChanged(bool e, bool p)
    {
      SetConnectedDeviceChange(e, p);
    }


    #endregion


    #region IConnectedDevicesManager Members

    public uint SiteNumber { get { return siteId; } set { siteId = value; } }

    public virtual async Task UpdateInfoAsync(bool isTurningModemOn = false)
    {
      // Only query when connected and not resetting
      if (this.HasLogger() && Logger.IsConnected && !Logger.IsResetting)
        await UpdateInfoAsync(Logger.QueryEquipInfo(), isTurningModemOn);
    }
    
    public virtual async Task UpdateInfoAsync(ConnectedEquipmentInfo info, bool isTurningModemOn = false)
    {
      // Are we connected?
      if((LoggerModel)info.LoggerInfo.Model != LoggerModel.None)
      {
        // Update GppiCom
        if (GetPrimaryConnection() == null || GetPrimaryConnection()._GppiSV != null)
        {
          Logger.SetGppiCom(GetPrimaryConnection()?._GppiSV);
        }
        // Update Logger Info
        if (this.HasLogger() && Logger.IsConnected) { await Logger.UpdateInfoAsync(info); }
      }
      else Logger.Dispose();

      // Check for IPack
      if (Logger != null && (Logger.Descriptor.IPackPresent || ((IPackModel)info.iPackInfo.Model != IPackModel.None && Logger != null)))
      {
        if (IPack == null)
          IPack = new IPackManager(GetPrimaryConnection()._GppiSV, SiteNumber);

        // Update IPack Info
        await IPack.UpdateInfoAsync(info);
        // This runs after IPack.UpdateInfoAsync, so the status is read against the descriptor just
        // refreshed.
        await QueryIPackStatusAsync();

        bool running = IPack.Descriptor.RunState != IPackModemRunState.ModemOff;
        // Notify unless the modem is being turned on
        if (!isTurningModemOn)
        {
          // When turning the modem on, the change notice is suppressed because the run state read
          // here may still be ModemOff.
          SetIPackConnectionChanged(true, running);
        }
      }

      // Check IPack
      else
      {        
        if (IPack != null)
        {
          // The notice is raised only on the transition from present to absent, not on every
          // refresh without an iPack.
          IPack = null;
          SetIPackConnectionChanged(false, false);
        }
      }
      // Update info
      SetConnectedDeviceUpdate(info);
    }

    /// <summary>
    /// When a logger is present, the command always goes through the logger and only if its iPack
    /// is present. A standalone iPack is used only when there is no logger.
    /// </summary>
    public virtual async Task TurnOnIPackAsync(bool forceSendCmd = false)
    {
      if (this.HasLogger())
      {
        if (this.IPackPresent())
        {
          await Logger.TurnOnIPackAsync(forceSendCmd);
        }
      }
      else
      {
        if (this.HasIPack())
        {
          await IPack.TurnOnIPackAsync(forceSendCmd);
        }
      }
    }


    public AutomationManager Automation { get { return automation; } set { automation = value; } }

    public string InUseBy { get { return inUse; } set { inUse = value; } }

    public void StartAutomation(ISymPROSite site, string databaseExtension, string rawFileSearch)
    {
      // Only create one automation
      if (Automation == null)
      {
          Automation = new AutomationManager(site);
          Automation.AutomationCompleted += () =>
          {
            // The field is cleared before the message is sent, so a handler of that message can
            // start a new automation.
            Automation = null;
            // Tell navigation to reset single file import button text
            Messenger.Default.Send(MessengerType.ResetSingleImportButtonText);
          };
          Automation.ImportStarted += (sender, e) => OnImportStarted();
          Automation.ImportStopped += (sender, e) => OnImportStopped();
          Automation.Configure(databaseExtension, rawFileSearch); 
      }
    }

    public virtual async Task QueryIPackStatusAsync()
    {
      // Are we connected?
      if(IPack != null)
      {
        // A logger that is not authenticated falls through to the standalone branch, and that
        // branch also requires that there is no logger. So an unauthenticated logger gets no
        // status query at all.
        if (this.HasLogger() && Logger.Descriptor.Authenticated && IPack.Descriptor != null)
        {
          // IPack attached to Logger?
          if(this.IPackPresent())
          {
            var status = await Logger.QueryIPackStatusAsync();
            // An empty status is dropped, so the descriptor keeps its last real status.
            if(!status.Equals(Belmeto.Logger.Communication.SymphoniePro.Payloads.IPackStatus.Empty))
            {
              IPack.Descriptor.AddIPackStatus(status);
            }
          }
        }
        else if (this.HasIPack() && !this.HasLogger() && ConnectionStatus == ConnectionStatus.Active)
          await IPack.QueryIPackStatusAsync();   
      }
    }

    
    #endregion

    private void SetConnectedDeviceChange(bool e, bool p)
    {
      CachedConnectionChanged?.Invoke(e, p);
    }
    
    private void SetConnectedDeviceUpdate(ConnectedEquipmentInfo e)
    {
      ConnectedDevicesUpdated?.Invoke(this, e);
    }
    
    private void SetIPackConnectionChanged(bool e, bool p)
    {
      IPackConnectionChanged?.Invoke(this, e, p);
    }

    private void SetFirmwareProgress(uint? e, bool p, bool t)
    {
      FirmwareProgress?.Invoke(e, p, t);
    }

    private void SetFirmwareStatusUpdate(string e, bool p)
    {
      FirmwareStatusUpdate?.Invoke(e, p);
    }

    private void SetIsUpdatingFirmwareChanged(bool e)
    {
      SetIsUpdatingFirmware(e);
      IsUpdatingFirmwareChanged?.Invoke(e);
    }
    
    #region Methods (Public)
        

    /// <summary>
    /// Updates the logger or iPack firmware from a file.
    /// </summary>
    /// <param name="filePath">The file path.</param>
    /// <param name="isAutomated">true if automated, false otherwise</param>
    /// <param name="isIPack">if set to <c>true</c> [is i pack].</param>
    /// <returns></returns>
    public virtual async Task<bool> UpdateFirmwareAsync(string filePath, bool isAutomated, bool isIPack = false)
    {
      // Initialize FW Updater
      SetIsUpdatingFirmware(true);

      // Determine if we're updating the iPack or Logger
      var currentFirmwareVersion = isIPack ? IPack.Descriptor.FirmwareVersion : Logger.Descriptor.FirmwareVersion;

      // Determine type of update
      var result = await firmware.FirmwareBeginUpgradeAsync(filePath, isAutomated, isIPack, currentFirmwareVersion);

      // Outcome
      SetErrorUpdatingFirmware(result);
      // The message is kept only on failure. A success leaves the previous message in place.
      if (ErrorUpdatingFirmware)
        SetErrorUpdatingFirmwareMessage(firmware.ErrorMessage);

      return ErrorUpdatingFirmware;

    }

    /// <summary>
    /// Updates the logger or iPack firmware from a firmware file.
    /// </summary>
    /// <param name="firmwareFile"></param>
    /// <param name="isAutomated"></param>
    /// <param name="isIPack"></param>
    /// <returns></returns>
    public virtual async Task<bool> UpdateFirmwareAsync(FirmwareFile firmwareFile, bool isAutomated, bool isIPack = false)
    {
      // Initialize FW Updater
      SetIsUpdatingFirmware(true);

      // Determine if we're updating the iPack or Logger
      var currentFirmwareVersion = isIPack ? IPack.Descriptor.FirmwareVersion : Logger.Descriptor.FirmwareVersion;

      // Determine type of update
      var result = await firmware.FirmwareBeginUpgradeAsync(firmwareFile, isAutomated, isIPack, currentFirmwareVersion);

      // Outcome
      SetErrorUpdatingFirmware(result);
      if (ErrorUpdatingFirmware)
        SetErrorUpdatingFirmwareMessage(firmware.ErrorMessage);

      return ErrorUpdatingFirmware;

    }

    /// <summary>
    /// Registers a new device connection for the site and updates the primary connection.
    /// </summary>
    public async Task AddConnectionTypeAsync(SiteInfo siteInfo)
    {
      // Create a new device connection container
      var pcon = new DeviceConnection(siteInfo);

      // Hook up communication events
      if (ActiveConnections.All(x => x._GppiSV != pcon._GppiSV))
      {
        // Each handler is removed before it is added, so a _GppiSV that was once registered and then
        // removed does not deliver each event twice.
        pcon._GppiSV.GotFlit -= BusinessLayer.Context.gppi_GotFlit;
        pcon._GppiSV.GotFlit += BusinessLayer.Context.gppi_GotFlit;
        pcon._GppiSV.GotBadBytes -= BusinessLayer.Context.gppi_GotBadBytes;
        pcon._GppiSV.GotBadBytes += BusinessLayer.Context.gppi_GotBadBytes;
        pcon._GppiSV.SentFlit -= BusinessLayer.Context.gppi_SentFlit;
        pcon._GppiSV.SentFlit += BusinessLayer.Context.gppi_SentFlit;
        pcon._GppiSV.ErrorMessage -= BusinessLayer.Context.gppi_ErrorMessage;
        pcon._GppiSV.ErrorMessage += BusinessLayer.Context.gppi_ErrorMessage;

        // Register the connection
        ActiveConnections.Add(pcon);
        // Raised only when the list goes from empty to one link. After every link has been
        // removed, the next link added raises it again.
        if (ActiveConnections.Count.Equals(1)) { OnFirstConnectionEstablished();}
        // Update primary connection type info and descriptor if it has an IPack
        await UpdatePrimaryConnectionAsync();

        // Is the tunnelled site connected or in use?
        if (IsTunnelConnected(siteInfo, pcon)) { ConnectionStatus = ConnectionStatus.Active; }
        else
        if (IsTunnelInUse(siteInfo, pcon)) { ConnectionStatus = ConnectionStatus.InUse; InUseBy = siteInfo.Info.InUseBy;}
      }
    }

    private bool IsTunnelConnected(SiteInfo siteInfo, DeviceConnection pcon)
    {
      return pcon.Protocol == ConnectionProtocol.Tunnel 
      && this.PrimaryConnectionType == ConnectionProtocol.Tunnel && siteInfo.Info.Status == Belmeto.Logger.Communication.ConnectionStatus.Active;
    }

    private bool IsTunnelInUse(SiteInfo siteInfo, DeviceConnection pcon)
    {
      return pcon.Protocol == ConnectionProtocol.Tunnel 
      && this.PrimaryConnectionType == ConnectionProtocol.Tunnel && siteInfo.Info.Status == Belmeto.Logger.Communication.ConnectionStatus.InUse;
    }


    /// <summary>
    /// Sets found when the connection is the current primary connection.
    /// </summary>
    private void CheckPrimaryConnection(DeviceConnection connection, ref bool found)
    {
      if (connection == GetPrimaryConnection()) found = true;
    }

    /// <summary>
    /// Selects the primary connection among the active connections.
    /// </summary>
    internal async Task UpdatePrimaryConnectionAsync()
    {
      bool found = false;
      // CheckPrimaryConnection sets found when any active connection qualifies. The loop below
      // reads found, so this pass must run first.
      ActiveConnections.ForEach(connection => CheckPrimaryConnection(connection, ref found));
      // Second pass picks the primary. Any Usb link always wins. Otherwise the first link is
      // activated when CheckPrimaryConnection found nothing. Each later link is activated only if
      // the current primary is of a lower rank in the order Usb, Wifi, Inetra, RFMessageEngine,
      // Tunnel, TcpIn. Several links can be activated in turn, so the last one that qualifies
      // is primary.
      foreach (var pcon in ActiveConnections)
      {
        if (pcon.Protocol == ConnectionProtocol.Usb || !found)
        {
          await ActivateConnectionAsync(pcon);
          found = true;
        }
        else if (pcon.Protocol == ConnectionProtocol.Wifi && PrimaryConnectionType != ConnectionProtocol.Usb) 
          await ActivateConnectionAsync(pcon);
        else if (pcon.Protocol == ConnectionProtocol.Inetra && PrimaryConnectionType != ConnectionProtocol.Usb && 
        PrimaryConnectionType != ConnectionProtocol.Wifi) 
          await ActivateConnectionAsync(pcon);
        else if (pcon.Protocol == ConnectionProtocol.RFMessageEngine && PrimaryConnectionType != ConnectionProtocol.Inetra && 
        PrimaryConnectionType != ConnectionProtocol.Wifi && PrimaryConnectionType != ConnectionProtocol.Usb) 
          await ActivateConnectionAsync(pcon);
        else if (pcon.Protocol == ConnectionProtocol.Tunnel && PrimaryConnectionType != ConnectionProtocol.RFMessageEngine && 
        PrimaryConnectionType != ConnectionProtocol.Inetra && PrimaryConnectionType != ConnectionProtocol.Wifi && 
        PrimaryConnectionType != ConnectionProtocol.Usb) 
          await ActivateConnectionAsync(pcon);
        else if (pcon.Protocol == ConnectionProtocol.TcpIn && PrimaryConnectionType != ConnectionProtocol.Tunnel && 
        PrimaryConnectionType != ConnectionProtocol.RFMessageEngine && PrimaryConnectionType != ConnectionProtocol.Inetra && 
        PrimaryConnectionType != ConnectionProtocol.Wifi && PrimaryConnectionType != ConnectionProtocol.Usb) 
          await ActivateConnectionAsync(pcon);
      }
    }
    
    

    /// <summary>
    /// Every activation rebinds the logger and iPack to this link's _GppiSV and builds a fresh
    /// FirmwareUpdateManager. A firmware run in progress on the old manager no longer reports
    /// through this class.
    /// </summary>
    internal virtual async Task ActivateConnectionAsync(DeviceConnection pcon)
    {
      //
      // Set new connection protocol & device handle
      //
      SetPrimaryConnection(pcon);
      PrimaryConnectionType = pcon.Protocol;
      if (this.HasIPack())
        IPack.SetGppiCom(GetPrimaryConnection()._GppiSV);
      if (this.HasLogger())
        Logger.SetGppiCom(GetPrimaryConnection()._GppiSV);
      ConnectionStatus = ConnectionStatus.Active;

      // Name
      SetDeviceName(GetPrimaryConnection()._DeviceName);
      // Type
      SetConnectionType(GetPrimaryConnection().Protocol);
      // ID
      SetConnectionId(GetPrimaryConnection()._ConnectionId);
      // Handle
      SetDeviceHandle(GetPrimaryConnection()._DeviceHandle);
      // Firmware updater
      SetFirmwareManager(new FirmwareUpdateManager(GetPrimaryConnection()._GppiSV, pcon.SiteInfo.Info.EquipmentInfo.SiteNumber));
      // Removing before adding keeps one handler per event on the new manager, even if the handler
      // is already attached.
      GetFirmwareManager().IsUpdatingFWChanged -= SetIsUpdatingFirmwareChanged;
      GetFirmwareManager().IsUpdatingFWChanged += SetIsUpdatingFirmwareChanged;
      GetFirmwareManager().FirmwareProgress -= SetFirmwareProgress;
      GetFirmwareManager().FirmwareProgress += SetFirmwareProgress;
      GetFirmwareManager().FirmwareStatusUpdate -= SetFirmwareStatusUpdate;
      GetFirmwareManager().FirmwareStatusUpdate += SetFirmwareStatusUpdate;
      // Update the device info
      await UpdateInfoAsync(pcon.SiteInfo.Info.EquipmentInfo);
    

    }

    

    /// <summary>
    /// Removes all connections with the specified protocol.
    /// </summary>
    /// <param name="protocol">The protocol of the connections to remove.</param>
    /// <returns>The number of connections remaining</returns>
    public virtual async Task<int> RemoveConnectionTypeAsync(ConnectionProtocol protocol)
    {
      // Remove all connections of this protocol
      ActiveConnections.RemoveAll(x => x.Protocol == protocol);    

      // Update primary connection type info and descriptor if it has an IPack
      await UpdatePrimaryConnectionAsync();

      // If the primary connection is gone we must reset everything
      if(ActiveConnections.Count == 0)
      {
        Logger.Dispose();
        // Dispose is followed by clearing IsResetting, so the next UpdateInfoAsync(bool) is not
        // blocked by an earlier reset.
        Logger.IsResetting = false;

        // Reset the connection status
        ConnectionStatus = ConnectionStatus.Disconnected;

        // No active connections, so set to null
        SetPrimaryConnection(null);
      }

      // Return the remaining active connections
      return ActiveConnections.Count;
    }

    #endregion

    /// <summary>
    /// Releases references to used resources
    /// </summary>
    public void Dispose()
    {
      // The logger and iPack are disposed, but event subscriptions and any running automation are
      // left as they are.
      logger?.Dispose();
      IPack?.Dispose();
    }

    #region Methods (IImportFileTracking)
    //
    // Methods (IImportFileTracking)
    //

    /// <summary>
    /// Claims Connection Use
    /// </summary>
    /// <returns></returns>
    public async Task<bool> ClaimConnectionUseAsync()
    {
      // The claiming status is sent before validation, so it also goes out when the claim returns
      // false.
      GalaSoft.MvvmLight.Messaging.Messenger.Default.Send(App.GetUIString("ConnectionAvailabilityClaiming", false), MessengerType.RemoteStatusChanged);
      if(IsTunnelConnectionValid)
      {
        ISiteConnector sitecon = null;
        foreach (ISiteConnectorCollection parent in ConnectedDevicesManager.Gateways.SiteConnectorCollections)
        {
          sitecon = parent.SiteConnectors.FirstOrDefault(x => x.DeviceHandle.Equals(GetPrimaryConnection()._DeviceHandle));
          // Only one remote site will have this device
          if(sitecon != null) { break; }
        }
        // Returns true even when no site connector matched the handle, since only
        // IsTunnelConnectionValid decides failure.
        if(sitecon != null) { await sitecon.OpenConnectionAsync(); }
      }
      else
      {
        return false;
      }

      // Claiming was successful
      return true;
    }

    /// <summary>
    /// Releases Connection Use
    /// </summary>
    public void ReleaseConnectionUse()
    {
      // Release connection
      if(IsTunnelConnectionValid)
      {      
        ISiteConnector sitecon = null;
        foreach (ISiteConnectorCollection parent in ConnectedDevicesManager.Gateways.SiteConnectorCollections)
        {
          sitecon = parent.SiteConnectors.FirstOrDefault(x => x.DeviceHandle.Equals(GetPrimaryConnection()._DeviceHandle));
          if(sitecon != null) { break; }
        }
        // Only one remote site will have this device
        if(sitecon != null) { sitecon.CloseConnection(); }
      }
    }
    #endregion

    private void OnFirstConnectionEstablished()
    {
      FirstConnectionEstablished?.Invoke(this, new EventArgs());
    }
  }
}
