/*
 * Discovers the logger connections reported by an ISymComBridge and exposes each one as a site
 * connector. Reading SiteConnectors builds the list on first use: the bridge is asked for
 * connections one at a time, and each connection's display name is read. A connector with a usable
 * name is configured, subscribed to and opened. The collection then relays each connector's status
 * changes as its own per-status events. Every bridge request first raises CommandSent with a label
 * for the call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Belmeto.Common;
using Belmeto.Logger.Communication.Connecting;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    #region ''' <summary>  Collection of logger connections.  '''<para />''' <remarks /> </summary>

    /// <summary>
    /// Implements ISiteConnectorCollection on top of the bridge, which is fixed at construction and
    /// used for all discovery calls.
    /// </summary>
    public class MonitorSiteConnectorsCollection : ISiteConnectorCollection
    {
        #region ' Fields

        private readonly string _version = string.Empty;

        private readonly ISymComBridge _symComAccess;
        private IList<ISiteConnector> _siteConnectors;

        private SiteConnectorCollectionState _connectionState;
        private string _name;

        #endregion

        #region ' Constructors

        /// <summary> Initializes a new instance of the <see cref="MonitorSiteConnectorsCollection" /> class.</summary>
        public MonitorSiteConnectorsCollection()
            : this(symComAccess: new DefaultSymComBridge())
        {
            // The chained constructor has already set Ready, so an instance made this way ends up
            // Unknown, while one given a bridge directly stays Ready.
            this._connectionState = SiteConnectorCollectionState.Unknown;
        }


        /// <summary> Initializes a new instance of the <see cref="MonitorSiteConnectorsCollection" /> class.</summary>
        /// <param name="symComAccess"> </param>
        internal MonitorSiteConnectorsCollection(ISymComBridge symComAccess)
        {
            // Every bridge call in BuildSiteConnectors and ReadConnectorAddress goes through this
            // instance.
            this._symComAccess = symComAccess;
            this._connectionState = SiteConnectorCollectionState.Ready;
        }

        #endregion

        #region SiteConnectorCollection Methods

        #region ' Connect/Disconnect
        public void Connect()
        {
        }
        public void Disconnect()
        {
        }
        #endregion

        #region SiteConnectorCollection Properties

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public string Version
        {
            get { return this._version; }
        }

        public SiteConnectorCollectionState ConnectionState
        {
            get { return this._connectionState; }
        }

        public IList<ISiteConnector> SiteConnectors
        {
            // The list is built only on the first read and cached after that. That first read
            // performs the bridge calls and opens every connector, and later reads return the same
            // list object without checking for new connections.
            get { return this._siteConnectors ?? (this._siteConnectors = this.BuildSiteConnectors()); }
        }

        #endregion

        #region " Events

        /// <summary>
        /// Occurs when [connection state changed].
        /// </summary>
        public event EventHandler<CollectionConnectionStateChangedEventArgs> ConnectionStateChanged;

        public event EventHandler<ISiteConnector> SiteConnectorEquipmentChanged;

        /// <summary>
        /// Occurs when [site connector available].
        /// </summary>
        public event EventHandler<ISiteConnector> SiteConnectorAvailable;

        /// <summary>
        /// Occurs when [site connector active].
        /// </summary>
        public event EventHandler<ISiteConnector> SiteConnectorActive;

        /// <summary>
        /// Occurs when [site connector in use].
        /// </summary>
        public event EventHandler<ISiteConnector> SiteConnectorInUse;

        /// <summary>
        /// Occurs when [site connector disconnected].
        /// </summary>
        public event EventHandler<ISiteConnector> SiteConnectorDisconnected;

        /// <summary>
        /// Occurs when [command sent].
        /// </summary>
        public event EventHandler<string> CommandSent;

        #endregion

        #endregion

        #region ' Info

        private IList<ISiteConnector> BuildSiteConnectors()
        {
            var siteConnectors = new List<ISiteConnector>();
            // result starts at 0 so the loop runs at least once; deviceNumber and protocol are
            // filled in by reference on each call.
            uint result = 0, deviceNumber = 0;
            bool firstTime = true;
            byte protocol = 0;
            // Reading stops at the first nonzero result from GetNextConnection. Each zero result adds at
            // most one connector, so the loop depends on the bridge eventually returning a nonzero
            // value.
            while (result == 0u)
            {
                this.OnCommandSentInfo(message: ResourceStrings.GetString(192432691));
                result = _symComAccess.GetNextConnection(ref protocol, ref deviceNumber, firstTime);
                // Enum.Parse accepts the numeric text of the byte, so any protocol value maps to a
                // ConnectionProtocol. This parse also runs on the final call that ends the loop.
                var inputProtocol = (ConnectionProtocol) Enum.Parse(typeof(ConnectionProtocol), protocol.ToString());
                if (result == 0u)
                {
                    // Only the first GetNextConnection call passes true. Every later call passes false,
                    // which continues the enumeration from that first call.
                    firstTime = false;
                    string strDeviceName = string.Empty;
                    // A SymComException from the name lookup leaves the name empty, so that
                    // connection is skipped and discovery goes on with the next one.
                    try
                    {
                        strDeviceName = this.ReadConnectorAddress(eConnectionProtocol: inputProtocol, dwSiteId: deviceNumber);
                    }
                    catch (SymComException)
                    {
                    }

                    // Only connections whose name has non-whitespace text get a connector, so the
                    // list may hold fewer entries than the bridge reported.
                    if (!string.IsNullOrWhiteSpace(strDeviceName))
                    {
                        var connector = new BelmetoComSiteConnector(strDeviceName);

                        connector.SetProtocol(inputProtocol);
                        connector.SetConnectionId(deviceNumber);

                        // The handler is attached before OpenConnection, so a status change raised
                        // while opening is still forwarded.
                        connector.ConnectionStatusChanged += this.OnSiteConnectionStateChanged;
                        connector.OpenConnection();

                        siteConnectors.Add(connector);
                    }
                }
            }

            return siteConnectors;
        }

        /// <summary>
        /// Occurs when [debug message available].
        /// </summary>
        public event EventHandler<LoggingEventArgs> DebugMessageAvailable;

        /// <summary>
        /// Called when [on site connection state changed].
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="status"> The status. </param>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="status" /> is not a known value.</exception>
        private void OnSiteConnectionStateChanged(object sender, ConnectionStatus status)
        {
            // Each status the connector reports is relayed with the connector itself as the event
            // argument and this collection as the sender.
            switch (status)
            {
                case ConnectionStatus.Unavailable:
                    SiteConnectorDisconnected?.Invoke(this, (ISiteConnector) sender);
                    break;
                case ConnectionStatus.Available:
                    SiteConnectorAvailable?.Invoke(this, (ISiteConnector) sender);
                    break;
                case ConnectionStatus.Active:
                    SiteConnectorActive?.Invoke(this, (ISiteConnector) sender);
                    break;
                case ConnectionStatus.InUse:
                    SiteConnectorInUse?.Invoke(this, (ISiteConnector) sender);
                    break;
                // Connecting raises no event, and any status not listed here throws.
                case ConnectionStatus.Connecting:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status), actualValue: status, message: null);
            }
        }

        private void OnCommandSentInfo(string message)
        {
            this.CommandSent?.Invoke(this, message);
        }

        #region ' Protocol Access

        internal string ReadConnectorAddress(ConnectionProtocol eConnectionProtocol, uint dwSiteId)
        {
            // An 80-character NUL-filled buffer is passed by reference so the bridge can write the
            // name into it.
            var siteDisplayName = new string(c: '\0', count: 80);

            this.OnCommandSentInfo(message: "SMGetSiteName");
            uint Status = _symComAccess.MakeDevName((uint) eConnectionProtocol, dwSiteId, ref siteDisplayName);
            // A nonzero status is turned into a SymComException that carries the status code;
            // BuildSiteConnectors catches it.
            if (Status != 0u)
                throw new SymComException("SMGetSiteName", null, Status);

            // The name is cut at the first NUL, so "ABC" followed by NULs gives "ABC". The
            // returned text must contain a NUL, or IndexOf gives -1 and Substring throws.
            return siteDisplayName.Substring(startIndex: 0, length: siteDisplayName.IndexOf(value: '\0'));
        }

        #endregion

        #endregion

        #region " Debug Methods

        /// <summary>
        /// Wraps the message and exception into LoggingEventArgs and raises DebugMessageAvailable,
        /// which does nothing if no handler is attached.
        /// </summary>
        internal void LogError(string message, Exception ex)
        {
            this.RaiseDebugMessage(args: new LoggingEventArgs(message: message, exception: ex));
        }

        internal void RaiseDebugMessage(LoggingEventArgs args)
        {
            this.DebugMessageAvailable?.Invoke(this, args);
        }

        #endregion

    }
    #endregion
}
