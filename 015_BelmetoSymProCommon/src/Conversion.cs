/*
 * Converts numbers, dates and strings to and from big-endian byte layouts, and reads or writes
 * fields at arbitrary bit positions inside byte arrays. The writers reverse BitConverter output,
 * which assumes a little-endian host, while the FourByte, TwoByte and EightByte readers assemble
 * values with shifts. Strings map one char to one byte. Dates are stored as uint seconds counted
 * from BASE_DATETIME.
 */
using System;
using System.Text;

namespace Belmeto.SymProCommon
{
    public static class Conversion
    {
        /// <summary>
        /// The Unix epoch with DateTimeKind.Unspecified; every four-byte date is a count of whole
        /// seconds from this point.
        /// </summary>
        public static readonly DateTime BASE_DATETIME = new DateTime(1970, 1, 1);

        public static string UIntToStr(uint uInt)
        {
            byte[] bytes = BitConverter.GetBytes(uInt);

            // Each byte becomes one char, most significant first, so 0x41424344 gives "ABCD" on a
            // little-endian host.
            return ((char)bytes[3]) + "" + ((char)bytes[2]) + "" + ((char)bytes[1]) + "" + ((char)bytes[0]);
        }

        public static byte[] UIntToBytes(uint uInt)
        {
            byte[] bytes = BitConverter.GetBytes(uInt);
            // Reverses BitConverter's little-endian order to big-endian: 0x01020304 gives {1, 2,
            // 3, 4}.
            return new byte[] { bytes[3], bytes[2], bytes[1], bytes[0] };
        }

        public static byte[] DateToBytes(DateTime date)
        {
            // Fractional seconds are dropped, and the date must lie no earlier than BASE_DATETIME
            // for the count to fit in a uint.
            return UIntToBytes((uint)(date - BASE_DATETIME).TotalSeconds);
        }

        public static byte[] UShortToBytes(ushort uShort)
        {
            byte[] bytes = BitConverter.GetBytes(uShort);
            return new byte[] { bytes[1], bytes[0] };
        }

        public static byte[] ULongToBytes(ulong uLong)
        {
            byte[] input = BitConverter.GetBytes(uLong);

            byte[] outResult = { input[7], input[6], input[5], input[4], input[3], input[2], input[1], input[0] };

            return outResult;
        }

        public static string UShortToStr(ushort uShort)
        {
            byte[] bytes = BitConverter.GetBytes(uShort);
            return ((char)bytes[1]) + "" + ((char)bytes[0]);
        }

        public static byte[] StrToBytes(string str)
        {
            // One byte per char; in the default unchecked context the cast keeps only the low 8
            // bits, so characters above 0xFF lose data.
            byte[] return_bytes = new byte[str.Length];

            for (int i = 0; i <= str.Length - 1; i++)
            {
                char charTest = str[i];
                return_bytes[i] = (byte)charTest;
            }

            return return_bytes;
        }

        /// <summary>
        /// Builds a fixed-length field: the string is truncated or zero-padded to length, so "AB"
        /// with length 4 gives 41 42 00 00. Null or empty input gives all zeros, and a string of
        /// length or more chars gets no terminating zero.
        /// </summary>
        public static byte[] StrToBytesNull(string str, int length)
        {
            byte[] returnBytes = new byte[length];
            if (str == null || str.Length == 0)
                return returnBytes;

            int strLength = str.Length < length ? str.Length : length;

            for (int i = 0; i < strLength; i++)
                returnBytes[i] = (byte)str[i];

            return returnBytes;
        }

        public static string BytesNullToStr(byte[] Bytes)
        {
            return BytesNullToStr(Bytes, 0, Bytes.Length - 1);
        }

        public static string BytesNullToStr(byte[] Bytes, int Start)
        {
            return BytesNullToStr(Bytes, Start, Bytes.Length - 1);
        }

