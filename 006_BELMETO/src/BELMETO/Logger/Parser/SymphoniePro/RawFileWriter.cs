/*
 * Serialises a parsed logger file to disk, and defines the base for channel data points that map
 * channel numbers to bit-packed group and index fields. WriteFile writes the plain file header and
 * leaves room for the package header. It then appends each data point and event, fills in the
 * package header with the body length and CRC, and encrypts everything after the file header
 * before saving. SVChannel's packing and unpacking helpers are inverses of each other.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Crypt;
using System.IO;

namespace Belmeto.Logger.Parser.SymphoniePro
{
    public class RawFileWriter
    {
        /// <summary>
        /// Wraps a separate header and root package so both overloads share one writing path. The
        /// header's Format is overwritten during the write.
        /// </summary>
        public bool WriteFile(FileHeader header, IPackage package, string fileName)
        {
            var file = new FileReadResult();
            file.RootPackage = package;
            file.Header = header;
            return WriteFile(file, fileName);
        }

        public bool WriteFile(IFileReadResult sourceFile, string fileName)
        {
            // i is the next free offset in the working buffer and ends as the total file length.
            // Everything must fit in 150000 bytes, or CopyTo throws ArgumentException.
            int i = 0;
            var sourceBytes = new byte[150000];

            //write the header to the byte stream
            sourceFile.Header.Format = FileHeader.PackageFileFormat.ENCRYPTED_BLANK;
            // The Format assignment above changes the caller's header. It must come before ToBytes
            // so the stored header names the only encoding Encrypt accepts.
            var fileHeaderBytes = sourceFile.Header.ToBytes();
            fileHeaderBytes.CopyTo(sourceBytes, i);
            i += fileHeaderBytes.Length;

            //crc and write the root package and data points
            var pkgHeader = sourceFile.RootPackage.Header;
            // This only reserves room for the package header. Its length and CRC depend on the
            // body, so its bytes are written into this gap later.
            i += pkgHeader.Size;
            foreach (DataPoint dp in sourceFile.RootPackage.DataPoints)
            {
                try 
                {
                    var dpBytes = dp.ToBytes();
                    dpBytes.CopyTo(sourceBytes, i);
                    i += dpBytes.Length;
                }
                catch (Exception ex)
                {
                    // Rethrows with the concrete data point type in the message and the original
                    // exception as the inner exception.
                    throw new Exception(string.Format("Exception thrown while writing file, in datapoint {0}", dp.GetType()), ex);
                }
            }

            //write the events
            foreach (EventItem evt in sourceFile.RootPackage.Events)
            {
                var evtBytes = evt.ToBytes();
                evtBytes.CopyTo(sourceBytes, i);
                i += evtBytes.Length;
            }

            //calculate big crc and write it to the stream
            //filelength and big crc must be calcualted after all the data has been added
            //so it must be written after the fact
            pkgHeader.FileLength = (uint)(i - fileHeaderBytes.Length);
            // FileLength counts the package header plus the body. The CRC covers only the plain
            // body, from just past the package header to the last written byte i - 1. Example: a
            // 40-byte file header and a 32-byte package header give a CRC over offsets 72 to i -
            // 1.
            pkgHeader.BigCrc = Belmeto.SymProCommon.CyclicRedundancyChecker.CalculateCrc(sourceBytes, fileHeaderBytes.Length + pkgHeader.Size, i - 1);
            // The package header must be in place before encryption so it is encrypted along with
            // the body.
            pkgHeader.ToBytes().CopyTo(sourceBytes, fileHeaderBytes.Length);
            var encryptedBytes = Encrypt(sourceBytes, fileHeaderBytes.Length, i - fileHeaderBytes.Length, sourceFile.Header.Format);
            // The encrypted copy replaces the same range, so offsets and i are unchanged and the
            // file header stays plain.
            encryptedBytes.CopyTo(sourceBytes, fileHeaderBytes.Length);

            //now that the stream is complete, write the file
            var swapBytes = new byte[i];
            // Trims the buffer to the i bytes actually used; File.WriteAllBytes creates or
            // overwrites fileName.
            Array.Copy(sourceBytes, 0, swapBytes, 0, i);
            File.WriteAllBytes(fileName, swapBytes);
            return false;
        }

        /// <summary>
        /// Encrypts a new copy of the range with XTEA.EncryptTea and RawFileReader.BlankKey,
        /// leaving the input array untouched. Any format other than ENCRYPTED_BLANK throws, which
        /// WriteFile avoids by setting that format first.
        /// </summary>
        private byte[] Encrypt(byte[] bytes, int start, int length, FileHeader.PackageFileFormat fileFormat)
        {
            byte[] cryptBytes = new byte[length];
            Array.Copy(bytes, start, cryptBytes, 0, length);
            if (fileFormat != FileHeader.PackageFileFormat.ENCRYPTED_BLANK)
            {
                throw new Exception("Writer only supports Blank XOR Encoding");  
            }
            XTEA.EncryptTea(cryptBytes, RawFileReader.BlankKey);    
            return cryptBytes;
        }
    }


    [System.Serializable()]
    public abstract class SVChannel : DataPoint
    {
        /// <summary>
        /// The three bytes hold the standard deviation at bit 0 (15 bits), the channel index at bit
        /// 15 (4 bits), and the group at bit 3 of byte 2 (3 bits).
        /// </summary>
        public const int BIT_PACKED_SD_AND_CHANNEL_ARRAY_SIZE = 3;

        /// <summary>
        /// The channel number 
        /// note: many channel numbers are specified in zero based values
        /// zero-5 are AUX_IN, zero-13 are B, zero 25 is PulstCount,
        /// but is shown on the GUI as 1-6 and 1-14, 1-26.
        /// You must be careful to adjust properly. The 'analog' functions are one-based.
        /// </summary>
        public byte Channel;

        // these first 4 channel groups are kind of historical for the parser, and might be less useful
        public const int ANALOG_CHANNEL_OFFSET = 12;

        /// <summary>
        /// A channel number above an offset belongs to that group. SERIAL_ONE_CHANNEL_OFFSET equals
        /// SERIAL_CHANNEL_OFFSET, which is the one the helpers use.
        /// </summary>
        public const int SERIAL_CHANNEL_OFFSET = 26;
        public const int SERIAL_ONE_CHANNEL_OFFSET = 26;
        public const int SERIAL_TWO_CHANNEL_OFFSET = 38;
        public const int CALCULATED_CHANNEL_OFFSET = 99;
        public const int NUM_STANDARD_CHANNELS = 26;

        protected SVChannel()
        {

        }

        /// <summary>
        /// Offsets are tested from highest to lowest, and the index is value - offset - 1.
        /// Examples: 13 gives Analog 0, 27 gives SerialOne 0, 39 gives SerialTwo 0, 101 gives
        /// Calculated 1. Values up to 12 become NonSymPro with the number unchanged.
        /// </summary>
        internal static void ConvertToChannelGroupAndChannelIndex(byte value, out ChannelGroup group, out byte channel)
        {
            if (value > CALCULATED_CHANNEL_OFFSET)
            {
                group = ChannelGroup.Calculated;
                channel = (byte)(value - 1 - SVChannel.CALCULATED_CHANNEL_OFFSET);
            }
            else if (value > SERIAL_TWO_CHANNEL_OFFSET)
            {
                group = ChannelGroup.SerialTwo;
                channel = (byte)(value - 1 - SERIAL_TWO_CHANNEL_OFFSET);
            }
            else if (value > SVChannel.SERIAL_CHANNEL_OFFSET)
            {
                group = ChannelGroup.SerialOne;
                channel = (byte)(value - 1 - SVChannel.SERIAL_CHANNEL_OFFSET);
            }
            else if (value > SVChannel.ANALOG_CHANNEL_OFFSET)
            {
                group = ChannelGroup.Analog;
                channel = (byte)(value - 1 - SVChannel.ANALOG_CHANNEL_OFFSET);
            }
            else
            {
                group = ChannelGroup.NonSymPro;
                channel = value;
            }
        }

        /// <summary>
        /// Expects a one-based index: adding the offset restores the channel number, and NonSymPro
        /// takes the added 1 off again. Byte arithmetic wraps in an unchecked context.
        /// </summary>
        internal byte GetAnalogOrSerialChannelNumber(ChannelGroup group, byte channel)
        {
            switch (group)
            {
                case ChannelGroup.Analog:
                    channel += (byte)ANALOG_CHANNEL_OFFSET;
                    break;
                case ChannelGroup.SerialOne:
                    channel += (byte)SERIAL_CHANNEL_OFFSET;
                    break;
                case ChannelGroup.SerialTwo:
                    channel += (byte)SERIAL_TWO_CHANNEL_OFFSET;
                    break;
                case ChannelGroup.Calculated:
                    channel += (byte)CALCULATED_CHANNEL_OFFSET;
                    break;
                case ChannelGroup.NonSymPro:
                    channel -= (byte)1;
                    break;
            }
            return channel;
        }

        internal byte GetChannelFromSdAndChannelBytes(byte[] sdAndChannelBytes)
        {
            var group = (ChannelGroup)Belmeto.SymProCommon.Conversion.BitPackToUInt(sdAndChannelBytes, 2, 3, 3);
            // Example: group 0 with stored index 2 gives 2 + 1 + 12 = 15, the number
            // GetSdAndChannelBytes started from.
            var channel = (byte)(Belmeto.SymProCommon.Conversion.BitPackToUInt(sdAndChannelBytes, 0, 15, 4) + 1);
            return GetAnalogOrSerialChannelNumber(group, channel);
        }


        internal static byte[] GetSdAndChannelBytes(byte value, double sd)
        {
            byte[] bytes = new byte[BIT_PACKED_SD_AND_CHANNEL_ARRAY_SIZE];
            ChannelGroup group;
            byte channel;
            ConvertToChannelGroupAndChannelIndex(value, out group, out channel);
            Belmeto.SymProCommon.Conversion.UIntToBitPack((byte)group, bytes, 2, 3, 3);
            Belmeto.SymProCommon.Conversion.UIntToBitPack(channel, bytes, 0, 15, 4);
            // The ushort cast truncates the standard deviation, so 12.7 is stored as 12.
            Belmeto.SymProCommon.Conversion.UIntToBitPack((ushort)sd, bytes, 0, 0, 15);
            return bytes;
        }

        public enum ChannelGroup
        {
            Analog = 0,
            SerialOne = 1,
            SerialTwo = 2,
            Calculated = 3,
            NonSymPro = 4
        };
    }
}
