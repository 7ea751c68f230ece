using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    [Serializable]
    public class FileHeader : IFileHeader
    {
        /// <summary>
        /// The maximum structure revision of the file header that this component can interpret.
        /// </summary>
        public const byte MAX_STRUCTREVISION = 2;

        /// <summary>
        /// The maximum file header length this component can interpet (48 = 0x30).
        /// </summary>
        public const byte MAX_STRUCTHEADERLENGTH = 48;

        public enum PackageFileFormat
        {
            /// <summary>
            /// The raw format. The equivalent of the APP format.
            /// </summary>
            RAW = 0,

            /// <summary>
            /// Not used. Encryption without a file header indicated in this way is 
            /// assumed to be an "old file" and cannot be processed, period.
            /// </summary>
            ENCRYPTED = 1,

            /// <summary>
            /// The file is compressed.
            /// </summary>
            COMPRESSED = 2,

            /// <summary>
            /// The file is both compressed and encrypted.
            /// </summary>
            COMPRESSED_AND_ENCRYPTED = 3,

            /// <summary>
            /// The file is blank and is encrypted.
            /// </summary>
            ENCRYPTED_BLANK = 4,

            /// <summary>
            /// The file contains custom contents and is encrypted.
            /// </summary>
            ENCRYPTED_CUSTOM = 5
        }

        private DateTime _timeStamp;

        #region file header structure
        /*  file header structure - V2 ++ */
        /*  byte offset desc                   byte length */
        /*  ===========================================    */
        /*  0 structure revision (must be a 2) 1       */
        /*  1 file format id                 ** 1       */
        /*  2 package id                      ** 4       */
        /*  6 date/time stamp                 ** 4       */
        /*  10 sequence number                ** 4       */
        /*  14 component type                 ** 1       */
        /*  15 site number                    ** 4       */
        /*  19 secure block                   24     */                                         
        /*  43 reserved                       3      */                                         
        /*  46 crc                               ** 2       */
        #endregion

        /// <summary>
        /// A new file header that provides no special details.
        /// </summary>
        [Obsolete("Only used for testing")]
        public FileHeader()
        {
            // Mirrors the unknown-revision layout; StructRevision stays 0, so ToBytes throws for
            // this instance.
            Format = PackageFileFormat.RAW;
            Crc = 0;
            CrcPassed = true;
            Source = 0;
            TimeStamp = DateTime.MinValue;
            SequenceNumber = 0;
            ComponentType = 0;
            FileHeaderLength = 8;
            SecureBlock = new byte[24];
        }

        /// <summary>
        /// Creates the file header from a processed encrypted package.
        /// (process - seperate the encrypted header from the encrypted data - see SecureBlock class)
        /// </summary>
        /// <param name="bytes">The byte array format of a file with one of the file headers defined in this class.</param>
        public FileHeader(byte[] bytes)
        {
            // Allocated before the revision check so SecureBlock is never null; revision 1 and
            // unknown headers leave it all zero.
            SecureBlock = new byte[24];
            StructRevision = bytes[0];
            // Revision 1 is a 24-byte header with no site number or secure block; its CRC sits in
            // bytes 22-23.
            if (StructRevision == 1)
            {
                Format = (PackageFileFormat)bytes[1];
                Source = Conversion.FourByteToUInt(bytes, 2);
                TimeStamp = Conversion.FourByteToDate(bytes, 6);
                SequenceNumber = Conversion.FourByteToUInt(bytes, 10);
                ComponentType = bytes[14];
                Crc = Conversion.TwoByteToUShort(bytes, 22);
                CrcPassed = (CyclicRedundancyChecker.CalculateCrc(bytes, 0, 21) == Crc);
                FileHeaderLength = 24;
            }
            else if (StructRevision == 2)
            {
                Format = (PackageFileFormat)bytes[1];
                Source = Conversion.FourByteToUInt(bytes, 2);
                TimeStamp = Conversion.FourByteToDate(bytes, 6);
                SequenceNumber = Conversion.FourByteToUInt(bytes, 10);
                ComponentType = bytes[14];
                SiteNumber = Conversion.FourByteToUInt(bytes, 15);
                Array.Copy(bytes, 19, SecureBlock, 0, 24);
                Crc = Conversion.TwoByteToUShort(bytes, 46);
                var crcCheck = CyclicRedundancyChecker.CalculateCrc(bytes, 0, 45);
                CrcPassed = (crcCheck == Crc);
                FileHeaderLength = 48;
            }
            else //not handled
            {
                // set the whole thing (because no file name to generate from or other elements)
                Format = (PackageFileFormat)bytes[1];
                Crc = Conversion.TwoByteToUShort(bytes, 6);
                CrcPassed = (CyclicRedundancyChecker.CalculateCrc(bytes, 0, 5) == Crc);
                Source = 0;
                TimeStamp = DateTime.MinValue;
                SequenceNumber = 0;
                ComponentType = 0;
                FileHeaderLength = 8;
            }
        }

        public byte StructRevision { get; internal set; }

        public PackageFileFormat Format { get; set; }

        public uint Source { get; internal set; }

        /// <summary>
        /// Gets or sets the time stamp based upon the format which excludes fractions of a second.
        /// </summary>
        /// <value>The time stamp.</value>
        public virtual DateTime TimeStamp
        {
            get { return _timeStamp; }
            // Rebuilding the value drops fractions of a second and the DateTimeKind, so
            // 12:30:45.678 is stored as 12:30:45 with an unspecified kind, matching what the
            // four-byte stamp can carry.
            set { _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second); }
        }

        public DateTime LoggerTime => TimeStamp;

        public uint SequenceNumber { get; set; }

        public byte ComponentType { get; internal set; }

        public uint SiteNumber { get; set; }

        /// <summary>
        /// A security block containing 24 bytes used to encrypt data received.
        /// </summary>
        public byte[] SecureBlock { get; internal set; }

        /// <summary>
        /// The CRC of the header excluding the checksum byte specifically.
        /// </summary>
        public ushort Crc { get; set; }

        /// <summary>
        /// Returns true if the CRC is the same as the actual.
        /// </summary>
        public virtual bool CrcPassed { get; }

        /// <summary>
        /// Set only by the constructors, to 24, 48 or 8 depending on the revision read.
        /// </summary>
        public byte FileHeaderLength { get; }

        /// <summary>
        /// The start of the name GetFileName gives a logger header whose site number is 0.
        /// </summary>
        public const string FileHeaderNoSiteNumberId = "SITE-0_";

        /// <summary>
        /// Converts the file header to a byte array format.
        /// </summary>
        public byte[] ToBytes()
        {
            // Always 48 bytes; only revision 2 can be written, so other revisions throw before
            // anything is filled.
            var result = new byte[FileHeader.MAX_STRUCTHEADERLENGTH];

            if (StructRevision != 2) throw new Exception("Generation of a known revision header is not supported.");
            result[0] = StructRevision;
            result[1] = (byte) Format;
            Conversion.UIntToBytes(Source).CopyTo(result, 2);
            Conversion.DateToBytes(TimeStamp).CopyTo(result, 6);
            Conversion.UIntToBytes(SequenceNumber).CopyTo(result, 10);
            result[14] = ComponentType;
            Conversion.UIntToBytes(SiteNumber).CopyTo(result, 15);
            Array.Copy(SecureBlock, 0, result, 19, 24);
            // The CRC is computed last, over the already-filled buffer and excluding its own two
            // bytes at offsets 46-47, so it must stay after every field write or it will not match
            // on read.
            Conversion.UShortToBytes(CyclicRedundancyChecker.CalculateCrc(result, 0, 45)).CopyTo(result, 46);

            return result;
        }

        /// <summary>
        /// The safe, original filename to use if conflicts occur. 
        /// </summary>
        public string GetFileName(double timeZoneOffset)
        {
            var dateTime = TimeStamp == DateTime.MinValue ? TimeStamp : TimeStamp.AddHours(timeZoneOffset);
            // A header with no serial, no time and no sequence has nothing to name it by, so the
            // current local time is used instead.
            if (Source == 0 && dateTime == DateTime.MinValue && SequenceNumber == 0) return $"SafeFile_{DateTime.Now:yyyyMMdd_HHmmss}";
            // Component type 12 is named by site number, others by logger serial. "00000" is a
            // fixed prefix, not padding: sequence 7 gives "000007" and 123 gives "00000123".
            return ComponentType == (byte)Enums.SVComponentType.VBelmeto2 
                ? $"SITE-{SiteNumber}_{dateTime:yyyyMMdd_HHmmss}_00000{SequenceNumber}" 
                :  $"SN-{Source}_{dateTime:yyyyMMdd_HHmmss}_00000{SequenceNumber}";
        }

        public string ApplySiteSerialRename(string fileNameWithNoPath)
        {
            // Padding to ten digits fits any uint, so both parts have a fixed width; site 42
            // becomes "0000000042".
            var sn = SiteNumber.ToString("0000000000");
            var t = Source.ToString("0000000000");
            return $"SITE-{sn}_T-{t}_{fileNameWithNoPath}";
        }
    }
}
