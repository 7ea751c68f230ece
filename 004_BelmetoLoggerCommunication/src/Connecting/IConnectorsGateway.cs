/*
 * Contract for a source of site connectors: it exposes every connector as one flat sequence and
 * also groups them into site connector collections held in an observable list, with events for
 * connector state changes and for collections being added or removed. The collection list has a
 * setter, so the whole list can be replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Belmeto.Logger.Communication.Connecting
{
    public interface IConnectorsGateway
    {
        event EventHandler<ISiteConnector>                   SiteConnectorEquipmentChanged;
        event EventHandler<ISiteConnector>                   SiteConnectorAvailable;
        event EventHandler<ISiteConnector>                   SiteConnectorInUse;
        event EventHandler<ISiteConnector>                   SiteConnectorActive;
        event EventHandler<ISiteConnector>                   SiteConnectorDisconnected;
        event EventHandler<IList<ISiteConnectorCollection>> SiteConnectorCollectionAdded;
        event EventHandler<IList<ISiteConnectorCollection>> SiteConnectorCollectionRemoved;

        IEnumerable<ISiteConnector>                     SiteConnectors           { get; }
        ObservableCollection<ISiteConnectorCollection>  SiteConnectorCollections { get; set; }
    }
}
