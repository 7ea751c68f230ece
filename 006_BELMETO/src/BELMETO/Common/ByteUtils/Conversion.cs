/*
 * Converts numbers, dates and strings to and from the big-endian byte layouts they take in raw
 * data. Most writers have a matching reader: UIntToBytes with FourByteToUInt, DateToBytes with
 * FourByteToDate, StrToBytesNull with BytesNullToStr. Strings are handled as one byte per
 * character, and dates as unsigned 32-bit second counts from BASE_DATETIME. Bit fields are read
 * out of byte arrays by position and width. Key material is built in two steps:
 * PassphraseToKeyBytes hashes a passphrase into 16 bytes, then KeyBytesToKeyWords splits 16 bytes
 * into four words.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using Belmeto.SymProCommon;

namespace BELMETO.Common.ByteUtils
{
[Serializable]
public static class Conversion
{
    /// <summary>
    /// Epoch used by DateToBytes; FourByteToDate builds an equal value of its own, so changing this
    /// one alone would make the write and read sides disagree.
    /// </summary>
    public static readonly DateTime BASE_DATETIME = new DateTime(1970, 1, 1);

    /// <summary>
    /// Turns each byte into one char, most significant byte first on a little-endian host, so
    /// 0x41424344 gives "ABCD".
    /// </summary>
    public static string UIntToStr(uint uInt)
    {
        byte[] bytes = BitConverter.GetBytes(uInt);
        return string.Concat(new string[4]
        {
          ((char) bytes[3]).ToString(),
          ((char) bytes[2]).ToString(),
          ((char) bytes[1]).ToString(),
          ((char) bytes[0]).ToString()
        });
    }

    /// <summary>
    /// BitConverter gives the least significant byte first on a little-endian host, so reversing it
    /// yields big-endian bytes that FourByteToUInt reads back.
    /// </summary>
    public static byte[] UIntToBytes(uint uInt)
    {
        byte[] bytes = BitConverter.GetBytes(uInt);
        return new byte[4]
        {
          bytes[3],
          bytes[2],
          bytes[1],
          bytes[0]
        };
    }

    public static byte[] DateToBytes(DateTime date)
    {
        // Whole seconds after BASE_DATETIME; the cast from double drops any fraction of a second.
        return Conversion.UIntToBytes((uint)(date - Conversion.BASE_DATETIME).TotalSeconds);
    }

    public static byte[] UShortToBytes(ushort uShort)
    {
        byte[] bytes = BitConverter.GetBytes(uShort);
        return new byte[2]
        {
          bytes[1],
          bytes[0]
        };
    }

    public static byte[] ULongToBytes(ulong uLong)
    {
        byte[] bytes = BitConverter.GetBytes(uLong);
        return new byte[8]
        {
          bytes[7],
          bytes[6],
          bytes[5],
          bytes[4],
          bytes[3],
          bytes[2],
          bytes[1],
          bytes[0]
        };
    }

    public static string UShortToStr(ushort uShort)
    {
        byte[] bytes = BitConverter.GetBytes(uShort);
        return string.Concat(new string[2]
        {
          ((char) bytes[1]).ToString(),
          ((char) bytes[0]).ToString()
        });
    }

    /// <summary>
    /// Keeps only the low eight bits of each UTF-16 char, so characters above 255 lose their upper
    /// byte; the result always has str.Length bytes.
    /// </summary>
    public static byte[] StrToBytes(string str)
    {
        byte[] bytes = new byte[str.Length];
        for (int index = 0; index <= str.Length - 1; ++index)
        {
            char ch = str[index];
            bytes[index] = (byte)ch;
        }
        return bytes;
    }

    /// <summary>
    /// Builds a fixed-width field: the string is cut to length or zero-padded, so "AB" with length
    /// 4 gives 41 42 00 00, and null or empty input gives length zero bytes.
    /// </summary>
    public static byte[] StrToBytesNull(string str, int length)
    {
        byte[] bytes = new byte[length];
        if (str != null && str.Length != 0)
        {
            int count = str.Length < length ? str.Length : length;
            for (int index = 0; index < count; ++index)
                bytes[index] = (byte)str[index];
        }
        return bytes;
    }

    /// <summary>
    /// Reads to the end of the array but stops at the first zero byte, undoing the padding
    /// StrToBytesNull adds.
    /// </summary>
    public static string BytesNullToStr(byte[] Bytes)
    {
        return Conversion.BytesNullToStr(Bytes, 0, Bytes.Length - 1);
    }

    public static string BytesNullToStr(byte[] Bytes, int Start)
    {
        return Conversion.BytesNullToStr(Bytes, Start, Bytes.Length - 1);
    }

    /// <summary>
    /// Finish is inclusive, and the scan stops before the first zero byte, so {0x41, 0x00, 0x42}
    /// over the whole array gives "A".
    /// </summary>
    public static string BytesNullToStr(byte[] Bytes, int Start, int Finish)
    {
        StringBuilder stringBuilder = new StringBuilder(Finish - Start + 1);
        for (int index = Start; index <= Finish; ++index)
        {
            if (Bytes[index] == (byte)0)
                break;
            stringBuilder.Append((char)Bytes[index]);
        }
        return stringBuilder.ToString();
    }

    public static string BytesToStr(byte[] Bytes)
    {
        return Conversion.BytesToStr(Bytes, 0, Bytes.Length - 1);
    }

    public static string BytesToStr(byte[] Bytes, int Start)
    {
        return Conversion.BytesToStr(Bytes, Start, Bytes.Length - 1);
    }

    public static string UshortNullToStr(ushort[] Ushorts)
    {
        return Conversion.UshortNullToStr(Ushorts, 0, Ushorts.Length - 1);
    }

    /// <summary>
    /// Same scan as BytesNullToStr but over 16-bit code units, each taken as one char.
    /// </summary>
    public static string UshortNullToStr(ushort[] Ushorts, int Start, int Finish)
    {
        StringBuilder stringBuilder = new StringBuilder(Finish - Start + 1);
        for (int index = Start; index <= Finish; ++index)
        {
            if ((int)Ushorts[index] == 0)
                break;
            stringBuilder.Append((char)Ushorts[index]);
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Unlike BytesNullToStr, zero bytes are copied as NUL characters instead of ending the string.
    /// </summary>
    public static string BytesToStr(byte[] Bytes, int Start, int Finish)
    {
        StringBuilder stringBuilder = new StringBuilder(Finish - Start + 1);
        for (int index = Start; index <= Finish; ++index)
            stringBuilder.Append((char)Bytes[index]);
        return stringBuilder.ToString();
    }

    public static DateTime FourByteToDate(byte[] Bytes)
    {
        return Conversion.FourByteToDate(Bytes, 0);
    }

    public static DateTime FourByteToDate(byte[] Bytes, int start)
    {
        // Reads four big-endian bytes as seconds after the same epoch as BASE_DATETIME.
        return new DateTime(1970, 1, 1).AddSeconds((double)Conversion.FourByteToUInt(Bytes, start));
    }

    public static uint FourByteToUInt(byte[] Bytes)
    {
        return Conversion.FourByteToUInt(Bytes, 0);
    }

    public static uint FourByteToUInt(byte[] Bytes, int Start)
    {
        // Assembled by shifts, so the result is big-endian whatever the host byte order: 00 00 01
        // 02 gives 258.
        return (uint)((int)Bytes[Start] << 24 | (int)Bytes[Start + 1] << 16 | (int)Bytes[Start + 2] << 8) | (uint)Bytes[Start + 3];
    }

    public static ushort TwoByteToUShort(byte[] Bytes)
    {
        return Conversion.TwoByteToUShort(Bytes, 0);
    }

    public static ushort TwoByteToUShort(byte[] Bytes, int Start)
    {
        return (ushort)((uint)Bytes[Start] << 8 | (uint)Bytes[Start + 1]);
    }

    public static short TwoByteToShort(byte[] Bytes)
    {
        return Conversion.TwoByteToShort(Bytes, 0);
    }

    public static short TwoByteToShort(byte[] Bytes, int Start)
    {
        // The 16-bit pattern is reinterpreted as signed, so FF FE gives -2.
        return (short)((uint)Bytes[Start] << 8 | (uint)Bytes[Start + 1]);
    }

    public static ulong EightByteToULong(byte[] Bytes)
    {
        return Conversion.EightByteToULong(Bytes, 0U);
    }

    public static ulong EightByteToULong(byte[] Bytes, uint Start)
    {
        // Each pass moves the earlier bytes up eight bits, so the first byte ends up most
        // significant; the final cast keeps the 64-bit pattern unchanged.
        long value = 0;
        for (int index = 0; index < 8; ++index)
            value = value << 8 | (long)Bytes[(long)Start + (long)index];
        return (ulong)value;
    }

    /// <summary>
    /// Extracts NumBits bits whose position is counted from the most significant bit of StartByte.
    /// Only the bytes the field touches are loaded, big-endian, then shifted and masked.
    /// </summary>
    public static ulong BitPackToUInt(
      byte[] Bytes,
      int StartByte,
      int StartBit,
      int NumBits)
    {
        ulong packed = 0;
        int firstByte = StartByte + StartBit / 8;
        int lastByte = StartByte + (StartBit + NumBits - 1) / 8;
        // Worked case: bytes AB CD, StartByte 0, StartBit 4, NumBits 8. That gives firstByte 0,
        // lastByte 1 and packed 0xABCD; the right shift by 16 - 12 = 4 gives 0xABC, and the mask
        // leaves 0xBC.
        for (int index = firstByte; index <= lastByte; ++index)
            packed += (ulong)Bytes[index] << (lastByte - index) * 8;
        // The mask is built from a 64-bit shift, so it holds the requested width up to 63 bits.
        ulong value = packed >> (lastByte - StartByte + 1) * 8 - (StartBit + NumBits) & ((1UL << NumBits) - 1UL);
        return value;
    }

    public static long BitPackToSInt(byte[] Bytes, int StartByte, int StartBit, int NumBits)
    {
        long int64 = (long)Conversion.BitPackToUInt(Bytes, StartByte, StartBit, NumBits);
        // Two's-complement sign extension: a raw value at or above 2^(NumBits-1) has its sign bit
        // set and is lowered by 2^NumBits, so four bits holding 0xE become 14 - 16 = -2.
        if (int64 >= 1L << (NumBits - 1))
            int64 -= 1L << NumBits;
        return int64;
    }

    /// <summary>
    /// Unlike BitPackToUInt, BitNum counts from the least significant bit, and numbers above 7 move
    /// to later bytes, so BitNum 10 tests bit 2 of bytes[Start + 1].
    /// </summary>
    public static bool BitToBool(byte[] bytes, int Start, int BitNum)
    {
        if (BitNum > 7)
        {
            Start += BitNum / 8;
            BitNum %= 8;
        }
        int bit = (int)bytes[Start] & 1 << BitNum;
        return bit != 0;
    }

    /// <summary>
    /// Gives a big-endian IEEE 754 single on a little-endian host, the layout FourByteToSingle
    /// reads back.
    /// </summary>
    public static byte[] SingleToBytes(float single)
    {
        byte[] bytes = BitConverter.GetBytes(single);
        return new byte[4]
        {
          bytes[3],
          bytes[2],
          bytes[1],
          bytes[0]
        };
    }

    public static float FourByteToSingle(byte[] Bytes, int Start)
    {
        byte[] reversed = new byte[4];
        for (int index = 0; index < 4; ++index)
            reversed[index] = Bytes[Start + (3 - index)];
        float single = BitConverter.ToSingle(reversed, 0);
        // NaN and both infinities never reach the caller; they come back as 99999.
        if (float.IsNaN(single) || float.IsInfinity(single))
            single = 99999f;
        return single;
    }

    /// <summary>
    /// Rounds to six significant digits, dropping the extra digits that widening a float to double
    /// exposes.
    /// </summary>
    public static double SingleToDoubleWithSigFigs(float single)
    {
        // Log10 of zero is negative infinity, so zero returns before the scale is computed.
        if (single == 0.0)
            return 0.0;
        double value = single;
        // The scale brings the value into [0.1, 1): for 12.3f, the floor of log10 is 1 and the
        // scale is 100, so 0.1230000019… rounds to 0.123 and is multiplied back by 100.
        double scale = Math.Pow(10.0, Math.Floor(Math.Log10(Math.Abs(value))) + 1.0);
        return Math.Round(value / scale, 6) * scale;
    }

    public static string BytesToHex(byte[] Bytes)
    {
        return Conversion.BytesToHex(Bytes, string.Empty, 0, Bytes.Length);
    }

    public static string BytesToHex(byte[] Bytes, string Separator)
    {
        return Conversion.BytesToHex(Bytes, Separator, 0, Bytes.Length);
    }

    /// <summary>
    /// Each byte becomes two upper-case hex digits followed by Separator, even after the last byte,
    /// so {0x0A, 0xFF} with "-" gives "0A-FF-".
    /// </summary>
    public static string BytesToHex(byte[] Bytes, string Separator, int start, int length)
    {
        StringBuilder stringBuilder = new StringBuilder();
        for (int index = start; index < start + length; ++index)
            stringBuilder.Append(Bytes[index].ToString("X2") + Separator);
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Reads two characters per byte and ignores an odd final character; null input or any non-hex
    /// pair returns null instead of throwing.
    /// </summary>
    public static byte[] HexToBytes(string Hex)
    {
        try
        {
            byte[] bytes = new byte[Hex.Length / 2];
            for (int index = 0; index < bytes.Length; ++index)
                bytes[index] = Convert.ToByte(Hex.Substring(index * 2, 2), 16);
            return bytes;
        }
        catch
        {
            return (byte[])null;
        }
    }

    /// <summary>
    /// Formats the highest byte first as dotted decimal.
    /// </summary>
    public static string IPToString(uint ip)
    {
        string[] strArray = new string[4];
        for (int index = 0; index < 4; ++index)
            strArray[index] = ((ip >> (3 - index) * 8 & (uint)byte.MaxValue)).ToString();
        return string.Join(".", strArray);
    }

    /// <summary>
    /// Hours do not wrap at 24 and may pass two digits: 90061 gives 25:01:01.
    /// </summary>
    public static string SecondsToHMS(uint seconds)
    {
        return (seconds / 3600U).ToString("00") + ":" + (seconds / 60U % 60U).ToString("00") + ":" + (seconds % 60U).ToString("00");
    }

    /// <summary>
    /// Only the first 16 characters count, each cut to its low byte and zero-padded to 16, so
    /// passphrases that agree on those bytes give the same 16-byte MD5 result.
    /// </summary>
    public static byte[] PassphraseToKeyBytes(string passphrase)
    {
        MD5 md5 = MD5.Create();
        byte[] source = new byte[16];
        byte[] bytes = Conversion.StrToBytes(passphrase);
        Array.Copy((Array)bytes, (Array)source, Math.Min(16, bytes.Length));
        return md5.ComputeHash(source);
    }

    /// <summary>
    /// Short keys are zero-padded and longer ones cut to 16 bytes before being split into four
    /// big-endian words.
    /// </summary>
    public static uint[] KeyBytesToKeyWords(byte[] key)
    {
        byte[] source = new byte[16];
        Array.Copy((Array)key, (Array)source, Math.Min(16, key.Length));
        uint[] keyWords = new uint[4];
        for (int index = 0; index < 4; ++index)
            keyWords[index] = Conversion.FourByteToUInt(source, index * 4);
        return keyWords;
    }
}
}
