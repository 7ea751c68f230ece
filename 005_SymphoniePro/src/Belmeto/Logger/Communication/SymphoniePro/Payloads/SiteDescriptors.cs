/*
 * Converts a 76-byte site record to typed fields and back: number, three 20-byte texts, position,
 * altitude, time zone and units. The constructor and ToBytes use the same offsets. Coordinates are
 * stored as signed whole numbers of 1e-7 degrees, and the time zone as a signed byte of quarter
 * hours. The two conversion methods turn that byte into hours and back.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    [Serializable()]
    public partial class SiteDescriptors
    {
        public uint SiteNumber;
        public string SiteDescription;
        public string Location;
        public string Project;
        public double DegLon;
        public double DegLat;
        public Int16 AltInMeters;
        public double TimeZoneOffset;
        public SvUnits Units;

        public SiteDescriptors()
        {
        }

        public SiteDescriptors(byte[] bytes) :
            this(bytes, 0)
        { }

        public SiteDescriptors(byte[] bytes, int start)
        {
            SiteNumber = Conversion.FourByteToUInt(bytes, start);
            SiteDescription = Conversion.BytesNullToStr(bytes, start + 4, start + 23);
            Location = Conversion.BytesNullToStr(bytes, start + 24, start + 43);
            Project = Conversion.BytesNullToStr(bytes, start + 44, start + 63);
            // The unsigned value is cast to Int32 so that west and south stay negative. For
            // example, -73.5 degrees is stored as -735000000 in two's complement and reads back as
            // -73.5.
            DegLon = (Int32)Conversion.FourByteToUInt(bytes, start + 64) / 1e7;
            DegLat = (Int32)Conversion.FourByteToUInt(bytes, start + 68) / 1e7;
            AltInMeters = (Int16)Conversion.TwoByteToUShort(bytes, start + 72);
            // The byte is read as sbyte, so values above 127 become negative. Byte 236 becomes
            // -20, which gives -20 * 15 / 60 = -5.0 hours.
            TimeZoneOffset = ConvertQuarterHourToHour((sbyte)bytes[start + 74]);
            Units = (SvUnits)bytes[start + 75];
        }
        /// <summary>
        /// Converts quarter hours to hours
        /// </summary>
        /// <param name="quarterHour"></param>
        /// <returns></returns>
        public double ConvertQuarterHourToHour(Int16 quarterHour)
        {
            if (Math.Abs(quarterHour) < 4)
            {
                return quarterHour * 15.0; // weird format, hour multiplier is in quarter hours, return converted.
            }

            return quarterHour * 15.0 / 60.0;
        }
        /// <summary>
        /// coverts hour to quarter hours
        /// </summary>
        /// <param name="hour"></param>
        /// <returns></returns>
        public Int16 ConvertHourToQuarterHour(double hour)
        {
            if (Math.Abs(hour) < 1)
            {
                return (Int16)(hour/15.0);
            }

            // The product is truncated toward zero, so only whole quarter hours survive. For
            // example, 5.6 gives 22.4, then 22, which reads back as 5.5.
            return (Int16)(hour * 4);
        }

        public override string ToString()
        {
            System.Text.StringBuilder StrBuild = new System.Text.StringBuilder();
            StrBuild.AppendLine("Site Number: " + SiteNumber);
            StrBuild.AppendLine("Description: " + SiteDescription);
            StrBuild.AppendLine("Location:    " + Location);
            StrBuild.AppendLine("Project:     " + Project);
            StrBuild.AppendLine("Position:    " + DegLat + "," + DegLon);
            StrBuild.AppendLine("Altitude:    " + AltInMeters);
            StrBuild.AppendLine("TimeZoneOff: " + TimeZoneOffset);
            StrBuild.AppendLine("Units:       " + Units.ToString());

            return StrBuild.ToString();
        }


        public byte[] ToBytes()
        {
            Byte[] v = new Byte[76];
            Conversion.UIntToBytes(SiteNumber).CopyTo(v, 0);
            Conversion.StrToBytesNull((SiteDescription ?? string.Empty).TrimEnd(), 20).CopyTo(v, 4);
            Conversion.StrToBytesNull((Location ?? string.Empty).TrimEnd(), 20).CopyTo(v, 24);
            Conversion.StrToBytesNull((Project ?? string.Empty).TrimEnd(), 20).CopyTo(v, 44);
            // Convert.ToInt32 rounds to the nearest integer. The result reaches the record as an
            // unsigned value with the same bits, which the constructor's Int32 cast reverses.
            Conversion.UIntToBytes((UInt32)(Convert.ToInt32(DegLon * 1e7))).CopyTo(v, 64);
            Conversion.UIntToBytes((UInt32)(Convert.ToInt32(DegLat * 1e7))).CopyTo(v, 68);
            Conversion.UShortToBytes((UInt16)AltInMeters).CopyTo(v, 72);
            // An Int16 of -20 becomes the byte 236, which the constructor turns back into -5.0
            // hours.
            new byte[] {(byte)ConvertHourToQuarterHour(TimeZoneOffset)}.CopyTo(v, 74);
            v[75] = (byte)Units;

            return v;
        }
    }
}
