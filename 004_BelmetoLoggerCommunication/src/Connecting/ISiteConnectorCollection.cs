/*
 * Contract for a named group of site connectors that connects and disconnects as a unit. The group
 * reports its own lifecycle through ConnectionState and ConnectionStateChanged, raises the same
 * per-connector events the gateway declares, and publishes debug messages as logging events.
 */
using System;
using System.Collections.Generic;
using Belmeto.Common;

namespace Belmeto.Logger.Communication.Connecting
{
    public interface ISiteConnectorCollection
    {
        event EventHandler<CollectionConnectionStateChangedEventArgs>                   ConnectionStateChanged;
        event EventHandler<ISiteConnector>                                              SiteConnectorEquipmentChanged;
        event EventHandler<ISiteConnector>                                              SiteConnectorAvailable;
        event EventHandler<ISiteConnector>                                              SiteConnectorActive;
        event EventHandler<ISiteConnector>                                              SiteConnectorInUse;
        event EventHandler<ISiteConnector>                                              SiteConnectorDisconnected;
        event EventHandler<LoggingEventArgs>                                            DebugMessageAvailable;

        string                     Name            { get; set; }
        string                     Version         { get; }
        IList<ISiteConnector>      SiteConnectors  { get; }
        SiteConnectorCollectionState ConnectionState { get; }
        
        void Connect();
        void Disconnect();
    }
    
    /// <summary>
    /// Lifecycle of a whole collection, kept apart from a single connector's ConnectionStatus;
    /// Unknown is the first member and so the default value (0) of an unset field.
    /// </summary>
    public enum SiteConnectorCollectionState
    {
        Unknown,
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        Ready
    }
}
