using System;

namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    using Belmeto.SymProCommon;
    /// <summary>
    /// Class representing a memory block, specified by a start address and a length
    /// </summary>
	public class MemoryTargetWide
	{
		/// <summary>
		/// Begin address
		/// </summary>
		public uint Address;

		/// <summary>
		/// Length (must be non-zero to be useful)
		/// </summary>
		public ushort Length;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Address">Start address</param>
		/// <param name="Length">Length</param>
		public MemoryTargetWide(uint Address, ushort Length)
		{
			this.Address = Address;
			this.Length = Length;
		}

		/// <summary>
		/// Constructor from byte array
		/// </summary>
		/// <param name="Bytes">Bytes to be parsed</param>
		public MemoryTargetWide(byte[] Bytes)
		{
			// Layout is a four-byte address followed by a two-byte length, six bytes in all; Bytes
			// must hold at least six.
			Address = Conversion.FourByteToUInt(Bytes, 0);
			Length = Conversion.TwoByteToUShort(Bytes, 4);
		}

        /// <summary>
        /// Convert to a byte array
        /// </summary>
        /// <returns>Bytes describing this object</returns>
		public byte[] ToBytes()
		{
			var b = new byte[6];
			var aB = Conversion.UIntToBytes(Address);
			var lB = Conversion.UShortToBytes(Length);
			// The length starts at byte 4, right after the address, mirroring the parsing
			// constructor.
			Array.Copy(aB, b, 4);
			Array.Copy(lB, 0, b, 4, 2);
			return b;
		}
	}
}
