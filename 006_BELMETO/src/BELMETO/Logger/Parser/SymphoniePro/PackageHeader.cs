/*
 * Holds a package's fixed-size header, read from bytes at set offsets and written back by ToBytes
 * with a CRC in front. Reading and writing share one layout that depends only on the spec version,
 * which changes the width of the final Revision field. The time stamp keeps whole seconds only.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class PackageHeader
    {
        private DateTime _timeStamp;

        /// <summary>
        /// Leaves every field at its default, so callers must set the fields before calling
        /// ToBytes.
        /// </summary>
        public PackageHeader(byte specVersion)
        {
            SpecVersion = specVersion;
        }

        /// <summary>
        /// Fields sit at fixed offsets from start. Bytes 0–1 hold the CRC and byte 2 the class/type
        /// byte; both are left for ToBytes to write.
        /// </summary>
        public PackageHeader(byte specVersion, byte[] bytes, int start)
        {
            SpecVersion = specVersion;
            FileLength = Conversion.FourByteToUInt(bytes, start + 3);
            BigCrc = Conversion.TwoByteToUShort(bytes, start + 7);
            Source = Conversion.FourByteToUInt(bytes, start + 9);
            TimeStamp = Conversion.FourByteToDate(bytes, start + 13);
            Address = Conversion.FourByteToUInt(bytes, start + 17);
            SequenceNumber = Conversion.FourByteToUInt(bytes, start + 21);
            ComponentType = bytes[start + 25];
            // Reads 2 bytes at start + 26 before spec 2 and 4 bytes from spec 2 on, which gives
            // the 28- and 30-byte header sizes.
            Revision = SpecVersion < 2 ? Conversion.TwoByteToUShort(bytes, start + 26) : Conversion.FourByteToUInt(bytes, start + 26);
        }

        public byte SpecVersion { get; set; }

        public int Size => SpecVersion >= 2 ? Package.HEADER_SIZE_REV2 : Package.HEADER_SIZE_REV1;

        public uint FileLength { get; set; }

        public ushort BigCrc { get; set; }

        public uint Source { get; set; }

        public DateTime TimeStamp
        {
            get
            {
                return _timeStamp;
            }

            set
            {
                // Keeps only year through second, so 12:30:45.678 is stored as 12:30:45. The
                // rebuilt value also has an unspecified DateTimeKind, which drops any Utc or Local
                // marking.
                _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
            }
        }

        public uint Address { get; set; }

        public uint SequenceNumber { get; set; }

        public byte ComponentType { get; set; }

        // Originally 2 bytes now four, remains unsigned
        public uint Revision { get; set; }

        public byte[] ToBytes()
        {
            // The buffer is 28 or 30 bytes depending on the spec version. Bytes 0 and 1 stay zero
            // until the CRC is written last.
            var retval = new byte[Size];

            var classAndType = new ElementClassAndTypeByte(RawFileReader.ElementClass.PackageElement, SpecVersion);
            // Byte 2 is built from the package element class together with SpecVersion.
            retval[2] = classAndType.ByteValue;

            Conversion.UIntToBytes(FileLength).CopyTo(retval, 3);
            Conversion.UShortToBytes(BigCrc).CopyTo(retval, 7);
            Conversion.UIntToBytes(Source).CopyTo(retval, 9);
            Conversion.DateToBytes(TimeStamp).CopyTo(retval, 13);
            Conversion.UIntToBytes(Address).CopyTo(retval, 17);
            Conversion.UIntToBytes(SequenceNumber).CopyTo(retval, 21);
            retval[25] = ComponentType;

            if (SpecVersion < 2)
            {
                // Before spec 2 only the low 16 bits of Revision are written, so a value above
                // 65535 is truncated here.
                Conversion.UShortToBytes((ushort)Revision).CopyTo(retval, 26);
            }
            else
            {
                Conversion.UIntToBytes(Revision).CopyTo(retval, 26);
            }

            // CRC
            var twoBytes = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(retval, 2, Size - 1));
            // The CRC is computed from index 2 onward, as passed to CalculateCrc, so it must run
            // after every other field is in place. Index 1 of BitConverter's output goes to byte
            // 0, which on a little-endian machine stores the value high byte first.
            retval[0] = twoBytes[1];
            retval[1] = twoBytes[0];

            return retval;
        }
    }
}
