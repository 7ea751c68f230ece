/*
 * Decodes a wind vane average and standard deviation from a logger buffer and renders them as XML
 * or as one CSV row. Both values are 12-bit fields that share one bit packing after the timestamp.
 */
using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class Vane : DataPoint {
        #region Public Fields
        public double Average;
        public double SD;
        #endregion Public Fields
        #region Public Constructors
        public Vane() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Average>" + Average + "</Average>", Indent + 1));

            sb.Append(Conversion.Indent("<SD>" + SD + "</SD>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Average,SD";
        }
        /// <summary>
        /// Invariant culture keeps the decimal point a period, so a locale that uses a comma cannot
        /// split a value into two CSV columns.
        /// </summary>
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Average.ToString(CultureInfo.InvariantCulture) + ","
                   + SD.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // RawStart and RawLength are recorded before this check; the sum widens to long and
            // cannot wrap.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // Bits 0..11, in tenths: raw 1805 gives 180.5, and the largest 12-bit value gives
            // 409.5.
            Average = Conversion.BitPackToUInt(Bytes, i + 7, 0, 12) / 10.0;
            // Bits 12..23 of the same packing, also in tenths.
            SD = Conversion.BitPackToUInt(Bytes, i + 7, 12, 12) / 10.0;
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.Vane; } }
        #endregion Properties
    }
}
