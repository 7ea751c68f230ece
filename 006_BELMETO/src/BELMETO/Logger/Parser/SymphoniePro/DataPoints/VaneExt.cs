/*
 * Decodes two pairs of average and standard deviation from a logger buffer and renders them as XML
 * or as one CSV row. TryParse reads four two-byte values in hundredths after the timestamp. The
 * output methods list them in the order Average1, SD1, Average2, SD2.
 */
using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class VaneExt : DataPoint {
        #region Public Fields
        public double Average1;
        public double SD1;
        public double Average2;
        public double SD2;
        #endregion Public Fields
        #region Public Constructors
        public VaneExt() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            // Both averages use the same element name, so readers tell them apart only by
            // position.
            sb.Append(Conversion.Indent("<Average>" + Average1 + "</Average>", Indent + 1));

            sb.Append(Conversion.Indent("<SD1>" + SD1 + "</SD1>", Indent + 1));

            sb.Append(Conversion.Indent("<Average>" + Average2 + "</Average>", Indent + 1));

            sb.Append(Conversion.Indent("<SD2>" + SD2 + "</SD2>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            // Average and SD each appear twice; the first pair matches Average1 and SD1, the
            // second Average2 and SD2.
            return "TimeStamp,DataPointType,Average,SD,Average,SD";
        }
        public override string ToColumnData() {
            // Invariant culture keeps the decimal point a period, so the column count stays fixed
            // under any locale.
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Average1.ToString(CultureInfo.InvariantCulture) + ","
                   + SD1.ToString(CultureInfo.InvariantCulture) + ","
                   + Average2.ToString(CultureInfo.InvariantCulture) + ","
                   + SD2.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // RawStart and RawLength stay set when the record is rejected; the sum widens to long
            // and cannot wrap.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // Hundredths: raw 27050 gives 270.5, and the range runs from 0 to 655.35.
            Average1 = Conversion.TwoByteToUShort(Bytes, i + 7) / 100.0;
            SD1 = Conversion.TwoByteToUShort(Bytes, i + 9) / 100.0;
            Average2 = Conversion.TwoByteToUShort(Bytes, i + 11) / 100.0;
            // The last value occupies bytes i+13 and i+14.
            SD2 = Conversion.TwoByteToUShort(Bytes, i + 13) / 100.0;
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.VaneExt; } }
        #endregion Properties
    }
}