        /// <summary>
        /// Finish is inclusive and reading stops at the first zero byte, so 41 42 00 00 gives "AB".
        /// An empty array makes Finish -1, which yields an empty string.
        /// </summary>
        public static string BytesNullToStr(byte[] Bytes, int Start, int Finish)
        {
            StringBuilder Retval = new StringBuilder(Finish - Start + 1);
            for (int i = Start; i <= Finish; i++)
            {
                if (Bytes[i] == 0)
                    break;
                Retval.Append((char)Bytes[i]);
            }
            return Retval.ToString();
        }

        public static string BytesToStr(byte[] Bytes)
        {
            return BytesToStr(Bytes, 0, Bytes.Length - 1);
        }

        public static string BytesToStr(byte[] Bytes, int Start)
        {
            return BytesToStr(Bytes, Start, Bytes.Length - 1);
        }

        public static string UshortNullToStr(ushort[] Ushorts)
        {
            return UshortNullToStr(Ushorts, 0, Ushorts.Length - 1);
        }

        public static string UshortNullToStr(ushort[] Ushorts, int Start, int Finish)
        {
            StringBuilder Retval = new StringBuilder(Finish - Start + 1);
            for (int i = Start; i <= Finish; i++)
            {
                if (Ushorts[i] == 0)
                    break;
                Retval.Append((char)Ushorts[i]);
            }
            return Retval.ToString();
        }


        /// <summary>
        /// Unlike BytesNullToStr, zero bytes are kept as NUL characters and the whole inclusive
        /// range is converted.
        /// </summary>
        public static string BytesToStr(byte[] Bytes, int Start, int Finish)
        {
            StringBuilder Retval = new StringBuilder(Finish - Start + 1);
            for (int i = Start; i <= Finish; i++)
                Retval.Append((char)Bytes[i]);
            return Retval.ToString();
        }

        public static DateTime FourByteToDate(byte[] Bytes)
        {
            return FourByteToDate(Bytes, 0);
        }

        public static DateTime FourByteToDate(byte[] Bytes, int start)
        {
            return BASE_DATETIME.AddSeconds(FourByteToUInt(Bytes, start));
        }

        public static uint FourByteToUInt(byte[] Bytes)
        {
            return FourByteToUInt(Bytes, 0);
        }

        /// <summary>
        /// Uses shifts, so the result does not depend on host byte order: 01 02 03 04 gives
        /// 0x01020304.
        /// </summary>
        public static uint FourByteToUInt(byte[] Bytes, int Start)
        {
            return
                (((uint)Bytes[Start + 0]) << 24) |
                (((uint)Bytes[Start + 1]) << 16) |
                (((uint)Bytes[Start + 2]) << 8) |
                (((uint)Bytes[Start + 3]));
        }

        public static ushort TwoByteToUShort(byte[] Bytes)
        {
            return TwoByteToUShort(Bytes, 0);
        }

        public static ushort TwoByteToUShort(byte[] Bytes, int Start)
        {
            return (ushort)(((ushort)Bytes[Start]) << 8 | ((ushort)Bytes[Start + 1]));
        }

        public static short TwoByteToShort(byte[] Bytes)
        {
            return TwoByteToShort(Bytes, 0);
        }

        public static short TwoByteToShort(byte[] Bytes, int Start)
        {
            // The cast to short carries the sign from the high byte: FF FE gives 0xFFFE, which
            // becomes -2.
            return (short)((Bytes[Start] << 8) | (Bytes[Start + 1]));
        }

        public static ulong EightByteToULong(byte[] Bytes)
        {
            return EightByteToULong(Bytes, 0);
        }

        public static ulong EightByteToULong(byte[] Bytes, uint Start)
        {
            ulong temp = 0;
            for (int i = 0; i < 8; i++)
            {
                temp = temp << 8 | Bytes[Start + i];
            }

            return temp;
        }

