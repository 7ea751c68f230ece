/*
 * Holds shared constants for channel counts, the polling interval and the timestamp format. Its
 * helpers rebuild integers from 16-bit Modbus register words, taking the first word as the high
 * half, and look up the local machine's address.
 */
using System.IO;
using System.Net;
using System.Reflection;

namespace iPackAccessDemoClient
{
    public class AppCode
    {
        public static readonly string AssemblyLocation = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        public const byte NUM_PLUS3_CHANNELS = 15;
        public const byte NUM_PRO_CHANNELS = 26;
        public const byte NUM_DATE = 6;
        public const byte NUM_HEADER = 9;
        
        public const int MILLISECOND_POLLING_INTERVAL = 500;
        /// <summary>
        /// Year first, with millisecond precision.
        /// </summary>
        public const string TIMESTAMP_FORMAT = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// Takes two consecutive registers, high word first. Example: registers 0x0001 and 0x0002
        /// at the offset give 0x00010002, which is 65538. The result is an int, so a first word of
        /// 0x8000 or more gives a negative number.
        /// </summary>
        public static int Unsigned32FromTwoRegisters(ushort[] registerBytes, int offset)
        {
            var b = new byte[4];
            b[0] = (byte)(registerBytes[offset] >> 8);
            b[1] = (byte)registerBytes[offset];
            b[2] = (byte)(registerBytes[offset + 1] >> 8);
            b[3] = (byte)registerBytes[offset + 1];

            return ((((b[0] << 24) | (b[1] << 16)) | (b[2] << 8)) | b[3]);
        }

        /// <summary>
        /// Rebuilds the same 16 bits as a signed short, so register 0xFFFF returns -1.
        /// </summary>
        public static short Unsigned16FromOneRegister(ushort[] registerBytes, int offset)
        {
            var b = new byte[2];
            b[0] = (byte)(registerBytes[offset] >> 8);
            b[1] = (byte)registerBytes[offset];

            var temp = (short)((b[0] << 8) | b[1]);
            return temp;
        }

        /// <summary>
        /// Returns the first address in the local host's DNS entry, or an empty string when the
        /// entry lists none.
        /// </summary>
        public static string MyIPs()
        {
            IPAddress[] Ip;
            var IpAddrStr = string.Empty;

            IPHostEntry hostEntry = Dns.GetHostByName(Dns.GetHostName());
            Ip = hostEntry.AddressList;
            if (Ip.Length != 0)
                IpAddrStr = Ip[0].ToString();
            return IpAddrStr;
        }

    }
}
