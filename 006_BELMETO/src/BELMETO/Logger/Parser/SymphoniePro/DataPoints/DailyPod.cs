/*
 * Decodes one DailyPod data point from a raw stream buffer into typed fields, and renders those
 * fields as an indented text block or a CSV row. ReadBuffer is the entry point: it asks
 * DataPoint.ByteLength for the record size, keyed by this class's DataPointType and the package,
 * and checks that the buffer holds it. It then turns fixed-offset integers into scaled doubles,
 * and a raw 65535 in any of the four bearing/height words becomes null. ToColumnHeaders and
 * ToColumnData list the same fifteen columns in the same order.
 */
using Belmeto.SymProCommon;
using System;
using System.Globalization;
using System.Xml;
using System.Text;
using Belmeto.Logger.Communication.SymphoniePro.Stream;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    public class DailyPod : DataPoint
    {
        #region Public Properties & Field
        /// <summary>
        /// Raw four-byte word from Offset + 3, kept unscaled.
        /// </summary>
        public UInt32 Mode = 0;
        /// <summary>
        /// The four bearing/height fields are nullable because ReadBuffer sets each to null when
        /// its raw word is 65535, compared after scaling as 655.35.
        /// </summary>
        public Double? AutoBearing;
        public Double? AutoHeight;
        public Double? ManualBearing;
        public Double? ManualHeight;
        /// <summary>
        /// Signed, in tenths. ReadBuffer casts the raw word to Int16 before dividing by 10, so raw
        /// 65526 becomes -10 and then -1.0.
        /// </summary>
        public Double XAxis = 0.0;
        public Double YAxis = 0.0;
        public Double ZAxis = 0.0;
        /// <summary>
        /// Stored as raw/100 + 500, so raw 0 gives 500.0 and raw 51325 gives 1013.25.
        /// </summary>
        public Double Pressure = 0.0;
        /// <summary>
        /// The raw word is reinterpreted as Int32 and divided by 10,000,000, so negative
        /// coordinates survive. Raw 123456789 gives 12.3456789.
        /// </summary>
        public Double GPSLongitude = 0.0;
        public Double GPSLatitude = 0.0;
        /// <summary>
        /// Set only for packages with Revision 11238 or later; older packages leave it at 0.
        /// </summary>
        public Int16 Altitude = 0;
        /// <summary>
        /// One byte divided by 10, so the range is 0.0 to 25.5.
        /// </summary>
        public Double DOP = 0.0;
        public Byte PortStatus = 0;
        #endregion

        #region Public Methods
        public DailyPod()
        {
        }
        /// <summary>
        /// Nullable fields print through Nullable.ToString, so a null gives an empty value. The
        /// doubles here use the current culture, unlike ToColumnData.
        /// </summary>
        public override string ToXML(int Indent)
        {
            StringBuilder xml = new StringBuilder();
            xml.Append(Formatting.ToXML("DailyPod{{{{", Indent));
            xml.Append(Formatting.ToXML("TimeStamp = {{{{{0}}}}}", Indent + 1, this.TimeStamp.ToString("o")));
            xml.Append(Formatting.ToXML("Mode = {{{{{0}}}}}", Indent + 1, this.Mode.ToString()));
            xml.Append(Formatting.ToXML("AutoBearing = {{{{{0}}}}}", Indent + 1, this.AutoBearing.ToString()));
            xml.Append(Formatting.ToXML("AutoHeight = {{{{{0}}}}}", Indent + 1, this.AutoHeight.ToString()));
            xml.Append(Formatting.ToXML("ManualBearing = {{{{{0}}}}}", Indent + 1, this.ManualBearing.ToString()));
            xml.Append(Formatting.ToXML("ManualHeight = {{{{{0}}}}}", Indent + 1, this.ManualHeight.ToString()));
            xml.Append(Formatting.ToXML("XAxis = {{{{{0}}}}}", Indent + 1, this.XAxis.ToString()));
            xml.Append(Formatting.ToXML("YAxis = {{{{{0}}}}}", Indent + 1, this.YAxis.ToString()));
            xml.Append(Formatting.ToXML("ZAxis = {{{{{0}}}}}", Indent + 1, this.ZAxis.ToString()));
            xml.Append(Formatting.ToXML("Pressure = {{{{{0}}}}}", Indent + 1, this.Pressure.ToString()));
            xml.Append(Formatting.ToXML("GPSLongitude = {{{{{0}}}}}", Indent + 1, this.GPSLongitude.ToString()));
            xml.Append(Formatting.ToXML("GPSLatitude = {{{{{0}}}}}", Indent + 1, this.GPSLatitude.ToString()));
            xml.Append(Formatting.ToXML("Altitude = {{{{{0}}}}}", Indent + 1, this.Altitude.ToString()));
            xml.Append(Formatting.ToXML("DOP = {{{{{0}}}}}", Indent + 1, this.DOP.ToString()));
            xml.Append(Formatting.ToXML("PortStatus = {{{{{0}}}}}", Indent + 1, this.PortStatus.ToString()));
            xml.Append(Formatting.ToXMLClose("}}}}}}", Indent));
            return xml.ToString();
        }
        public override string ToColumnHeaders()
        {
            // Must stay in the same order as ToColumnData, field for field.
            return "Time Stamp,Mode,Auto Bearing,Auto Height,Manual Bearing,Manual Height,X Axis,Y Axis,Z Axis,Pressure,GPS Longitude,GPS Latitude,Altitude,DOP,Port Status";
        }
        public override string ToColumnData()
        {
            // Invariant culture keeps '.' as the decimal separator whatever the machine locale, so
            // no value adds an extra comma. The nullables go through ?., and string.Concat turns a
            // null into an empty column.
            return string.Concat(this.TimeStamp.ToString("o"), ",", this.Mode.ToString("G"), ",", this.AutoBearing?.ToString(CultureInfo.InvariantCulture), ",", this.AutoHeight?.ToString(CultureInfo.InvariantCulture), ",", this.ManualBearing?.ToString(CultureInfo.InvariantCulture), ",", this.ManualHeight?.ToString(CultureInfo.InvariantCulture), ",", this.XAxis.ToString(CultureInfo.InvariantCulture), ",", this.YAxis.ToString(CultureInfo.InvariantCulture), ",", this.ZAxis.ToString(CultureInfo.InvariantCulture), ",", this.Pressure.ToString(CultureInfo.InvariantCulture), ",", this.GPSLongitude.ToString(CultureInfo.InvariantCulture), ",", this.GPSLatitude.ToString(CultureInfo.InvariantCulture), ",", this.Altitude, ",", this.DOP.ToString(CultureInfo.InvariantCulture), ",", this.PortStatus);
        }
        /// <summary>
        /// Fields start at Offset + 3. On a short buffer it returns false without touching the
        /// decoded fields, though RawStart and RawLength are already set.
        /// </summary>
        internal override bool ReadBuffer(byte[] Buffer, Package Package, int Offset)
        {
            RawStart = (uint)Offset;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, Package);

            // For example, Offset 100 with RawLength 35 and a 130-byte buffer gives 135 > 130, so
            // it returns false.
            if (Offset + RawLength > Buffer.Length)
                return false;

            TimeStamp = Package.TimeStamp;
            Mode = Conversion.FourByteToUInt(Buffer, Offset + 3);
            AutoBearing = Conversion.TwoByteToUShort(Buffer, Offset + 7) / 100.0;
            AutoHeight = Conversion.TwoByteToUShort(Buffer, Offset + 9) / 100.0;
            ManualBearing = Conversion.TwoByteToUShort(Buffer, Offset + 11) / 100.0;
            ManualHeight = Conversion.TwoByteToUShort(Buffer, Offset + 13) / 100.0;
            // 655.35 is 65535 / 100, the largest ushort after scaling. Exact double equality holds
            // because both the division and the literal round to the same nearest double.
            if (AutoBearing == 655.35)
                AutoBearing = null;
            if (AutoHeight == 655.35)
                AutoHeight = null;
            if (ManualBearing == 655.35)
                ManualBearing = null;
            if (ManualHeight == 655.35)
                ManualHeight = null;
            XAxis = (Int16)Conversion.TwoByteToUShort(Buffer, Offset + 15) / 10.0;
            YAxis = (Int16)Conversion.TwoByteToUShort(Buffer, Offset + 17) / 10.0;
            ZAxis = (Int16)Conversion.TwoByteToUShort(Buffer, Offset + 19) / 10.0;
            // Offset 21 holds the pressure word, scaled by 100 and shifted by 500.
            Pressure = Conversion.TwoByteToUShort(Buffer, Offset + 21) / 100.0 + 500.0;
            GPSLongitude = (Int32)Conversion.FourByteToUInt(Buffer, Offset + 23) / 10000000.0;
            GPSLatitude = (Int32)Conversion.FourByteToUInt(Buffer, Offset + 27) / 10000000.0;
            // Newer revisions insert a signed two-byte altitude at Offset + 31. That moves DOP and
            // PortStatus two bytes later, to 33 and 34 instead of 31 and 32.
            if (Package.Revision < 11238)
            {
                DOP = Buffer[Offset + 31] / 10.0;
                PortStatus = Buffer[Offset + 32];
            }
            else
            {
                Altitude = (Int16)Conversion.TwoByteToUShort(Buffer, Offset + 31);        // Signed
                DOP = Buffer[Offset + 33] / 10.0;
                PortStatus = Buffer[Offset + 34];
            }
            return true;
        }
        #endregion
        #region Accessors
        /// <summary>
        /// ReadBuffer passes this to DataPoint.ByteLength to size the record.
        /// </summary>
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailyPod; }
        }
        #endregion
    }
}
