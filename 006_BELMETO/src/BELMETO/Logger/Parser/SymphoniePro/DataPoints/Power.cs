/*
 * Decodes one Power record into two currents, three voltage readings and a charger value, each a
 * raw integer divided by 1000, and formats it as XML or one CSV row. ParsePayload fills the fields
 * from offsets 7 to 24 after the start. The two output methods only read those fields, so
 * ParsePayload must succeed before they are called.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class Power : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.Power; } // Child class return type here
		}
		// Power

		public double AvgCurrent;        		// y = (x)/1000
		public double MaxCurrent;						// y = (x)/1000
		public double AvgVoltsGSSI;					// y = (x)/1000
		public double MaxVoltsGSSI;					// y = (x)/1000
		public double MinVoltsGSSI;					// y = (x)/1000
		public double ChargerData;					// y = (x)/1000
		
		public Power()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("Power", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("AvgCurrent", Indent + 1, AvgCurrent.ToString()));
      Builder.Append(Tag.WithValue("MaxCurrent", Indent + 1, MaxCurrent.ToString()));
      Builder.Append(Tag.WithValue("AvgVoltsGSSI", Indent + 1, AvgVoltsGSSI.ToString()));
      Builder.Append(Tag.WithValue("MaxVoltsGSSI", Indent + 1, MaxVoltsGSSI.ToString()));
      Builder.Append(Tag.WithValue("MinVoltsGSSI", Indent + 1, MinVoltsGSSI.ToString()));
      Builder.Append(Tag.WithValue("ChargerData", Indent + 1, ChargerData.ToString()));
      Builder.Append(Tag.Close("Power", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      // The header names are fixed text and must stay in the same order as the values ToColumnData
      // joins, since CSV columns are matched by position.
      return "TimeStamp,AvgCurrent,MaxCurrent,AvgVoltGSSI,MaxVoltsGSSI,MinVoltGSSI,ChargerData";
    }
    public override string ToColumnData()
    {
      // The invariant culture keeps the decimal separator a '.', so no value can add a comma that
      // would split a column.
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + AvgCurrent.ToString(CultureInfo.InvariantCulture) + "," + MaxCurrent.ToString(CultureInfo.InvariantCulture) + "," + AvgVoltsGSSI.ToString(CultureInfo.InvariantCulture) + "," + MaxVoltsGSSI.ToString(CultureInfo.InvariantCulture) + "," + MinVoltsGSSI.ToString(CultureInfo.InvariantCulture) + "," + ChargerData.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Returns false without touching the measurement fields when the record would run past the
    /// array end; RawStart and RawLength are set either way.
    /// </summary>
    internal override bool ParsePayload(byte[] RawArray, Package RawPackage, int RawArrayStartLocation)
		{
			RawStart = (UInt32)RawArrayStartLocation;
			RawLength = (UInt32)ByteLength(DataPointType, RawPackage);

			if (RawArrayStartLocation + RawLength > RawArray.Length)
			{
				return false;
			}
	
      TimeStamp = Conversion.FourByteToDate(RawArray, RawArrayStartLocation + 3);
      //Power

      AvgCurrent = Conversion.FourByteToUInt(RawArray, RawArrayStartLocation + 7) / 1000.0;
      MaxCurrent = Conversion.FourByteToUInt(RawArray, RawArrayStartLocation + 11) / 1000.0;
      AvgVoltsGSSI = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 15) / 1000.0;
      MaxVoltsGSSI = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 17) / 1000.0;
      MinVoltsGSSI = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 19) / 1000.0;
      ChargerData = Conversion.FourByteToUInt(RawArray, RawArrayStartLocation + 21) / 1000.0;

			return true;
		}
	}
}
