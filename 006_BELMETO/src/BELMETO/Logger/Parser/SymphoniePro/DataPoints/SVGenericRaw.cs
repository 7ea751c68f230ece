/*
 * Decodes one raw-sample record for a channel from a logger byte buffer and renders it as XML or
 * as CSV rows. TryParse fills the timestamp, the sample interval, the channel number and a list of
 * up to 60 counts. ToColumnData then turns those counts into one row each, spaced by the sample
 * interval. The XML form carries only the timestamp and the channel.
 */
using Belmeto.SymProCommon;
using System;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class SVGenericRaw : SVChannel {
        #region Public Fields
        /// <summary>
        /// Added to the channel number when the diagnostic flag bit is set. For example, a field
        /// value of 2 becomes 3 + ANALOG_CHANNEL_OFFSET + 100.
        /// </summary>
        public const int DIAGNOSTIC_CHANNEL_OFFSET = 100;

        /// <summary>
        /// Spacing between successive entries of Count, read from the two bytes at i+9 and used
        /// only to offset the row timestamps.
        /// </summary>
        public ushort SampleRateMs;

        /// <summary>
        /// Stays null until TryParse succeeds, and ToColumnData needs it set.
        /// </summary>
        public ushort[] Count;
        #endregion Public Fields
        #region Public Constructors
        public SVGenericRaw() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"TwoByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Channel>" + this.Channel + "</Channel>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Channel,Count";
        }
        public override string ToColumnData() {
            var sb = new StringBuilder();
            // With SampleRateMs 500, rows fall at +0, +500 and +1000 ms; zero counts give an empty
            // string, and no newline follows the last row.
            for (int i = 0; i < Count.Length; i++) {
                sb.Append(TimeStamp.AddMilliseconds(SampleRateMs * i).ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                          + DataPointType + ","
                          + Channel + ","
                          + Count[i].ToString());
                if (i < Count.Length - 1) {
                    sb.Append(System.Environment.NewLine);
                }
            }
            return sb.ToString();
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // RawStart and RawLength are set before this check, so a rejected record still reports
            // where it began; int plus uint widens to long, so the sum cannot wrap.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            // Whole-second date from bytes i+3..i+6 plus a millisecond part from the two bytes at
            // i+7.
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3).AddMilliseconds(Conversion.TwoByteToUShort(Bytes,i + 7));
            SampleRateMs = Conversion.TwoByteToUShort(Bytes, i + 9);
            Channel = (byte)(Conversion.BitPackToUInt(Bytes, i + 11, 0, 4) + 1 + ANALOG_CHANNEL_OFFSET);
            // Bit 4 of the same packing is the diagnostic flag; only the value 1 moves the channel
            // up by 100.
            if (Conversion.BitPackToUInt(Bytes, i + 11, 4, 1) == 1) {
                Channel += DIAGNOSTIC_CHANNEL_OFFSET;
            }
            var Counts = Bytes[i + 12];
            // A count byte above 60 rejects the record and leaves Count as it was.
            if (Counts > 60) return false;
            Count = new ushort[Counts];
            for (int j = 0;j<Counts;j++) {
                Count[j] = Conversion.TwoByteToUShort(Bytes, i + 13 + (j*2));
            }

            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.SVGenericRaw; } }
        #endregion Properties
    }
}
