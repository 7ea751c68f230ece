/*
 * Decodes a temperature, pressure and humidity record from a logger buffer and renders it as XML
 * or as one CSV row. TryParse reads three consecutive two-byte values after the four-byte
 * timestamp and scales each one to a double.
 */
using Belmeto.SymProCommon;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints {
    public class TPHOld : DataPoint {
        #region Public Fields
        public double Temperature;
        public double Pressure;
        public double Humidity;
        #endregion Public Fields
        #region Public Constructors
        public TPHOld() : base() {
        }
        #endregion Public Constructors
        #region Public Methods
        /// <summary>
        /// Doubles are joined into the string with the current culture, so the decimal separator
        /// here can differ from ToColumnData.
        /// </summary>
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
            // Invariant culture keeps the decimal point a period, so a locale that uses a comma
            // cannot add extra CSV columns.
            return TimeStamp.ToString("yyyy.MM.dd HH:mm:ss.fff") + ","
                   + DataPointType.ToString() + ","
                   + Temperature.ToString(CultureInfo.InvariantCulture) + ","
                   + Pressure.ToString(CultureInfo.InvariantCulture) + ","
                   + Humidity.ToString(CultureInfo.InvariantCulture);
        }
        #endregion Public Methods
        #region Private Methods
        internal override bool TryParse(byte[] Bytes, Package Package, int i) {
            RawStart = (uint)i;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);
            // RawStart and RawLength are set even when the record is rejected here.
            if (i + RawLength > Bytes.Length) {
                return false;
            }
            TimeStamp = Conversion.FourByteToDate(Bytes, i + 3);
            // Tenths offset by 273: raw 2981 gives 298.1 - 273 = 25.1, and raw 0 gives -273.
            Temperature = Conversion.TwoByteToUShort(Bytes, i + 7) / 10.0 - 273.0;
            // Tenths: raw 10132 gives 1013.2.
            Pressure = Conversion.TwoByteToUShort(Bytes, i + 9) / 10.0;
            // Hundredths: raw 4550 gives 45.5.
            Humidity = Conversion.TwoByteToUShort(Bytes, i + 11) / 100.0;
            return true;
        }
        #endregion Private Methods
        #region Properties
        public override DATAPOINTTYPES DataPointType { get { return DataPoint.DATAPOINTTYPES.TPHOld; } }
        #endregion Properties
    }
}
