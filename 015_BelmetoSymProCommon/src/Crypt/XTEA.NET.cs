/*
 * Encrypts and decrypts in place with a 32-round Feistel-style cipher that works on two-word
 * blocks under a four-word key. Byte arrays are handled as consecutive 8-byte blocks of two
 * big-endian words via Conversion, and the result is written back. A trailing partial block or a
 * final odd word is never touched. Decryption undoes encryption step by step in reverse order, so
 * both sides need the same key.
 */
namespace Belmeto.SymProCommon.Crypt
{
    public static class XTEA
    {
        public static void EncryptTea(byte[] data, uint[] key)
        {
            // Integer division skips an incomplete final block: a 20-byte array processes bytes 0
            // to 15 and leaves bytes 16 to 19 unchanged.
            for (int i = 0; i < data.Length / 8; i++)
                EncryptTea(data, i * 8, key);
        }

        public static void EncryptTea(uint[] words, uint[] key)
        {
            for (int i = 0; i < words.Length / 2; i++)
                EncryptTea(words, i * 2, key);
        }

        static void EncryptTea(byte[] bytes, int startByte, uint[] key)
        {
            // ensure we're dealing with uint's since the algorithm has implicit rollover
            uint[] words =
            {
                (uint)Conversion.FourByteToUInt(bytes, startByte),
                (uint)Conversion.FourByteToUInt(bytes, startByte+4)
            };

            EncryptTea(words, 0, key);

            Conversion.UIntToBytes(words[0]).CopyTo(bytes, startByte);
            Conversion.UIntToBytes(words[1]).CopyTo(bytes, startByte + 4);
        }

        static void EncryptTea(uint[] words, int startIdx, uint[] key)
        {
            const int NumRounds = 32;
            const uint Delta = 0x9E3779B9;

            uint sum = 0;
            for (int j = 0; j < NumRounds; j++)
            {
                // The round relies on uint arithmetic wrapping modulo 2^32. The first half-round
                // picks its key word from the low two bits of sum, and the second half-round from
                // bits 11 and 12.
                words[startIdx] += (((words[startIdx + 1]) << 4) ^ ((words[startIdx + 1]) >> 5))
                    + ((words[startIdx + 1]) ^ sum) + key[sum & 3];
                sum += Delta;
                words[startIdx + 1] += (((words[startIdx]) << 4) ^ ((words[startIdx]) >> 5))
                    + ((words[startIdx]) ^ sum) + key[(sum >> 11) & 3];
            }
        }

        public static void DecryptTea(byte[] data, uint[] key)
        {
            for (int i = 0; i < data.Length / 8; i++)
                DecryptTea(data, i * 8, key);
        }

        public static void DecryptTea(uint[] words, uint[] key)
        {
            for (int i = 0; i < words.Length / 2; i++)
                DecryptTea(words, i * 2, key);
        }

        static void DecryptTea(byte[] bytes, int startByte, uint[] key)
        {
            // ensure we're dealing with uint's since the algorithm has implicit rollover
            uint[] words =
            {
                (uint)Conversion.FourByteToUInt(bytes, startByte),
                (uint)Conversion.FourByteToUInt(bytes, startByte+4)
            };

            DecryptTea(words, 0, key);

            Conversion.UIntToBytes(words[0]).CopyTo(bytes, startByte);
            Conversion.UIntToBytes(words[1]).CopyTo(bytes, startByte + 4);
        }

        static void DecryptTea(uint[] words, int startIdx, uint[] key)
        {
            const int NumRounds = 32;
            const uint Delta = 0x9E3779B9;
            // Equals 32 times Delta modulo 2^32, which is the sum left after the 32 encryption
            // rounds, so decryption starts where encryption ended.
            const uint Sum = 0xc6ef3720;

            uint sum = Sum;
            for (int j = 0; j < NumRounds; j++)
            {
                // Undoes the second half-round first with the same sum, then steps sum back before
                // undoing the first half-round.
                words[startIdx + 1] -= (((words[startIdx]) << 4) ^ ((words[startIdx]) >> 5))
                    + ((words[startIdx]) ^ sum) + key[(sum >> 11) & 3];
                sum -= Delta;
                words[startIdx] -= (((words[startIdx + 1]) << 4) ^ ((words[startIdx + 1]) >> 5))
                    + ((words[startIdx + 1]) ^ sum) + key[sum & 3];
            }
        }
    }
}
