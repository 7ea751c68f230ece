using System;
using System.Collections.Generic;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    /// <summary>
    /// Class for package items
    /// </summary>
    public class PackageReturn
    {
        /// <summary>
        /// offset in drive where the data is
        /// </summary>
        public uint Address;

        /// <summary>
        /// length of this item
        /// </summary>
        public uint Length;

        /// <summary>
        /// big daddy file number
        /// </summary>
        public uint Number;

        /// <summary>
        /// empty constructor
        /// </summary>
        public PackageReturn()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="sourceBytes">bytes for an item in a file</param>
        public PackageReturn(byte[] sourceBytes)
        {
            // Each item is three four-byte values, 12 bytes, in the same order that ToBytes writes
            // them.
            Address = Conversion.FourByteToUInt(sourceBytes, 0);
            Length = Conversion.FourByteToUInt(sourceBytes, 4);
            Number = Conversion.FourByteToUInt(sourceBytes, 8);
        }

        /// <summary>
        /// convert yourself to a byte array
        /// </summary>
        /// <returns>byte array representing yourself</returns>
        public byte[] ToBytes()
        {
            // The layout must match the parsing constructor: address, length, then number at
            // offsets 0, 4 and 8.
            byte[] b = new byte[12];
            Conversion.UIntToBytes(Address).CopyTo(b, 0);
            Conversion.UIntToBytes(Length).CopyTo(b, 4);
            Conversion.UIntToBytes(Number).CopyTo(b, 8);
            return b;
        }
    }
}
