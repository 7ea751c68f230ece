using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// A firmware image read from disk: the fields of its 32-byte header, the whole file and a
    /// function that reads the file again (with or without the header).
    /// </summary>
    public class FirmwareFile
    {
        public string FullPath { get; set; }
        public string Name { get; set; }
        public byte FileFormatNumber { get; set; }
        public string VersionName { get; set; }
        public uint VersionNumber { get; set; }
        public HardwareTargetT HardwareTarget { get; set; }
        public bool IsLogger { get; set; }
        public bool CanBeRemotelyInstalled { get; set; }
        public uint ImageLength { get; set; }
        public uint Length { get; set; }
        public ushort CyclicRedundancyCheck { get; set; }
        public byte[] AllBytes { get; set; }
        public Func<bool, byte[]> GetFileHeaderBytesFunc { get; set; }
    }
}
