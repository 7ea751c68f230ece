using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Extension forms of Conversion and StructureConverters, as the data point records call them.
    /// </summary>
    internal static class ConversionExtensions
    {
        internal static bool IsBitSet(this byte sourceByte, byte position)
        {
            return StructureConverters.IsBitSet(sourceByte, position);
        }

        internal static byte UpdateBit(this byte sourceByte, byte position, bool value)
        {
            return StructureConverters.UpdateBit(sourceByte, position, value);
        }

        internal static string BytesToString(this byte[] bytes)
        {
            return StructureConverters.BytesToString(bytes);
        }

        internal static byte[] StringToBytes(this string value, int resultingByteArrayLength)
        {
            return StructureConverters.StringToBytes(value, resultingByteArrayLength);
        }

        internal static T BytesToStructure<T>(this byte[] rawData)
        {
            return StructureConverters.BytesToStructure<T>(rawData);
        }

        internal static byte[] StructureToBytes<T>(this T data)
        {
            return StructureConverters.StructureToBytes(data);
        }

        internal static ushort TwoByteToUShort(this byte[] bytes, int start)
        {
            return Conversion.TwoByteToUShort(bytes, start);
        }

        internal static DateTime FourByteToDate(this byte[] bytes, int start)
        {
            return Conversion.FourByteToDate(bytes, start);
        }

        internal static ulong BitPackToUInt(this byte[] bytes, int startByte, int startBit, int numBits)
        {
            return Conversion.BitPackToUInt(bytes, startByte, startBit, numBits);
        }

        internal static void UIntToBitPack(this ulong number, byte[] bytes, int startByte, int startBit, int numBits)
        {
            Conversion.UIntToBitPack(number, bytes, startByte, startBit, numBits);
        }

        internal static byte[] DateToBytes(this DateTime date)
        {
            return Conversion.DateToBytes(date);
        }

        internal static byte[] UShortToBytes(this ushort value)
        {
            return Conversion.UShortToBytes(value);
        }

        internal static byte[] UIntToBytes(this uint value)
        {
            return Conversion.UIntToBytes(value);
        }

        internal static double SingleToDoubleWithSigFigs(this float single)
        {
            return Conversion.SingleToDoubleWithSigFigs(single);
        }
    }
}
