using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    /**
    * The Vane Point data point type was updated to include more information. The
    * new type can be adopted by enabling the “Enable Extended Wind Vane Values”
    * configuration parameter in ResolutionPro 3.21 beta. The new wind vane point
    * type provides the standard deviation and mean wind direction for a sample
    * period, as well as the standard deviation and mean direction of the gust
    * for a sample period.
    */
    public class VaneOld : DataPoint {
        #region Public Fields
        /// <summary>
        /// Average and SD are two-byte values in hundredths. Raw 27015 reads as 270.15, and neither
        /// value can exceed 655.35.
        /// </summary>
        public double Average;
        public double SD;
        #endregion Public Fields
        #region Public Constructors
        public VaneOld() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        /// <summary>
        /// The opening and closing tags use the runtime type name, so a subclass would change the
        /// tag. Each field becomes one element at Indent + 1.
        /// </summary>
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
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType + ","
                   + Average.ToString(CultureInfo.InvariantCulture) + ","
                   + SD.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// Reads offsets 3 to 10 from i. RawStart and RawLength stay set on a false return, and int
        /// plus uint widens to long, so the check cannot wrap.
        /// </summary>
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            Average = Conversion.TwoByteToUShort(Bytes, i + 7) / 100.0;
            // SD occupies the two bytes right after Average and uses the same scale.
            SD = Conversion.TwoByteToUShort(Bytes, i + 9) / 100.0;
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.VaneOld; } }
        #endregion Properties
    }
}
