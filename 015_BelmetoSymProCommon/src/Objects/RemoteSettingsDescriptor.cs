using System;

namespace Belmeto.SymProCommon.Objects
{
    /// <summary>
    /// How a site is reached remotely: connection mode, destination host, PIN and download options.
    /// </summary>
    [Serializable()]
    public class RemoteSettingsDescriptor
    {
        public short RemoteMode { get; set; }
        public string DestinationHost { get; set; }
        public string PhoneNumber { get; set; }
        public uint? Pin { get; set; }
        public bool KeepAlive { get; set; }
        public bool SkipDownload { get; set; }
    }
}
