/*
 * Holds a single byte in a one-byte packed struct for the shared payload base. GetByte and SetByte
 * edit the same stored struct that ReadValue and WriteValue hand over and replace.
 */
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed class BytePayload : BasePayload<BytePayload.ByteValueData>
{
	private ByteValueData mPayload;

	public BytePayload()
	{
		mPayload = default(ByteValueData);
	}

	public byte GetByte()
	{
		return mPayload.Value;
	}

	public void SetByte(byte inValue)
	{
		mPayload.Value = inValue;
	}

	public override ByteValueData ReadValue()
	{
		return mPayload;
	}

	public override void WriteValue(ByteValueData inPayload)
	{
		mPayload = inPayload;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct ByteValueData
	{
		public byte Value;
	}
}
