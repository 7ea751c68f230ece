/*
 * Maps a 304-byte block of dial-up settings to five string fields and back. The byte-array
 * constructors cut fixed slices from a given offset, and ToBytes writes the fields to the same
 * offsets. A PIN of "1234" in the block and an empty PIN on the object stand for each other in
 * both directions.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    public class PPPInfo
    {
        public string DialNumber;
        public string Apn;
        public string Pin;
        public string Username;
        public string Password;

        public PPPInfo()
        {
        }

        public PPPInfo(byte[] bytes) :
            this(bytes, 0)
        { }

        public PPPInfo(byte[] bytes, int start)
        {
            // Slices relative to start are dial number 0–95 (96 bytes), APN 96–159, PIN 160–175,
            // user 176–239 and password 240–303. Each end index is inclusive, which matches the
            // field lengths ToBytes writes.
            DialNumber = Conversion.BytesNullToStr(bytes, start, start + 95);
            Apn = Conversion.BytesNullToStr(bytes, start + 96, start + 159);
            Pin = Conversion.BytesNullToStr(bytes, start + 160, start + 175);
            if (Pin.Trim() == "1234") Pin = String.Empty;
            Username = Conversion.BytesNullToStr(bytes, start + 176, start + 239);
            Password = Conversion.BytesNullToStr(bytes, start + 240, start + 303);
        }

        public byte[] ToBytes()
        {
            byte[] bytes = new byte[304];
            Conversion.StrToBytesNull((DialNumber ?? string.Empty).TrimEnd(), 96).CopyTo(bytes, 0);
            Conversion.StrToBytesNull((Apn ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 96);
            // This assigns the field itself, so after ToBytes an empty or unset Pin reads "1234" on
            // this object.
            if (String.IsNullOrEmpty(Pin)) Pin = "1234";
            Conversion.StrToBytesNull(Pin.TrimEnd(), 16).CopyTo(bytes, 160);
            Conversion.StrToBytesNull((Username ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 176);
            Conversion.StrToBytesNull((Password ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 240);

            return bytes;
        }
    }
}
