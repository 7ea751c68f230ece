/*
 * Decodes one Pod record from a raw logger byte array into battery volts, temperature and
 * pressure, then writes it out as an XML element or one CSV row. ParsePayload must run first: it
 * fills TimeStamp and the three scaled values from fixed offsets after the start position. ToXML
 * and ToColumnData only format what it stored.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class Pod : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.Pod; } // Child class return type here
		}
		// Pod

		public double BattVolts;        // y = (x)/1000;
		public double Temperature;      // y = (x/10)-273;
		public double Pressure;				  // y = (x)/10;

		public Pod()
		{
		}
    /// <summary>
    /// Numbers here are formatted with the current culture, unlike the invariant culture used in
    /// ToColumnData.
    /// </summary>
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("Pod", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("Volts", Indent + 1, BattVolts.ToString()));
      Builder.Append(Tag.WithValue("Temperature", Indent + 1, Temperature.ToString()));
      Builder.Append(Tag.WithValue("Pressure", Indent + 1, Pressure.ToString()));
      Builder.Append(Tag.Close("Pod", Indent));
      
      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Volts,Temperature,Pressure";
    }
    public override string ToColumnData()
    {
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + BattVolts.ToString(CultureInfo.InvariantCulture) + "," + Temperature.ToString(CultureInfo.InvariantCulture) + "," + Pressure.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// RawStart and RawLength are set before the bounds check, so they hold even when false is
    /// returned. The int plus UInt32 sum is evaluated as long, so it cannot wrap.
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

      //Pod
      BattVolts = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 7) / 1000.0;
      // Raw 2980 gives 2980 / 10 - 273 = 25.0; any raw value below 2730 gives a negative result.
      Temperature = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 9) / 10.0) - 273;
      // Raw 10132 gives 1013.2; the three two-byte reads at 7, 9 and 11 end at offset 12.
      Pressure = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 11) / 10.0;

			return true;
		}
	}
}
