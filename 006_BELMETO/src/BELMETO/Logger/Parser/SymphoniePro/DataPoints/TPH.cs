using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    /**
    * A new data point type was added to replace the TPH Old data point to allow
    * more precise real-time temperature and pressure measurements. The new
    * point type has changed the bit packing of the temperature data in order to
    * measure a wider temperature range and a higher humidity. The temperature
    * calculation remains the same, while humidity has changed from 7 bits / in
    * 0.1 percent to 10 bits / 0.1 percent.
    */
    public class TPH : DataPoint {
        #region Public Fields
        public double Temperature;
        public double Pressure;
        public double Humidity;
        #endregion Public Fields
        #region Public Constructors
        public TPH() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        public override string ToXML(int Indent) {
            var sb = new StringBuilder();
            sb.Append(Conversion.Indent("<" + this.GetType().Name + ">", Indent));

            sb.Append(Conversion.Indent("<TimeStamp format=\"SixByte\">" + TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + "</TimeStamp>", Indent + 1));

            sb.Append(Conversion.Indent("<Temperature>" + Temperature + "</Temperature>", Indent + 1));

            sb.Append(Conversion.Indent("<Pressure>" + Pressure + "</Pressure>", Indent + 1));

            sb.Append(Conversion.Indent("<Humidity>" + Humidity + "</Humidity>", Indent + 1));

            sb.Append(Conversion.Indent("</" + this.GetType().Name + ">", Indent));

            return sb.ToString();
        }

        public override string ToColumnHeaders() {
            return "TimeStamp,DataPointType,Temperature,Pressure,Humidity";
        }
        public override string ToColumnData() {
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType.ToString() + ","
                   + Temperature.ToString(CultureInfo.InvariantCulture) + ","
                   + Pressure.ToString(CultureInfo.InvariantCulture) + ","
                   + Humidity.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        /// <summary>
        /// RawStart and RawLength stay set on a false return. int plus uint widens to long, so the
        /// check cannot wrap.
        /// </summary>
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // A signed 14-bit value in hundredths, offset by 40. Raw −1000 gives 30.0, and the
            // full range is −41.92 to 121.91.
            Temperature = Conversion.BitPackToSInt(Bytes, i + 7, 0, 14) / 100.0 + 40.0;
            // The next 10 bits hold tenths, so raw 455 reads as 45.5 and the largest value is
            // 102.3.
            Humidity = Conversion.BitPackToUInt(Bytes, i + 7, 14, 10) / 10.0;
            // Temperature and humidity fill 24 bits, three bytes from offset 7, so pressure starts
            // at 10. Raw 51325 gives 1013.25, and the range is 500 to 1155.35.
            Pressure = Conversion.TwoByteToUShort(Bytes, i + 10) / 100.0 + 500.0;
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.TPH; } }
        #endregion Properties
    }
}
