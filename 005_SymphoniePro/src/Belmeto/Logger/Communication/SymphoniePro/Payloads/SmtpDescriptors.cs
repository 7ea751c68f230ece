/*
 * Maps a 706-byte mail-settings block to eleven fields and back: server name and 2-byte port,
 * login, sender, recipient, two copy addresses and subject. The constructor and ToBytes must use
 * the same offsets, so changing one field's length shifts every later offset in both. ToString
 * prints the fields one per line, with the password masked.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    [Serializable()]
    public class SmtpDescriptors
    {
        public string HostName;
        public UInt16 HostPort;
        public string Username;
        public string Password;
        public string From;
        public string FromName;
        public string To;
        public string ToName;
        public string CC1;
        public string CC2;
        public string Subject;

        public SmtpDescriptors()
        {
        }

        public SmtpDescriptors(byte[] bytes) :
            this(bytes, 0)
        { }

        public SmtpDescriptors(byte[] bytes, int start)
        {
            // Ranges are inclusive. The host name is 0–63 and the port 64–65, followed by 64-byte
            // fields up to To at 322–385. ToName (386–481) and Subject (610–705) are 96 bytes,
            // while CC1 and CC2 are 64.
            HostName = Conversion.BytesNullToStr(bytes, start, start + 63);
            HostPort = Conversion.TwoByteToUShort(bytes, start + 64);
            Username = Conversion.BytesNullToStr(bytes, start + 66, start + 129);
            Password = Conversion.BytesNullToStr(bytes, start + 130, start + 193);
            From = Conversion.BytesNullToStr(bytes, start + 194, start + 257);
            FromName = Conversion.BytesNullToStr(bytes, start + 258, start + 321);
            To = Conversion.BytesNullToStr(bytes, start + 322, start + 385);
            ToName = Conversion.BytesNullToStr(bytes, start + 386, start + 481);
            CC1 = Conversion.BytesNullToStr(bytes, start + 482, start + 545);
            CC2 = Conversion.BytesNullToStr(bytes, start + 546, start + 609);
            // Subject, the last field, reaches start+705, the final byte of the 706-byte block.
            Subject = Conversion.BytesNullToStr(bytes, start + 610, start + 705);
        }

        /// <summary>
        /// A string field that was never assigned, as after the default constructor, is written
        /// as an empty string.
        /// </summary>
        public byte[] ToBytes()
        {
            // 706 is eight 64-byte texts, two 96-byte texts and the 2-byte port: 512 + 192 + 2.
            byte[] bytes = new byte[706];

            Conversion.StrToBytesNull((HostName ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 0);
            Conversion.UShortToBytes(HostPort).CopyTo(bytes, 64);
            Conversion.StrToBytesNull((Username ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 66);
            Conversion.StrToBytesNull((Password ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 130);
            Conversion.StrToBytesNull((From ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 194);
            Conversion.StrToBytesNull((FromName ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 258);
            Conversion.StrToBytesNull((To ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 322);
            // ToName gets 96 bytes, unlike the 64 bytes of To before it.
            Conversion.StrToBytesNull((ToName ?? string.Empty).TrimEnd(), 96).CopyTo(bytes, 386);
            Conversion.StrToBytesNull((CC1 ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 482);
            Conversion.StrToBytesNull((CC2 ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 546);
            Conversion.StrToBytesNull((Subject ?? string.Empty).TrimEnd(), 96).CopyTo(bytes, 610);

            return bytes;
        }

        public override string ToString()
        {
            System.Text.StringBuilder StrBuild = new System.Text.StringBuilder();

            StrBuild.AppendLine("Address:     " + HostName);
            StrBuild.AppendLine("Port:        " + HostPort);
            StrBuild.AppendLine("Username:    " + Username);
            // The password shows as eight asterisks whatever its length, and as nothing when null
            // or empty, so the stored value never appears in this text.
            StrBuild.AppendLine("Password:    " + (string.IsNullOrEmpty(Password) ? string.Empty : "********"));
            StrBuild.AppendLine("From:        " + From);
            StrBuild.AppendLine("From Name:   " + FromName);
            StrBuild.AppendLine("To:          " + To);
            StrBuild.AppendLine("To Name:     " + ToName);
            StrBuild.AppendLine("CC 1:        " + CC1);
            StrBuild.AppendLine("CC 2:        " + CC2);
            StrBuild.AppendLine("Subject:     " + Subject);

            return StrBuild.ToString();
        }
    }
}
