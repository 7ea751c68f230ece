using System;
using System.Linq;
using System.Text;
using Belmeto.Logger.Communication.SymphoniePro;

namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
    /// <summary>
    /// Stores Health data
    /// </summary>
    public class HealthNormal : DataPoint
    {
        //--- Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public HealthNormal()
        {
        }
        //--- Public Data -------------------------

        /// <summary>
        /// Average battery voltage for the period
        /// </summary>
        public double AvgVoltsBatt;
        /// <summary>
        /// Average battery charger amps for the period
        /// </summary>
        public double AvgAmpsBattCharger;
        /// <summary>
        /// Average GSSI amps for the period
        /// </summary>
        public double AvgAmpsGSSI;
        /// <summary>
        /// Average temperature in Celsius
        /// </summary>
        public double AvgTempCelsius;
        //--- Methods -----------------------------

        public override string ToXML(int Indent)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(StarXML(i.al(189742032), Indent));
            sb.Append(TagXML(i.al(189738955), Indent + 1, TimeStamp.ToString(i.al(189738950))));
            // The values are formatted with the current culture, the same as in the column output.
            sb.Append(TagXML(i.al(189742068), Indent + 1, AvgVoltsBatt.ToString()));
            sb.Append(TagXML(i.al(189741979), Indent + 1, AvgAmpsBattCharger.ToString()));
            sb.Append(TagXML(i.al(189741952), Indent + 1, AvgAmpsGSSI.ToString()));
            sb.Append(TagXML(i.al(189742006), Indent + 1, AvgTempCelsius.ToString()));
            sb.Append(EndXML(i.al(189738901), Indent));
            return sb.ToString();
        }

        public override string ToColumnHeaders()
        {
            return i.al(189741915);
        }

        public override string ToColumnData()
        {
            // The doubles use the current culture's default formatting, so the decimal separator
            // can differ between machines.
            return TimeStamp.ToString(i.al(189738924))
                + i.al(189738826)
                + AvgVoltsBatt + i.al(189738826)
                + AvgAmpsBattCharger + i.al(189738826)
                + AvgAmpsGSSI + i.al(189738826)
                + AvgTempCelsius;


        }

        internal override bool ParsePayload(byte[] msg, Package p, int offset)
        {
            // uint 1:3 - Date
            // uint 7:2 - BitPacked Voltage, mA Charging, mA GSSI, Temperature

            RawStart = (UInt32)offset;
            // RawStart and RawLength are set before the bounds check, so they hold values even
            // when the parse returns false.
            RawLength = (UInt32)ByteLength(DataPointType, p);

            // Do we have enough data left
            if (offset + RawLength > msg.Length)
                return false;

            // The date starts three bytes into the record, and the bit-packed values start at byte
            // 7; both offsets are relative to the record start, not the message start.
            TimeStamp = Belmeto.SymProCommon.Conversion.FourByteToDate(msg, offset+3);
            // Voltage, charger current and interface current are each stored in thousandths, so
            // dividing by 1000 gives the unit value; a 12-bit field tops out at 4095, or 4.095.
            AvgVoltsBatt = (double)Belmeto.SymProCommon.Conversion.BitPackToUInt(msg, offset + 7, 0, 12) / 1000;
            AvgAmpsBattCharger = (double)Belmeto.SymProCommon.Conversion.BitPackToUInt(msg, offset + 7, 12, 12) / 1000;
            AvgAmpsGSSI = (double)Belmeto.SymProCommon.Conversion.BitPackToUInt(msg, offset + 7, 24, 10) / 1000;
            // Temperature is a signed 11-bit field in tenths of a degree starting at bit 34,
            // directly after the 10-bit interface current (bits 24 to 33); for example a raw value
            // of 235 becomes 23.5.
            AvgTempCelsius = (double)Belmeto.SymProCommon.Conversion.BitPackToSInt(msg, offset + 7, 34, 11) / 10;

            return true;

        }

        //--- Public Properties -------------------

        public override DATAPOINTTYPES DataPointType
        {
            get { return DATAPOINTTYPES.HealthNormal; }
        }
    }
}
