/*
 * Holds a burst of raw anemometer samples for one channel: a start time, a sample interval and up
 * to 60 values. It decodes them from the raw layout, re-encodes them, and expands them to one text
 * row per sample.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable()]
    public class AnemometerRawDataPoint : SVChannel
    {
        public override DateTime TimeStamp { get; set; }

        public UInt16 SampleRateMs;
        public double[] Count;

        public AnemometerRawDataPoint()
        {
        }

        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append(XMLSimple.XMLOpen(nameof(AnemometerRawDataPoint), Indent));
            xml.Append(XMLSimple.XMLTag(nameof(this.TimeStamp), Indent + 1, TimeStamp.ToString("o")));
            xml.Append(XMLSimple.XMLTag(nameof(this.Channel), Indent + 1, Channel.ToString()));
            xml.Append(XMLSimple.XMLClose(nameof(AnemometerRawDataPoint), Indent));
            return xml.ToString();
        }

        public override string ToColumnHeaders()
        {
            return "TimeStamp\tChannel\tCount";
        }

        public override string ToColumnData()
        {
            StringBuilder xml = new StringBuilder();
            for (int i = 0; i < Count.Length; i++)
            {
                // Each row's time is the start plus SampleRateMs × i; at 250 ms, sample i = 3 is
                // 750 ms later. No newline follows the last row.
                xml.Append(this.TimeStamp.AddMilliseconds(SampleRateMs * i).ToString("o") + "\t" + this.Channel.ToString() + "\t" + Count[i].ToString());
                if (i < Count.Length - 1)
                {
                    xml.Append(Environment.NewLine);
                }
            }

            return xml.ToString();
        }

        internal override bool FromBytes(byte[] Bytes, IPackage pkg, int Start)
        {
            RawStart = (uint)Start;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, pkg);
            if (Start + RawLength > Bytes.Length)
            {
                return false;
            }

            // Layout after the CRC and class byte: seconds timestamp at +3 and milliseconds at +7,
            // interval at +9, channel minus 1 at +11, sample count at +12, and packed samples from
            // +13.
            TimeStamp = Conversion.FourByteToDate(Bytes, Start + 3).AddMilliseconds(Conversion.TwoByteToUShort(Bytes, Start + 7));
            SampleRateMs = Conversion.TwoByteToUShort(Bytes, Start + 9);
            Channel = (byte)(Conversion.BitPackToUInt(Bytes, Start + 11, 0, 8) + 1);
            int newLength = Bytes[Start + 12];

            // A count above 60 is a parse failure and leaves Count as it was.
            if (newLength > 60) return false;
            Count = new double[newLength];
            for (int i = 0; i < newLength; i++)
            {
                // Each sample is stored as hundredths in 18 bits at bit 18 × i; sample 2 occupies
                // bits 36–53.
                Count[i] = Conversion.BitPackToUInt(Bytes, Start + 13, 0 + 18 * i, 18) / 100.0;
            }
            return true;
        }

        public override byte[] ToBytes()
        {
            // The array is sized by RawLength, which FromBytes sets, so the packed samples must
            // fit within it.
            var bytes = new byte[RawLength];

            //header
            int index = 2;
            bytes[index++] = (new ElementClassAndTypeByte(RawFileReader.ElementClass.DataPointElement, DATAPOINTTYPES.SVAnemRaw)).ByteValue;
            Conversion.DateToBytes(TimeStamp).CopyTo(bytes, index);
            index += 4;
            Conversion.UShortToBytes((UInt16)(TimeStamp.Millisecond)).CopyTo(bytes, index);
            index += 2;

            Conversion.UShortToBytes(SampleRateMs).CopyTo(bytes, index);
            index += 2;

            //this is the start of the packed variable, and the checksum will be calced on packed variables, which could be odd length
            bytes[index] = (byte)(Channel - 1);
            index++;
            bytes[index] = (byte)Count.Length;
            index++;
            for (int i = 0; i < Count.Length; i++)
            {
                // index stays at the start of the packed area, and the bit offset 18 × i places
                // each sample, mirroring FromBytes.
                Conversion.UIntToBitPack((UInt64)Math.Round(Count[i] * 100.0), bytes, index, 18 * i, 18);
            }
            DataPoint.AddCrc(ref bytes);
            return bytes;
        }

        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.SVAnemRaw; }
        }
    }
}