        /// <summary>
        /// Reads an unsigned field of NumBits bits that starts StartBit bits after the most
        /// significant bit of Bytes[StartByte]. StartBit may exceed 7. Example: bytes AB CD with
        /// StartBit 4 and NumBits 8 give indexes 0 and 1, so ret is 0xABCD. It is then shifted
        /// right by 16 - 12 = 4 to 0xABC, and the 0xFF mask leaves 0xBC.
        /// </summary>
        public static ulong BitPackToUInt(byte[] Bytes, int StartByte, int StartBit, int NumBits)
        {
            ulong ret = 0;
            int first_byte_ndx = StartByte + (StartBit / 8);	//int div yields floor
            int last_byte_ndx = StartByte + ((StartBit + NumBits - 1) / 8);

            for (int i = first_byte_ndx; i <= last_byte_ndx; i++)
                ret += (ulong)Bytes[i] << ((last_byte_ndx - i) * 8);

            // Drops the bits that follow the field in its last byte. The count is measured from
            // StartByte, so it still holds when StartBit skips whole bytes.
            ret = ret >> ((last_byte_ndx - StartByte + 1) * 8 - (StartBit + NumBits));

            ret = ret & ((1UL << NumBits) - 1);

            return ret;
        }

        /// <summary>
        /// Inverse of BitPackToUInt: writes the low numBits of number into the same bit positions
        /// and leaves every other bit unchanged. With bytes AB CD, startBit 4, numBits 8 and number
        /// 0x12, the shifted value is 0x120 and the shifted mask is 0xFF0, giving A1 2D.
        /// </summary>
        public static void UIntToBitPack(ulong number, byte[] bytes, int startByte, int startBit, int numBits)
        {
            int firstByteNdx = startByte + (startBit / 8);	//int div yields floor
            int lastByteNdx = startByte + ((startBit + numBits - 1) / 8);
            ulong mask = (1UL << numBits) - 1;

            // constrain the input number to the appropriate number of bits
            number = number & mask;

            // shift number into position
            number <<= (((lastByteNdx - startByte + 1) * 8) - (startBit + numBits));
            mask <<= (((lastByteNdx - startByte + 1) * 8) - (startBit + numBits));
            mask = ~mask;
            // BitConverter yields the least significant byte first on a little-endian host, so j =
            // 0 pairs with lastByteNdx and the loop walks backward.
            byte[] maskBytes = BitConverter.GetBytes(mask);
            byte[] numberBytes = BitConverter.GetBytes(number);

            // assign to our array
            int j = 0;
            for (int i = lastByteNdx; i >= firstByteNdx; i--)
            {
                bytes[i] &= maskBytes[j];
                bytes[i] |= numberBytes[j++];
            }
        }

        /// <summary>
        /// Sign-extends the field as two's complement: with NumBits 4, the raw value 14 is at least
        /// 8, so the result is 14 - 16 = -2.
        /// </summary>
        public static long BitPackToSInt(byte[] Bytes, int StartByte, int StartBit, int NumBits)
        {
            long ret = (long)BitPackToUInt(Bytes, StartByte, StartBit, NumBits);

            //If high bit on, it is negative, so convert to Signed int
            if (ret >= (1L << (NumBits - 1)))
                ret -= (1L << NumBits);

            return ret;
        }

        /// <summary>
        /// Unlike the bit-pack methods, BitNum counts from the least significant bit: BitNum 10
        /// moves to byte Start + 1 and tests mask 0x04.
        /// </summary>
        public static bool BitToBool(byte[] bytes, int Start, int BitNum)
        {
            //Bit number greater than one byte, convert to num bytes to skip and adjust bit num
            if (BitNum > 7)
            {
                Start += (BitNum / 8);
                BitNum %= 8;
            }

            return ((bytes[Start] & (1 << BitNum)) > 0);
        }

        public static byte[] SingleToBytes(float single)
        {
            byte[] inBytes = BitConverter.GetBytes(single);

            return new byte[] { inBytes[3], inBytes[2], inBytes[1], inBytes[0] };
        }

