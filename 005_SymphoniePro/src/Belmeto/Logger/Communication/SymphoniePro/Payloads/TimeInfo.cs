/*
 * Packs two time-source flags and a 64-byte SNTP server name into 65 bytes and reads them back.
 * Byte 0 carries GPS in 0x80 and SNTP in 0x40, the bits the constructor reads as 7 and 6. The name
 * follows at offset 1.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    [Serializable()]
    public class TimeInfo
    {
        public bool UseGPS;
        public bool UseSNTP;
        public string SNTPServer;

        public TimeInfo() 
        { }

        public TimeInfo(byte[] bytes):
            this(bytes, 0)
        { }

        public TimeInfo(byte[] bytes, int start)
        {
            UseGPS = Conversion.BitToBool(bytes, start, 7);
            UseSNTP = Conversion.BitToBool(bytes, start, 6);
            SNTPServer = Conversion.BytesNullToStr(bytes, start+1, start + 64);          
        }
         public byte[] ToBytes()
        {
            byte[] bytes = new byte[65];
            bytes[0] = (byte)(((UseGPS ? 0x80 : 0) | (UseSNTP ? 0x40 : 0)));
            Conversion.StrToBytesNull((SNTPServer ?? string.Empty).TrimEnd(),64).CopyTo(bytes, 1);

            return bytes;
        }
    }
}
