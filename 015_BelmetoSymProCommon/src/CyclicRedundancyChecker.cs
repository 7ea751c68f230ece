namespace Belmeto.SymProCommon
{
    /// <summary>
    /// The ZMODEM check of the data files and frames: CRC-16, polynomial 0x1021, initial value 0.
    /// </summary>
    public static class CyclicRedundancyChecker
    {
        /// <summary>
        /// CRC of bytes[start] through bytes[end], both included.
        /// </summary>
        public static ushort CalculateCrc(byte[] bytes, int start, int end)
        {
            ushort crc = 0;
            for (var i = start; i <= end; i++)
            {
                crc ^= (ushort)(bytes[i] << 8);
                for (var bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 0x8000) != 0 ? (ushort)((crc << 1) ^ 0x1021) : (ushort)(crc << 1);
                }
            }
            return crc;
        }
    }
}
