/*
 * Decodes a PyroSIM record whose four voltage statistics are packed as 19-bit fields, scales each
 * by 100000 and formats the result as XML or a CSV row. ParsePayload sets TimeStamp from offset 3
 * and unpacks the fields from offset 7. ToXML and ToColumnData only read what it stored.
 */
using System;
using System.Globalization;
using System.Text;
using Belmeto.SymProCommon;
using Belmeto.Logger.Parser.SymphoniePro.Exceptions;
namespace Belmeto.Logger.Parser.SymphoniePro.DataPoints
{
	public class PyroSIM : DataPoint
	{
		public override DATAPOINTTYPES DataPointType
		{
			get { return DATAPOINTTYPES.PyroSIM; } // Child class return type here
		}
		
// PyroSIM

		public double AvgVolts;				// y = (x)/100000
		public double MinVolts;				// y = (x)/100000
		public double MaxVolts;				// y = (x)/100000
		public double StdDevVolts;		// y = (x)/100000
		
		public PyroSIM()
		{
		}
    public override string ToXML(int Indent)
    {
      StringBuilder Builder = new StringBuilder();
      Builder.Append(Tag.Open("PyroSIM", Indent));
      Builder.Append(Tag.WithValue("TimeStamp", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff")));
      Builder.Append(Tag.WithValue("AvgVolts", Indent + 1, AvgVolts.ToString()));
      Builder.Append(Tag.WithValue("MinVolts", Indent + 1, MinVolts.ToString()));
      Builder.Append(Tag.WithValue("MaxVolts", Indent + 1, MaxVolts.ToString()));
      Builder.Append(Tag.WithValue("StdDevVolts", Indent + 1, StdDevVolts.ToString()));
      Builder.Append(Tag.Close("PyroSIM", Indent));

      return Builder.ToString();
    }
    public override string ToColumnHeaders()
    {
      return "TimeStamp,AvgVolts,MinVolts,MaxVolts,StdDevVolts";
    }
    public override string ToColumnData()
    {
      return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff") + "," + AvgVolts.ToString(CultureInfo.InvariantCulture) + "," + MinVolts.ToString(CultureInfo.InvariantCulture) + "," + MaxVolts.ToString(CultureInfo.InvariantCulture) + "," + StdDevVolts.ToString(CultureInfo.InvariantCulture);
    }
    /// <summary>
    /// Returns false before reading any field when the start plus the type's byte length exceeds
    /// the array length.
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

      //PyroSIM
			AvgVolts = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7,  0, 19) / 100000.0;
			MinVolts = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 19, 19) / 100000.0;
			MaxVolts = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 38, 19) / 100000.0;
			StdDevVolts = Conversion.BitPackToUInt(RawArray, RawArrayStartLocation + 7, 57, 19) / 100000.0;

			return true;
		}
	}
}
