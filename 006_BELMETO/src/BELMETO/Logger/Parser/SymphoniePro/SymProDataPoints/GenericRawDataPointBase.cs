/*
 * Parses and writes raw sample blocks: a timestamp with milliseconds, a sample interval, a packed
 * channel byte and up to 60 counts of type T. FromBytes decodes the channel into one number,
 * adding 200 for diagnostic channels, and ToBytes splits that number back into group, index and
 * flag by its range. ToColumnData expands the block into one CSV row per sample.
 */
using System;
using System.Linq;
using Belmeto.SymProCommon;
using System.Text;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class GenericRawDataPointBase<T> : SVChannel
    {
        public const int DIAGNOSTIC_CHANNEL_OFFSET = 200;
        public ushort SampleRateMs;
        public T[] Count;
        /// <summary>
        /// Only FromBytes sets this, so a point built in code encodes as non-diagnostic.
        /// </summary>
        bool IsDiagnostic;

        public GenericRawDataPointBase()
        {
        }

        public int SizeInBytesOfRawCount()
        {
            return Marshal.SizeOf(default(T));
        }

        public override string ToXML(int Indent)
        {
            StringBuilder sb = new StringBuilder();
            // Only the timestamp and channel are written; the samples are not included.
            sb.Append(XMLSimple.XMLOpen("GenericRaw", Indent));
            sb.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("s")));
            sb.Append(XMLSimple.XMLTag("Channel", Indent + 1, Channel.ToString()));
            sb.Append(XMLSimple.XMLClose("GenericRaw", Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp,Channel,Value";
        }

        public override string ToColumnData()
        {
            StringBuilder colData = new StringBuilder();
            for (int i = 0; i < Count.Length; i++)
            {
                // Count must be set first. Sample i is stamped TimeStamp plus SampleRateMs * i, so
                // with a 250 ms interval sample 2 lands 500 ms after the start.
                colData.Append(TimeStamp.AddMilliseconds(SampleRateMs * i).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture) + "," + Channel.ToString() + "," + Count[i].ToString());
                if(i < Count.Length-1)
                {
                    colData.Append(Environment.NewLine);
                }
            }
            return colData.ToString();
        }

        internal override bool FromBytes(byte[] Bytes, IPackage pkg, int Start)
        {
            RawStart = (uint)Start;
            RawLength = (uint)ByteLength(DataPointType, pkg);

            if (Start + RawLength > Bytes.Length)
            {
                return false;
            }

            // Offsets from Start: 0-1 CRC, 2 class/type, 3-6 seconds, 7-8 milliseconds, 9-10
            // interval, 11 channel byte, 12 sample count, 13 onward samples.
            TimeStamp = Bytes.FourByteToDate(Start + 3).AddMilliseconds(Bytes.TwoByteToUShort(Start + 7));
            SampleRateMs = Bytes.TwoByteToUShort(Start + 9);

            // Adding 1 makes channel numbers one-based, so a stored 3 becomes 4, and 204 if the
            // point is diagnostic.
            Channel = (byte)(Bytes.BitPackToUInt(Start + 11, 0, 4) + 1);
            IsDiagnostic = Bytes.BitPackToUInt(Start + 11, 4, 1) == 1;
            if (IsDiagnostic)
            {
                Channel += DIAGNOSTIC_CHANNEL_OFFSET;
            }
            else
            {
                ChannelGroup configorDataChannel = (ChannelGroup)(int)Bytes.BitPackToUInt(Start + 11, 5, 3);
                Channel = GetAnalogOrSerialChannelNumber(configorDataChannel, Channel);
            }

            // More than 60 samples is rejected, but by then TimeStamp, SampleRateMs and Channel
            // have already been overwritten.
            byte sampleCount = Bytes[Start + 12];
            if (sampleCount > 60)
            {
                return false;
            }
            Count = new T[sampleCount];
            for (int Index = 0; Index < sampleCount; Index++)
            {
                Count[Index] = (T)Convert.ChangeType(Bytes.TwoByteToUShort(Start + 13 + Index * SizeInBytesOfRawCount()),typeof(T));
            }
            return true;
        }

        public override byte[] ToBytes()
        {
            // The buffer is sized by RawLength, which FromBytes sets, so the samples must fit;
            // bytes 0 and 1 are left for AddCrc.
            byte[] DataPointBytes = new byte[RawLength];
            int Start = 2;
            DataPointBytes[Start] = new ElementClassAndTypeByte(RawFileReader.ElementClass.DataPointElement, DATAPOINTTYPES.SVGenericRaw).ByteValue;
            Start++;
            TimeStamp.DateToBytes().CopyTo(DataPointBytes, Start);
            Start += 4;
            ((UInt16)(TimeStamp.Millisecond)).UShortToBytes().CopyTo(DataPointBytes, Start);
            Start += 2;
            SampleRateMs.UShortToBytes().CopyTo(DataPointBytes, Start);
            Start += 2;
            ChannelGroup channelConfigOrDataChannel;
            byte channelReal;

            // Tested before the range checks because diagnostic numbers lie above 200 and would
            // otherwise fall into the Calculated branch.
            if (IsDiagnostic)
            {
                channelConfigOrDataChannel = ChannelGroup.Analog;
                channelReal = (byte)(Channel - 1 - DIAGNOSTIC_CHANNEL_OFFSET);
            }
            else if (Channel > 99)
            {
                // Channel 105 gives index 5. The lower bands subtract 39, 27 and 13, so 30 maps to
                // SerialOne index 3 and 15 to Analog index 2.
                channelConfigOrDataChannel = ChannelGroup.Calculated;
                channelReal = (byte)(Channel - 1 - 99);
            }
            else if (Channel > 38)
            {
                channelConfigOrDataChannel = ChannelGroup.SerialTwo;
                channelReal = (byte)(Channel - 1 - 38);
            }
            else if (Channel > 26)
            {
                channelConfigOrDataChannel = ChannelGroup.SerialOne;
                channelReal = (byte)(Channel - 1 - 26);
            }
            else
            {
                channelConfigOrDataChannel = ChannelGroup.Analog;
                channelReal = (byte)(Channel - 1 - 12);
            }
            // The index fills the upper four bits, the diagnostic flag adds 8, and the group's
            // enum value fills the low three bits.
            DataPointBytes[Start] = (byte)(channelReal * 16 + Convert.ToByte(IsDiagnostic) * 8 + (int)channelConfigOrDataChannel);
            Start++;
            DataPointBytes[Start] = (byte)Count.Length;
            Start++;
            foreach (T sample in Count)
            {
                // The (object) casts unbox, so T must be exactly ushort on the 2-byte path and
                // uint otherwise.
                if (SizeInBytesOfRawCount() == 2)
                {
                    ((UInt16)(object)sample).UShortToBytes().CopyTo(DataPointBytes, Start);
                }
                else
                {
                    ((UInt32)(object)sample).UIntToBytes().CopyTo(DataPointBytes, Start);
                }
                Start += SizeInBytesOfRawCount();
            }
            AddCrc(ref DataPointBytes);
            return DataPointBytes;
        }

        public override DateTime TimeStamp { get; set; }
        public override DATAPOINTTYPES DataPointType { get { return DATAPOINTTYPES.SVGenericRaw; } }
    }
}
