using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    internal partial class StructureConverters
    {
        //-----------------------------------------
        /// <summary>
        /// Takes the raw bytes and marshalls them to a struct
        /// </summary>
        /// <typeparam name="T">Structure</typeparam>
        /// <param name="rawData">raw bytes</param>
        /// <returns>new structure type</returns>
        internal static T BytesToStructure<T>(byte[] rawData)
        {
            // Swaps in place before pinning, so the caller's array is changed by this call.
            SwapEndianness(typeof(T), rawData, 0);

            T returnValue;

            // Pinning keeps the array from moving while its address is in use.
            var objHandle = GCHandle.Alloc(rawData, GCHandleType.Pinned);

            try
            {
                var pObjet = objHandle.AddrOfPinnedObject();

                returnValue = (T)Marshal.PtrToStructure(pObjet, typeof(T));
            }
            finally
            {
                // Freed in finally so the pin is released even when marshalling throws.
                objHandle.Free();
            }

            return returnValue;
        }

        //-----------------------------------------
        /// <summary>
        /// Converts a structure to its raw byte value
        /// </summary>
        /// <typeparam name="T">Structure</typeparam>
        /// <param name="data"></param>
        /// <returns>byte array</returns>
        internal static byte[] StructureToBytes<T>(T data)
        {
            // Marshalled size follows the struct's Pack and SizeConst attributes, not the managed
            // layout.
            var managedSize = Marshal.SizeOf(data);

            var buffer = new byte[managedSize];

            //converting the data into bytes (blitting)
            var objHandle = GCHandle.Alloc(buffer, GCHandleType.Pinned);

            try
            {
                var pObjet = objHandle.AddrOfPinnedObject();

                Marshal.StructureToPtr(data, pObjet, false);
            }
            finally
            {
                objHandle.Free();
            }

            // Swap happens after marshalling, so the returned bytes are in file byte order.
            SwapEndianness(typeof(T), buffer, 0);

            return buffer;
        }

        //-----------------------------------------
        /// <summary>
        /// Update a bit from a Byte source
        /// </summary>
        /// <param name="sourceByte">Byte source</param>
        /// <param name="position">Position where bit is to be set</param>
        /// <param name="value">value of the bit to set</param>
        /// <returns>Modified Byte</returns>
        internal static byte UpdateBit(byte sourceByte, byte position, bool value)
        {
            // position must be 0 to 7; higher bits are dropped by the byte cast.
            return value == true
                ? (byte) (sourceByte | (1 << position))
                : (byte) (sourceByte & ~(1 << position));
        }

        //-----------------------------------------
        /// <summary>
        /// Returns the value of a bit from the source Byte.
        /// </summary>
        /// <param name="sourceByte">Byte to check for the bit</param>
        /// <param name="position">position of the bit</param>
        /// <returns>True or False</returns>
        internal static bool IsBitSet(byte sourceByte, byte position)
        {
            return (sourceByte & (1 << position)) != 0;
        }

        //-----------------------------------------
        /// <summary>
        /// Takes a raw byte array and converts them to a string
        /// </summary>
        /// <param name="bytes">Byte array to be converted</param>
        /// <returns>A string converted from bytes</returns>
        internal static string BytesToString(byte[] bytes)
        {
            if (bytes == null)
                throw new ArgumentNullException(nameof(bytes));

            // Bytes after the first NUL are zeroed and then trimmed, so text after a terminator is
            // discarded; this also changes the caller's array.
            if (bytes.Any(t => t == '\0'))
            {
                var end = bytes.Length;

                for (var index = 0; index < bytes.Length; index++)
                {
                    if (bytes[index] != '\0')
                        continue;

                    end = index;
                    break;
                }

                Array.Clear(bytes, end, bytes.Length - end);
            }

            return Encoding.GetEncoding("ASCII").GetString(bytes).Trim('\0');
        }

        internal static byte[] StringToBytes(string value, int resultingByteArrayLength)
        {
            if (resultingByteArrayLength.Equals(0))
                throw new ArgumentOutOfRangeException("resultingByteArrayLength");

            var encoding = Encoding.GetEncoding("ASCII");
            // Shorter strings are padded with NULs to the requested length; longer ones are cut
            // to it.
            value = value.PadRight(resultingByteArrayLength, '\0').Substring(0, resultingByteArrayLength); // This is the trick! We're just appending some zeros '\0'
            return encoding.GetBytes(value);
        }
    }
}
