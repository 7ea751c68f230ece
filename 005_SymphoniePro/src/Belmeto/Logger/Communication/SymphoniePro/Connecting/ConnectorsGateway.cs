using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Communication.Connecting;
using Belmeto.Logger.Communication.SymphoniePro.Tunnel;

namespace Belmeto.Logger.Communication.SymphoniePro.Connecting
{
    /// <summary>
    /// Joins the site connector collections (device library, tunnels) into one source: it lists
    /// their connectors and passes their events on. A collection added to
    /// SiteConnectorCollections is connected; a removed one stops reporting.
    /// </summary>
    public class ConnectorsGateway : IConnectorsGateway
    {
        private ObservableCollection<ISiteConnectorCollection> _siteConnectorCollections;

        public ConnectorsGateway()
        {
            SiteConnectorCollections = new ObservableCollection<ISiteConnectorCollection>();
        }

        public event EventHandler<ISiteConnector> SiteConnectorEquipmentChanged;
        public event EventHandler<ISiteConnector> SiteConnectorAvailable;
        public event EventHandler<ISiteConnector> SiteConnectorInUse;
        public event EventHandler<ISiteConnector> SiteConnectorActive;
        public event EventHandler<ISiteConnector> SiteConnectorDisconnected;
        public event EventHandler<IList<ISiteConnectorCollection>> SiteConnectorCollectionAdded;
        public event EventHandler<IList<ISiteConnectorCollection>> SiteConnectorCollectionRemoved;

        /// <summary>A site became available, with the ISymCom to reach it (tunnel sites).</summary>
        public event EventHandler<Monitor.SiteInfo> SiteConnectionAvailable;

        public event EventHandler<Monitor.SiteInfo> SiteConnectionDisconnected;

        public event EventHandler<Monitor.SiteInfo> SiteConnectionInUse;

        public IEnumerable<ISiteConnector> SiteConnectors
        {
            get { return SiteConnectorCollections.SelectMany(c => c.SiteConnectors).ToList(); }
        }

        public ObservableCollection<ISiteConnectorCollection> SiteConnectorCollections
        {
            get { return _siteConnectorCollections; }
            set
            {
                if (_siteConnectorCollections != null)
                {
                    _siteConnectorCollections.CollectionChanged -= OnCollectionsChanged;
                    foreach (var collection in _siteConnectorCollections)
                        Detach(collection);
                }

                _siteConnectorCollections = value ?? new ObservableCollection<ISiteConnectorCollection>();
                _siteConnectorCollections.CollectionChanged += OnCollectionsChanged;
                foreach (var collection in _siteConnectorCollections)
                    Attach(collection);
            }
        }

        private void OnCollectionsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                var removed = e.OldItems.Cast<ISiteConnectorCollection>().ToList();
                foreach (var collection in removed)
                    Detach(collection);
                SiteConnectorCollectionRemoved?.Invoke(this, removed);
            }

            if (e.NewItems != null)
            {
                var added = e.NewItems.Cast<ISiteConnectorCollection>().ToList();
                foreach (var collection in added)
                    Attach(collection);
                SiteConnectorCollectionAdded?.Invoke(this, added);
            }
        }

        private void Attach(ISiteConnectorCollection collection)
        {
            collection.SiteConnectorEquipmentChanged += OnEquipmentChanged;
            collection.SiteConnectorAvailable += OnAvailable;
            collection.SiteConnectorInUse += OnInUse;
            collection.SiteConnectorActive += OnActive;
            collection.SiteConnectorDisconnected += OnDisconnected;
            Task.Run(() => collection.Connect());
        }

        private void Detach(ISiteConnectorCollection collection)
        {
            collection.SiteConnectorEquipmentChanged -= OnEquipmentChanged;
            collection.SiteConnectorAvailable -= OnAvailable;
            collection.SiteConnectorInUse -= OnInUse;
            collection.SiteConnectorActive -= OnActive;
            collection.SiteConnectorDisconnected -= OnDisconnected;
        }

        private void OnEquipmentChanged(object sender, ISiteConnector connector)
        {
            SiteConnectorEquipmentChanged?.Invoke(this, connector);
        }

        private void OnAvailable(object sender, ISiteConnector connector)
        {
            SiteConnectorAvailable?.Invoke(this, connector);
            SiteConnectionAvailable?.Invoke(this, ToSiteInfo(sender, connector));
        }

        private void OnInUse(object sender, ISiteConnector connector)
        {
            SiteConnectorInUse?.Invoke(this, connector);
            SiteConnectionInUse?.Invoke(this, ToSiteInfo(sender, connector));
        }

        private void OnActive(object sender, ISiteConnector connector)
        {
            SiteConnectorActive?.Invoke(this, connector);
        }

        private void OnDisconnected(object sender, ISiteConnector connector)
        {
            SiteConnectorDisconnected?.Invoke(this, connector);
            SiteConnectionDisconnected?.Invoke(this, ToSiteInfo(sender, connector));
        }

        /// <summary>
        /// A tunnel site is reached through a SymComTunnel over its collection's tunnel client,
        /// as MonitorWithTunnel builds it; other connectors carry no ISymCom here.
        /// </summary>
        private static Monitor.SiteInfo ToSiteInfo(object collection, ISiteConnector connector)
        {
            var tunnelCollection = collection as TunnelSiteConnectorsCollection;
            return new Monitor.SiteInfo
            {
                Info = connector,
                SymCom = tunnelCollection != null ? new SymComTunnel(connector.Name, tunnelCollection.tunnelClient) : null
            };
        }
    }
}
