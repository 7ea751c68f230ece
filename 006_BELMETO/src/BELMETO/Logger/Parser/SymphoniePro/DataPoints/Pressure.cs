/*
 * Decodes a Pressure record that holds a single two-byte value into millibars with a timestamp,
 * and writes it as XML or a two-column CSV row; ParsePayload must succeed before either output
 * method is used.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class Pressure : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.Pressure; } // Child class return type here
		}

		// Pressure

		public double MBar;       // y = (x/100)+500    Range: 500 : 1250
		
		public Pressure()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("Pressure", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      // The XML element is named Pressure but carries the MBar value.
      Builder.Append(Tag.WithValue("Pressure", Indent + 1, MBar.ToString()));
      Builder.Append(Tag.Close("Pressure", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,Pressure";
    }
		public override string ToColumnData()
		{
			return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + MBar.ToString(CultureInfo.InvariantCulture);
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

      //Pressure
			MBar = (Conversion.TwoByteToUShort(RawArray, RawArrayStartLocation + 7)/100.0) + 500;

			return true;
		}
	}
}