        public static float FourByteToSingle(byte[] Bytes, int Start)
        {
            byte[] newBytes = new byte[4];
            for (int iii = 0; iii < 4; iii++)
            {
                newBytes[iii] = Bytes[Start + 3 - iii];
            }

            float ret = BitConverter.ToSingle(newBytes, 0);
            // NaN and both infinities are replaced by 99999, so callers always receive a finite
            // value.
            if (float.IsNaN(ret))
                ret = 99999;
            if (float.IsInfinity(ret))
                ret = 99999;

            return ret;
        }

        /// <summary>
        /// Widens a float to double keeping six significant digits; zero returns early because
        /// Log10(0) is negative infinity. For 0.1f the double is about 0.10000000149, so exp is
        /// 10^0 = 1 and rounding to six decimals gives 0.1.
        /// </summary>
        public static double SingleToDoubleWithSigFigs(float single)
        {
            if (single == 0)
                return 0.0;

            double result = single;
            double exp = Math.Pow(10, Math.Floor(Math.Log10(Math.Abs(result))) + 1);

            return exp * Math.Round(result / exp, 6);
        }

        public static string BytesToHex(byte[] Bytes)
        {
            return BytesToHex(Bytes, string.Empty, 0, Bytes.Length);
        }

        public static string BytesToHex(byte[] Bytes, string Separator)
        {
            return BytesToHex(Bytes, Separator, 0, Bytes.Length);
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, each followed by Separator, including after
        /// the last byte: {0x0A, 0xFF} with ":" gives "0A:FF:".
        /// </summary>
        public static string BytesToHex(byte[] Bytes, string Separator, int start, int length)
        {
            StringBuilder ret = new StringBuilder();
            for (int i = start; i < start + length; i++)
            {
                ret.Append(Bytes[i].ToString("X2") + Separator);
            }
            return ret.ToString();
        }

        /// <summary>
        /// Reads two hex digits per byte and ignores a trailing odd character. A null string or any
        /// invalid digit makes the method return null.
        /// </summary>
        public static byte[] HexToBytes(string Hex)
        {
            try
            {
                byte[] ret = new byte[Hex.Length / 2];

                for (int i = 0; i < ret.Length; i++)
                    ret[i] = Convert.ToByte(Hex.Substring(i * 2, 2), 16);

                return ret;
            }
            catch
            {
                return null;
            }
        }

        public static string IPToString(uint ip)
        {
            string[] IPBytes = new string[4];

            for (int i = 0; i < 4; i++)
                IPBytes[i] = ((ip >> (3 - i) * 8) & 0xff).ToString();

            return string.Join(".", IPBytes);
        }

        public static string SecondsToHMS(uint seconds)
        {
            // Hours do not wrap at 24: 90061 seconds gives "25:01:01".
            return (seconds / 3600).ToString("00") + ":" + ((seconds / 60) % 60).ToString("00") + ":" + (seconds % 60).ToString("00");
        }

        /// <summary>
        /// Copies at most the first 16 passphrase chars, one byte each, into a zero-filled buffer
        /// and hashes that buffer with MD5. Characters after the sixteenth do not affect the key.
        /// </summary>
        public static byte[] PassphraseToKeyBytes(string passphrase)
        {
            System.Security.Cryptography.MD5 md5Hasher = System.Security.Cryptography.MD5.Create();
            byte[] key = new byte[16];
            byte[] pkey = StrToBytes(passphrase);
            Array.Copy(pkey, key, Math.Min(key.Length, pkey.Length));
            return md5Hasher.ComputeHash(key);
        }

        /// <summary>
        /// Truncates or zero-pads the key to 16 bytes, then reads four big-endian words, so input
        /// of any length yields a four-word key.
        /// </summary>
        public static UInt32[] KeyBytesToKeyWords(byte[] key)
        {
            // make sure it's the right length, if not, right-pad with null
            byte[] newKey = new byte[16];
            Array.Copy(key, newKey, Math.Min(16, key.Length));

            UInt32[] wordArr = new UInt32[4];
            for (int i = 0; i < 4; i++)
                wordArr[i] = FourByteToUInt(newKey, i * 4);

            return wordArr;
        }
    }
}
