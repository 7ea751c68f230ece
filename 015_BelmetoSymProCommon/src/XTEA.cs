/*
 * Encrypts and decrypts data in place with XTEA, using 32 cycles, a 64-bit block held as two
 * 32-bit words, and a four-word key. The public overloads walk a byte array in 8-byte blocks or a
 * word array in word pairs. Each byte block is turned into two words with Conversion, run through
 * the word routine and written back at the same offset. Trailing bytes, or a trailing odd word,
 * that do not fill a block are left unchanged.
 */
using System;

namespace Belmeto.SymProCommon
{
    public static class XTEA
    {
        //Xtended Tiny Encryption Algorithm:
        //Data has to be aligned to 8 bytes, otherwise it will be cut off
        /// <summary>
        /// Encrypts with the Xtended Tiny Encryption Algorithm (XTEA).
        /// Format: 8 bytes per call 
        /// </summary>
        public static void EncryptTea(byte[] data, uint[] key)
        {
            // Integer division drops the tail: a 13-byte array gives 13 / 8 = 1 block, and bytes 8
            // to 12 stay as they were.
            for (var i = 0; i < data.Length / 8; i++)
                EncryptTea(data, i * 8, key);
        }

        public static void EncryptTea(uint[] words, uint[] key)
        {
            for (var i = 0; i < words.Length / 2; i++)
                EncryptTea(words, i * 2, key);
        }

        private static void EncryptTea(byte[] a, int offset, uint[] key)
        {
            // Working on a two-word copy lets the byte and word forms share one round routine.
            var test = new[] {Conversion.FourByteToUInt(a, offset), Conversion.FourByteToUInt(a, offset + 4)};
            EncryptTea(test, 0, key);
            Conversion.UIntToBytes(test[0]).CopyTo(a, offset);
            Conversion.UIntToBytes(test[1]).CopyTo(a, offset + 4);
        }

        private static void EncryptTea(uint[] a, int offset, uint[] key)
        {
            uint sum = 0;
            const uint delta = 0x9E3779B9;

            for (var i = 0; i < 32; ++i)
            {
                // The rounds rely on wrapping 32-bit arithmetic, which C# gives by default; key
                // words are picked by sum & 3 here and by (sum >> 11) & 3 below, so key needs at
                // least four words and only key[0] to key[3] are used.
                a[offset] += ((a[offset + 1] << 4) ^ (a[offset + 1] >> 5)) + (a[offset + 1] ^ sum) + key[sum & 3];
                sum += delta;
                a[offset + 1] += ((a[offset] << 4) ^ (a[offset] >> 5)) + (a[offset] ^ sum) + key[(sum >> 11) & 3];
            }
        }

        /// <summary>
        /// Decrypts with the Xtended Tiny Encryption Algorithm (XTEA).
        /// Format: 8 bytes per call 
        /// </summary>
        public static void DecryptTea(byte[] data, uint[] key)
        {
            for (var i = 0; i < data.Length / 8; i++)
                DecryptTea(data, i * 8, key);
        }

        public static void DecryptTea(uint[] words, uint[] key)
        {
            for (var i = 0; i < words.Length / 2; i++)
                DecryptTea(words, i * 2, key);
        }

        private static void DecryptTea(byte[] a, int offset, uint[] key)
        {
            var test = new[] { Conversion.FourByteToUInt(a, offset), Conversion.FourByteToUInt(a, offset + 4) };
            DecryptTea(test, 0, key);
            Conversion.UIntToBytes(test[0]).CopyTo(a, offset);
            Conversion.UIntToBytes(test[1]).CopyTo(a, offset + 4);
        }

        private static void DecryptTea(uint[] a, int offset, uint[] key)
        {
            // Decryption starts from the sum that encryption ends with: 32 × 0x9E3779B9 wraps to
            // 0xC6EF3720 in 32 bits, and each round undoes the encryption steps in reverse order,
            // second word first.
            uint sum = 0xC6EF3720;
            const uint delta = 0x9E3779B9;

            for (var i = 0; i < 32; i++)
            {
                a[offset + 1] -= ((a[offset] << 4) ^ (a[offset] >> 5)) + (a[offset] ^ sum) + key[(sum >> 11) & 3];
                sum -= delta;
                a[offset] -= ((a[offset + 1] << 4) ^ (a[offset + 1] >> 5)) + (a[offset + 1] ^ sum) + key[sum & 3];
            }
        }
    }
}
