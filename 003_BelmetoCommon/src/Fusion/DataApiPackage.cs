/*
 * Shape of one package catalog entry, filled by deserializing the catalog response; JSON names
 * must match these property names exactly.
 */
using System;

namespace Belmeto.Common.Fusion
{
    public class DataApiPackage
    {
        public int SiteNumber { get; set; }
        public DateTime PackageTimestamp { get; set; }
        public int PackageNumber { get; set; }
        public int LoggerSerialNumber { get; set; }
        public byte[] FileName { get; set; }
        public byte[] RldFileBytes { get; set; }
}
}
