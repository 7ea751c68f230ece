/*
 * Decodes an SV calculated-channel record of three two-byte values, a 15-bit SD and a channel
 * byte, all kept unscaled, and formats it as an SVCalc XML element or one CSV row. ParsePayload
 * fills every field from offsets 7 to 15, so the output methods need it to have returned true.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class SVCalculated : SVChannel
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.SVCalculated; }
		}

    // SVCalculated

    public double Average;                        //  2 bytes, no conversion
    public double SD;                             // 15 bits, no conversion
    public double Minimum;                        //  2 bytes, no conversion
    public double Maximum;                        //  2 bytes, no conversion


    public SVCalculated()
    {
    }
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      // The element name here is SVCalc, which differs from the class name.
      Builder.Append(Tag.Open("SVCalc", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
      Builder.Append(Tag.WithValue("Average", Indent + 1, Average.ToString()));
      Builder.Append(Tag.WithValue("SD", Indent + 1, SD.ToString()));
      Builder.Append(Tag.WithValue("Minimum", Indent + 1, Minimum.ToString()));
      Builder.Append(Tag.WithValue("Maximum", Indent + 1, Maximum.ToString()));
      Builder.Append(Tag.Close("SVCalc", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Channel,Average,SD,Minimum,Maximum";
    }
    public override string ToColumnData()
    {
      // SD is the second value column even though it is read last, matching the header string.
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + Channel + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture);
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

      // SVCalculated
      Average = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 7);
      Minimum = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 9);
      Maximum = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 11);
      SD = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 13, 0, 15);
      // The channel byte is used as stored, without the added offset that SVAnemometer and
      // SVGeneric apply.
      Channel = RawArray[RawArrayStartLocation + 15];

      return true;
    }
  }
}
