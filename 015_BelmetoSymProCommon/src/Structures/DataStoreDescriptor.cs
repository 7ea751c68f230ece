/*
 * Describes a data store by its site file identifier and remote settings.
 */
using System;
using System.Xml.Serialization;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.SymProCommon.Structures
{
    [Serializable()]
    public class DataStoreDescriptor : CommonDescriptor
    {
        public DataStoreDescriptor()
        {
            // Created up front so a fresh descriptor starts with non-null RemoteSettings.
            RemoteSettings = new RemoteSettingsDescriptor();
        }

        public string SiteFileIdentifier { get; set; }
        public RemoteSettingsDescriptor RemoteSettings { get; set; }
    }
}
