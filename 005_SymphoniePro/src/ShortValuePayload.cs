/*
 * Holds a packed 16-byte struct made of a two-byte value followed by 14 trailing bytes, which the
 * payload base reads and writes. GetValue and SetValue touch only the value.
 */
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed class ShortValuePayload : BasePayload<ShortValuePayload.ShortValueData>
{
	internal ShortValueData state;

	public ShortValuePayload()
	{
		// Data is sized to match its SizeConst of 14, and Value starts at zero.
		state.Data = new byte[14];
	}

	public ushort GetValue()
	{
		return state.Value;
	}

	public void SetValue(ushort inValue)
	{
		state.Value = inValue;
	}

	public override ShortValueData ReadValue()
	{
		return state;
	}

	public override void WriteValue(ShortValueData inPayload)
	{
		state = inPayload;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct ShortValueData
	{
		public ushort Value;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public byte[] Data;
	}
}
