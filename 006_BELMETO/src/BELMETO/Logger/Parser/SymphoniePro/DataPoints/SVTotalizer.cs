/*
 * Decodes a counter total and its channel from a logger buffer and renders them as XML or as one
 * CSV row. Counts and the channel share one bit-packed field after the four-byte timestamp, so
 * TryParse reads both from the same bytes.
 */
using Belmeto.SymProCommon;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class SVTotalizer : SVChannel {
        #region Public Fields
        /// <summary>
        /// Holds a 20-bit value, so it is at most 1048575.
        /// </summary>
        public uint Counts;
        #endregion Public Fields
        #region Public Constructors
        public SVTotalizer() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Channel>" + this.Channel + "</Channel>", Indent + 1));

            sb.Append(Conversion.Indent("<Counts>" + Counts + "</Counts>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Channel,Counts";
        }
        /// <summary>
        /// One row whose columns follow the order of ToColumnHeaders.
        /// </summary>
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Channel + ","
                   + Counts.ToString();
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // RawStart and RawLength are recorded even when this check rejects the record; the sum
            // widens to long and cannot wrap.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // Counts takes bits 0..19 and Channel takes bits 20..23 of the packing at i+7.
            Counts = (uint)Conversion.BitPackToUInt(Bytes, i + 7, 0, 20);
            // Adding one maps the 4-bit field 0..15 to channels 1..16, with no further offset.
            Channel = (byte)(Conversion.BitPackToUInt(Bytes, i + 7, 20, 4) + 1);

            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.SVTotalizer; } }
        #endregion Properties
    }
}
