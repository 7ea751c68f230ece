/*
 * Holds an id and a raw payload and frames them as one byte array.
 */
using Belmeto.SymProCommon;

internal sealed class Packet
{
	private byte[] mData;

	private uint mDmsAddress;

	public byte[] GetPayload()
	{
		return mData;
	}

	public void SetPayload(byte[] inData)
	{
		mData = inData;
	}

	public uint GetId()
	{
		return mDmsAddress;
	}

	public void SetId(uint inDmsAddress)
	{
		mDmsAddress = inDmsAddress;
	}

	public byte[] ToBytes()
	{
		// The layout is four id bytes, then two length bytes, then the payload, so a 10-byte
		// payload gives a 16-byte array.
		byte[] array = new byte[6 + GetPayload().Length];
		Conversion.UIntToBytes(GetId()).CopyTo(array, 0);
		Conversion.UShortToBytes((ushort)GetPayload().Length).CopyTo(array, 4);
		GetPayload().CopyTo(array, 6);
		return array;
	}
}
