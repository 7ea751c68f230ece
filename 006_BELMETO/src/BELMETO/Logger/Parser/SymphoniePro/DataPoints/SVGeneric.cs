/*
 * Decodes an SV generic-channel record of three unscaled two-byte values and a 15-bit SD, then
 * writes it as an SVADC XML element or one CSV row. ParsePayload derives the channel from four
 * bits packed next to SD and fills every field the output methods read, so it must return true
 * before they are used.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class SVGeneric : SVChannel
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.SVGeneric; } // Child class return type here
		}
		// SVGeneric

    public double Average;                        //  2 bytes, no conversion
    public double SD;                             // 15 bits, no conversion
    public double Minimum;                        //  2 bytes, no conversion
    public double Maximum;                        //  2 bytes, no conversion

		public SVGeneric()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      // The element name is SVADC, not the class name.
      Builder.Append(Tag.Open("SVADC", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("Channel", Indent + 1, Channel.ToString()));
      Builder.Append(Tag.WithValue("Average", Indent + 1, Average.ToString()));
      Builder.Append(Tag.WithValue("SD", Indent + 1, SD.ToString()));
      Builder.Append(Tag.WithValue("Minimum", Indent + 1, Minimum.ToString()));
      Builder.Append(Tag.WithValue("Maximum", Indent + 1, Maximum.ToString()));
      Builder.Append(Tag.Close("SVADC", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Channel,Average,SD,Minimum,Maximum";
    }
    public override string ToColumnData()
    {
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + Channel + "," + Average.ToString(CultureInfo.InvariantCulture) + "," + SD.ToString(CultureInfo.InvariantCulture) + "," + Minimum.ToString(CultureInfo.InvariantCulture) + "," + Maximum.ToString(CultureInfo.InvariantCulture);
    }

    
    /// <summary>
    /// When the record would overrun the array, only RawStart and RawLength are filled.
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
		
      // SVGeneric
      Average = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 7);
      Minimum = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 9);
      Maximum = Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 11);
      // SD and Channel are packed together from offset 13: SD takes bits 0 to 14 and Channel bits
      // 15 to 18, so the Channel bits reach into the byte at offset 15.
      SD = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 13, 0, 15);
			// The 4-bit raw value 0 to 15 is shifted by 1 + 12, giving channels 13 to 28; raw 2
			// gives channel 15.
			Channel = (byte)(Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 13, 15, 4) + 1 + 12);
			
			return true;
		}
	}
}
