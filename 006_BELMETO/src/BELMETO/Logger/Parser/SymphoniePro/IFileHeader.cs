using System;
using static Belmeto.Logger.Parser.SymphoniePro.FileHeader;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    public interface IFileHeader
    {
        Byte StructRevision { get; }

        PackageFileFormat Format { get; set; }

        uint Source { get; }

        DateTime TimeStamp { get; set; }

        /// <summary>
        /// The logger's time when it wrote the package; no data point is later.
        /// </summary>
        DateTime LoggerTime { get; }

        uint SequenceNumber { get; set; }

        Byte ComponentType { get; }

        uint SiteNumber { get; set; }

        Byte[] SecureBlock { get; }

        ushort Crc { get; set; }

        bool CrcPassed { get; }

        Byte FileHeaderLength { get; }

        byte[] ToBytes();

        /// <summary>
        /// The time zone offset in hours is used to build the name.
        /// </summary>
        String GetFileName(double timeZoneOffset);
    }
}
