// Part of the logger stand-in: big-endian reading and writing of the GPPI payload fields.
using System;
using System.Text;

namespace Belmeto.Stubs.LoggerStandIn
{
    public static class BigEndian
    {
        public static uint ReadUInt32(byte[] b, int i)
        {
            return ((uint)b[i] << 24) | ((uint)b[i + 1] << 16) | ((uint)b[i + 2] << 8) | b[i + 3];
        }

        public static ushort ReadUInt16(byte[] b, int i)
        {
            return (ushort)((b[i] << 8) | b[i + 1]);
        }

        public static void WriteUInt32(byte[] b, int i, uint v)
        {
            b[i] = (byte)(v >> 24);
            b[i + 1] = (byte)(v >> 16);
            b[i + 2] = (byte)(v >> 8);
            b[i + 3] = (byte)v;
        }

        public static void WriteUInt16(byte[] b, int i, ushort v)
        {
            b[i] = (byte)(v >> 8);
            b[i + 1] = (byte)v;
        }

        public static string ReadString(byte[] b, int i, int size)
        {
            int end = i;
            while (end < i + size && end < b.Length && b[end] != 0)
                end++;
            return Encoding.ASCII.GetString(b, i, end - i);
        }

        /// <summary>Seconds since 1970 (UTC), as the logger counts time.</summary>
        public static uint ToSeconds(DateTime time)
        {
            return (uint)(time - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public static DateTime FromSeconds(uint seconds)
        {
            return new DateTime(1970, 1, 1).AddSeconds(seconds);
        }
    }
}
