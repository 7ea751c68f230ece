/*
 * Stores a device state record made of one flag byte and a 64-byte name field. The bit and string
 * helpers edit the stored struct, which the payload base exchanges through ReadValue and
 * WriteValue.
 */
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed class DeviceStatePayload : BasePayload<DeviceStatePayload.DeviceStateData>
{
	private DeviceStateData mPayload;

	public DeviceStatePayload()
	{
		// The name array is created at its full 64-byte size so that it matches the fixed
		// SizeConst of the packed struct.
		mPayload = new DeviceStateData
		{
			Name = new byte[64]
		};
	}

	public bool IsEnabled()
	{
		return StructSerializer.GetBit(mPayload.Flags, 7);
	}

	public void SetEnabled(bool inBit)
	{
		mPayload.Flags = StructSerializer.SetBit(mPayload.Flags, 7, inBit);
	}

	public bool IsVisible()
	{
		return StructSerializer.GetBit(mPayload.Flags, 6);
	}

	public void SetVisible(bool inBit)
	{
		mPayload.Flags = StructSerializer.SetBit(mPayload.Flags, 6, inBit);
	}

	public string GetName()
	{
		return DecodeString(mPayload.Name);
	}

	public void SetName(string inName)
	{
		mPayload.Name = EncodeString(inName, 64);
	}

	public override DeviceStateData ReadValue()
	{
		// The struct is returned by value, but the returned copy shares the Name array with the
		// stored payload.
		return mPayload;
	}

	public override void WriteValue(DeviceStateData inPayload)
	{
		mPayload = inPayload;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DeviceStateData
	{
		public byte Flags;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
		public byte[] Name;
	}
}
