/*
 * Holds a four-word key and uses XTEA.DecryptTea to decrypt fixed-layout buffers, then reads
 * big-endian words from the plaintext. Bytes 0 to 15 become a four-word key and bytes 16 to 19 a
 * logger PIN. The key is supplied either as a uint array or as text holding sixteen hex byte
 * values.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;
using System.Text;
using System.Collections.Generic;

namespace Belmeto.SymProCommon.Crypt
{
    public class RldEncryptionManager
    {
        internal readonly uint[] RldCryptKey;

        public RldEncryptionManager(uint[] rldCryptKey)
        {
            RldCryptKey = rldCryptKey;
        }

        public RldEncryptionManager(string cryptKeyString)
        {
            try
            {
                RldCryptKey = GetCryptKeyFromString(cryptKeyString);
            }
            catch (Exception)
            {
                // Any parsing failure is reported with this format message, including too few hex
                // parts or a part above FF.
                throw new Exception("CryptKeyString must be in form: d4:4e:24:18,2f:5:54:48,d2:19:42:32,1b:23:7b:39");
            }
        }

        internal uint[] GetCryptKeyFromString(string cryptKeyString)
        {
            // Each run of hex digits is one byte and any other characters act as separators, so
            // "01:02:03:04,..." packs into word 0 as 0x01020304. Parts after the sixteenth are
            // ignored.
            List<string> parts = Regex.Matches(cryptKeyString, @"[0-9a-fA-F]+").Cast<Match>().Select(m => m.Value).ToList();
            uint[] cryptKey = new uint[4];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    cryptKey[i] = (cryptKey[i] << 8) | Convert.ToByte(parts[i * 4 + j], 16);

            return cryptKey;
        }

        public string HexKeyFromEncryptedBuffer(byte[] sourceBuffer)
        {
            var key = KeyFromEncryptedBuffer(sourceBuffer);

            // Each word is printed as eight lowercase hex digits, so the result is always 32
            // characters long.
            return key[0].ToString("x").PadLeft(8, '0') +
                key[1].ToString("x").PadLeft(8, '0') +
                key[2].ToString("x").PadLeft(8, '0') +
                key[3].ToString("x").PadLeft(8, '0');
        }

        public uint[] KeyFromEncryptedBuffer(byte[] sourceBuffer)
        {
            // Decrypt tea             
            byte[] outBuffer = new byte[sourceBuffer.Length];
            // Decrypts a copy so the caller's buffer keeps its encrypted bytes. Bytes past the
            // last full eight-byte block stay as they were.
            sourceBuffer.CopyTo(outBuffer, 0);
            XTEA.DecryptTea(outBuffer, RldCryptKey);

            // Get Buffers (All buffers in this file have bytes reveresed)
            uint[] key = {
                ReadBigEndianUInt(outBuffer, 0),
                ReadBigEndianUInt(outBuffer, 4),
                ReadBigEndianUInt(outBuffer, 8),
                ReadBigEndianUInt(outBuffer, 12)
            };
            return key;
        }

        public uint LoggerPinFromEncryptedBuffer(byte[] sourceBuffer)
        {
            // Decrypt tea
            byte[] outBuffer = new byte[sourceBuffer.Length];
            sourceBuffer.CopyTo(outBuffer, 0);
            XTEA.DecryptTea(outBuffer, RldCryptKey);
            return ReadBigEndianUInt(outBuffer, 16);
        }

        /// <summary>
        /// Reading in host order and then reversing yields a big-endian value on a little-endian
        /// host: 01 02 03 04 gives 0x01020304.
        /// </summary>
        private uint ReadBigEndianUInt(byte[] buffer, int start)
        {
            byte[] buf = BitConverter.GetBytes(BitConverter.ToUInt32(buffer, start));
            Array.Reverse(buf);

            return BitConverter.ToUInt32(buf, 0);
        }
    }
}
