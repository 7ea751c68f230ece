internal static class ByteCipher
{
    /// <summary>
    /// Decrypts the data in place with a stream derived from the key and
    /// returns the same array.
    /// </summary>
    public static byte[] Decrypt(byte[] key, byte[] data)
    {
        // Needs at least 3 key bytes. The array is decrypted in place, so the caller's buffer is
        // changed.
        byte init     = key[1];

        int length    = (data).Length;

        byte initKey  = (byte)(length + 11 ^ init + 7);

        uint counter  = (key[0] | (uint)key[2] << 8) + ((uint)initKey << 3);

        ushort rotKey = 0;

        for (int i = 0; i < length; i++)
        {
            // One step of the linear congruential generator feeds two output bytes: the low byte
            // of the high 16 bits first, then the high byte.
            if ((i & 1) == 0)
            {
                counter   = counter * 214013u + 2531011u;
                rotKey    = (ushort)(counter >> 16);
            }

            byte shift    = (byte)rotKey;
            rotKey      >>= 8;

            byte temp     = data[i];

            data[i]       = (byte)(temp ^ init ^ (initKey + 3) ^ shift);

            // Each output byte also depends on the previous ciphertext byte, so bytes must be
            // decrypted in order from the start.
            initKey       = temp;
        }
        
        return data;
    }
}
