/*
 * Holds the site description block of a logger file and converts it to and from a fixed 76-byte
 * layout: a 4-byte site number, three 20-byte text fields, longitude and latitude as signed
 * integers in ten-millionths of a degree, a 2-byte signed altitude, a time zone in quarter hours
 * and a units byte. The byte-array constructor and ToBytes use the same offsets, and the two
 * time-zone helpers translate between the stored quarter hours and the double hours kept in
 * TimeZoneOffset.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class SiteDescriptors
    {
        public uint SiteNumber;
        public String SiteDescription;
        public String Location;
        public String Project;
        public double DegLon;
        public double DegLat;
        public Int16 AltInMeters;
        public double TimeZoneOffset;
        public SvUnits Units;

        public SiteDescriptors()
        {
        }

        public SiteDescriptors(Byte[] bytes) : this(bytes, 0)
        {
        }

        public SiteDescriptors(Byte[] bytes, int start)
        {
            SiteNumber = Conversion.FourByteToUInt(bytes, start + 0);
            SiteDescription = Conversion.BytesNullToStr(bytes, start + 4, start + 23);
            Location = Conversion.BytesNullToStr(bytes, start + 24, start + 43);
            Project = Conversion.BytesNullToStr(bytes, start + 44, start + 63);
            // The unsigned value is reinterpreted as a signed int before scaling, so west and
            // south come out negative, e.g. a stored -1225000000 gives -122.5.
            DegLon = (int) Conversion.FourByteToUInt(bytes, start + 64)/10000000d;
            DegLat = (int) Conversion.FourByteToUInt(bytes, start + 68)/10000000d;
            // Casting through Int16 keeps altitudes below sea level negative.
            AltInMeters = (Int16) Conversion.TwoByteToUShort(bytes, start + 72);
            // The byte is read as signed so zones west of UTC stay negative.
            TimeZoneOffset = ConvertQuarterHourToHour((sbyte) bytes[start + 74]);
            Units = (SvUnits) bytes[start + 75];
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Convert TimeZone from File in sbyte to double value for TZ Offset
        /// </summary>
        public double ConvertQuarterHourToHour(Int16 quarterHour)
        {
            // Magnitudes of 4 or more are turned into hours, e.g. -20 gives -300/60 = -5.0 and 18
            // gives 270/60 = 4.5; smaller magnitudes skip the division and return quarterHour*15.
            if (Math.Abs(quarterHour) >= 4)
                return quarterHour*15/(double)60;
            return quarterHour*15;
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Convert TimeZone from Double into 1/4 hour increments in a short.
        /// </summary>
        public Int16 ConvertHourToQuarterHour(double hour)
        {
            // Values of one hour or more in magnitude are multiplied by 4 and truncated, e.g. 5.5
            // gives 22 and -5 gives -20; smaller magnitudes are divided by 15 instead.
            return (Int16)(Math.Abs(hour) >= 1 ? hour*60d/15 : hour / 15);
        }

        //---------------------------------------------------------------------------
        public override String ToString()
        {
            var sb = new StringBuilder();

            sb.AppendLine($"Site Number:\t{SiteNumber}");
            sb.AppendLine($"Description:\t{SiteDescription}");
            sb.AppendLine($"Location:\t{Location}");
            sb.AppendLine($"Project:\t{Project}");
            sb.AppendLine($"Lat/Lon:\t{DegLat}, {DegLon}");
            sb.AppendLine($"Elevation:\t{AltInMeters}");
            sb.AppendLine($"Timezone:\t{TimeZoneOffset}");
            sb.AppendLine($"Units:\t{Units}");

            return sb.ToString();
        }

        //---------------------------------------------------------------------------
        /// <summary>
        /// Convert Desccriptor to byte array.
        /// </summary>
        public Byte[] ToBytes()
        {
            var buffer = new Byte[76];

            Conversion.UIntToBytes(SiteNumber).CopyTo(buffer, 0);
            // Each string is trimmed and written into a 20-byte slot; a null field is written
            // empty.
            Conversion.StrToBytesNull((SiteDescription ?? string.Empty).TrimEnd(), 20).CopyTo(buffer, 4);
            Conversion.StrToBytesNull((Location ?? string.Empty).TrimEnd(), 20).CopyTo(buffer, 24);
            Conversion.StrToBytesNull((Project ?? string.Empty).TrimEnd(), 20).CopyTo(buffer, 44);

            // Convert.ToInt32 rounds to the nearest integer and throws OverflowException outside
            // the Int32 range; the uint cast keeps the bit pattern, so negative coordinates come
            // back through the signed read in the constructor.
            var b = Convert.ToInt32(DegLon * 10000000);
            Conversion.UIntToBytes((uint) b).CopyTo(buffer, 64);

            var t = Convert.ToInt32(DegLat * 10000000);
            Conversion.UIntToBytes((uint) t).CopyTo(buffer, 68);

            Conversion.UShortToBytes((ushort) AltInMeters).CopyTo(buffer, 72);
            // Only the low byte of the quarter-hour count is kept, e.g. -20 is written as 0xEC and
            // read back as sbyte -20.
            new Byte[] {(Byte) ConvertHourToQuarterHour(TimeZoneOffset)}.CopyTo(buffer, 74);
            buffer[75] = (Byte) Units;

            return buffer;
        }
    }
}
