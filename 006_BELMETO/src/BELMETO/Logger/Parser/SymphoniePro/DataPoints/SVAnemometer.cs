/*
 * Decodes an SV anemometer summary whose statistics and channel number are bit-packed after the
 * timestamp, scales them, and writes them as XML or one CSV row. ParsePayload is the only place
 * these fields are filled, so ToXML and ToColumnData must follow a successful parse.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class SVAnemometer : SVChannel
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.SVAnemometer; } // Child class return type here
		}
		// SVAnemometer

		public double Average;										  // 22 bits, y=(x)/1000
		public double SD;												  // 21 bits, y=x/1000
		public double Minimum;										  // 18 bits, y=x/100
		public double Maximum; 										  // 18 bits, y=x/100
		public double Gust; 										    // 18 bits, y=x/100
		
		public SVAnemometer()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("SVAnemometer", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
      Builder.Append(Tag.WithValue("Average", Indent + 1, Average.ToString()));
      Builder.Append(Tag.WithValue("SD", Indent + 1, SD.ToString()));
      Builder.Append(Tag.WithValue("Minimum", Indent + 1, Minimum.ToString()));
      Builder.Append(Tag.WithValue("Maximum", Indent + 1, Maximum.ToString()));
      Builder.Append(Tag.WithValue("Gust", Indent + 1, Gust.ToString()));
      Builder.Append(Tag.Close("SVAnemometer", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Channel,Average,SD,Minimum,Maximum,Gust";
    }
    public override string ToColumnData()
    {
      // The columns follow the header order Average, SD, Minimum, Maximum, Gust, not the packing
      // order.
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + Channel + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture) + "," + Gust.ToString(CultureInfo.InvariantCulture);
    }
    internal override bool ParsePayload(byte[] RawArray, Package RawPackage, int RawArrayStartLocation)
		{
			RawStart = (UInt32)RawArrayStartLocation;
			RawLength = (UInt32)ByteLength(DataPointType, RawPackage);

			if (RawArrayStartLocation + RawLength > RawArray.Length)
			{
				return false;
			}
	
			TimeStamp = Conversion.FourByteToDate(RawArray, RawArrayStartLocation + 3);

			// SVAnemometer
      Average = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 0, 22) / 1000.0;
      // The 18-bit fields divide by 100, so raw 1234 gives 12.34; Average and SD divide by 1000,
      // where the same raw value gives 1.234.
      Minimum = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 22, 18) / 100.0;
      Maximum = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 40, 18) / 100.0;
      SD = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 58, 21) / 1000.0;
      Gust = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 79, 18) / 100.0;

      // Four bits give raw 0 to 15, which becomes channel 1 to 16.
      Channel = (byte)(Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 97, 4) + 1);

			return true;
		}
	}
}
