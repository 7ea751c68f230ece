/*
 * Wraps fixed-layout device, hardware-target, label, record and firmware-status structs in payload
 * classes whose getters and setters work on a private struct field. Strings pass through the base
 * class's EncodeString and DecodeString at fixed widths of 16 or 20 bytes, and single flags are
 * bits of a Flags byte accessed through StructSerializer. ReadValue returns the struct and
 * WriteValue replaces it whole, which is how data is taken out for sending or loaded in after
 * receipt. DeviceRecordPayload embeds the struct of EquipmentInfoPayload and exchanges it through
 * new EquipmentInfoPayload objects.
 */
using System;
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;

/// <summary>
/// The flag bits used are 7 for active, 6 for enabled, 4 for locked and 1 for faulted.
/// </summary>
internal sealed class EquipmentInfoPayload : BasePayload<EquipmentInfoPayload.DeviceInfoData>
{
	private DeviceInfoData _packet;

	public EquipmentInfoPayload()
	{
		// Only DeviceName is allocated here, and the numeric fields start at zero.
		_packet = new DeviceInfoData { DeviceName = new byte[20] };
	}

	public override DeviceInfoData ReadValue()
	{
		return _packet;
	}

	public override void WriteValue(DeviceInfoData value)
	{
		_packet = value;
	}

	public uint GetDeviceId()
	{
		return _packet.DeviceId;
	}

	public void SetDeviceId(uint value)
	{
		_packet.DeviceId = value;
	}

	public string GetDeviceName()
	{
		return DecodeString(_packet.DeviceName);
	}

	/// <summary>
	/// The width of 20 matches the 20-byte SizeConst of DeviceName.
	/// </summary>
	public void SetDeviceName(string value)
	{
		_packet.DeviceName = EncodeString(value, 20);
	}

	public uint GetFirstSeen()
	{
		return _packet.FirstSeen;
	}

	public void SetFirstSeen(uint value)
	{
		_packet.FirstSeen = value;
	}

	public uint GetLastSeen()
	{
		return _packet.LastSeen;
	}

	public void SetLastSeen(uint value)
	{
		_packet.LastSeen = value;
	}

	public ushort GetModel()
	{
		return _packet.Model;
	}

	public void SetModel(ushort value)
	{
		_packet.Model = value;
	}

	public uint GetOffset()
	{
		return _packet.Offset;
	}

	public void SetOffset(uint value)
	{
		_packet.Offset = value;
	}

	public uint GetLength()
	{
		return _packet.Length;
	}

	public void SetLength(uint value)
	{
		_packet.Length = value;
	}

	public ushort GetRevision()
	{
		return _packet.Revision;
	}

	public void SetRevision(ushort value)
	{
		_packet.Revision = value;
	}

	public byte GetKind()
	{
		return _packet.Kind;
	}

	public void SetKind(byte value)
	{
		_packet.Kind = value;
	}

	public byte GetChannel()
	{
		return _packet.Channel;
	}

	public void SetChannel(byte value)
	{
		_packet.Channel = value;
	}

	public byte GetLevel()
	{
		return _packet.Level;
	}

	public void SetLevel(byte value)
	{
		_packet.Level = value;
	}

	public bool IsActive()
	{
		return StructSerializer.GetBit(ReadValue().Flags, 7);
	}

	public void SetActive(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(ReadValue().Flags, 7, value);
	}

	public bool IsDeviceEnabled()
	{
		return StructSerializer.GetBit(ReadValue().Flags, 6);
	}

	public void SetDeviceEnabled(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(ReadValue().Flags, 6, value);
	}

	public bool IsDeviceLocked()
	{
		return StructSerializer.GetBit(ReadValue().Flags, 4);
	}

	public void SetDeviceLocked(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(ReadValue().Flags, 4, value);
	}

	public bool IsFaulted()
	{
		return StructSerializer.GetBit(ReadValue().Flags, 1);
	}

	public void SetFaulted(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(ReadValue().Flags, 1, value);
	}

	/// <summary>
	/// Pack = 1 places the fields back to back with no alignment gaps, giving 56 bytes. The
	/// Reserved fields hold their places in the layout, and no accessor touches them.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DeviceInfoData
	{
		public uint DeviceId;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] DeviceName;
		public uint Offset;
		public uint Length;
		public ushort Revision;
		public ushort Reserved1;
		public uint FirstSeen;
		public uint LastSeen;
		public ushort Model;
		public ushort Reserved2;
		public byte Reserved3;
		public byte Flags;
		public byte Kind;
		public byte Channel;
		public byte Reserved4;
		public byte Reserved5;
		public byte Level;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
		public byte[] Padding;
	}
}

internal sealed class RecordContainer
{
	/// <summary>
	/// With Pack = 1, Code sits at offset 1 right after Tag rather than at an aligned offset, so
	/// the struct is 15 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct RecordData
	{
		public byte Tag;
		public ushort Code;
		public uint Value1;
		public uint Value2;
		public uint Value3;
	}
}

/// <summary>
/// Signature and Hash are allocated in the constructor, but no accessor reads or writes them or the
/// reserved fields.
/// </summary>
internal sealed class HardwareTargetPayload : BasePayload<HardwareTargetPayload.HardwareTargetData>
{
	private HardwareTargetData _packet;

	public HardwareTargetPayload()
	{
		_packet = new HardwareTargetData { Signature = new byte[15], Hash = new byte[15] };
	}

	public override HardwareTargetData ReadValue()
	{
		return _packet;
	}

	public override void WriteValue(HardwareTargetData value)
	{
		_packet = value;
	}

	public HardwareTargetT GetTarget()
	{
		return (HardwareTargetT)_packet.Target;
	}

	public void SetTarget(HardwareTargetT value)
	{
		_packet.Target = (ushort)value;
	}

	public ushort GetVersion()
	{
		return _packet.Version;
	}

	public void SetVersion(ushort value)
	{
		_packet.Version = value;
	}

	public ushort GetBuild()
	{
		return _packet.Build;
	}

	public void SetBuild(ushort value)
	{
		_packet.Build = value;
	}

	public uint GetSerial()
	{
		return _packet.Serial;
	}

	public void SetSerial(uint value)
	{
		_packet.Serial = value;
	}

	/// <summary>
	/// Timestamp counts whole seconds from the Unix epoch, so a value of 90 gives 00:01:30 on the
	/// epoch day. No time zone conversion is applied in either direction.
	/// </summary>
	public DateTime GetTimestamp()
	{
		return new DateTime(1970, 1, 1).AddSeconds(_packet.Timestamp);
	}

	public void SetTimestamp(DateTime value)
	{
		// The cast drops any fraction of a second, so a round trip through SetTimestamp and
		// GetTimestamp truncates to whole seconds.
		_packet.Timestamp = (uint)(value - new DateTime(1970, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Only a State of exactly 2 counts as ready.
	/// </summary>
	public bool IsReady()
	{
		return _packet.State == 2;
	}

	/// <summary>
	/// With Pack = 1, this field order gives 64 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct HardwareTargetData
	{
		public byte State;
		public ushort Target;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
		public byte[] Signature;
		public ushort Reserved1;
		public ushort Version;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
		public byte[] Hash;
		public ushort Build;
		public uint Serial;
		public uint Timestamp;
		public uint Reserved2;
		public uint Reserved3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
		public byte[] Extra;
		public ushort Reserved4;
	}
}

/// <summary>
/// Holds five 16-byte labels. The first three have their own accessors and the last two are read
/// and written together as a pair; flag bit 7 marks locked and bit 6 hidden.
/// </summary>
internal sealed class LabelPayload : BasePayload<LabelPayload.LabelData>
{
	private LabelData _packet;

	public LabelPayload()
	{
		_packet = new LabelData
		{
			Label1 = EncodeString(string.Empty, 16),
			Label2 = EncodeString(string.Empty, 16),
			Label3 = EncodeString(string.Empty, 16),
			Label4 = EncodeString(string.Empty, 16),
			Label5 = EncodeString(string.Empty, 16)
		};
	}

	public string GetLabel1()
	{
		return DecodeString(_packet.Label1);
	}

	public void SetLabel1(string value)
	{
		_packet.Label1 = EncodeString(value, 16);
	}

	public string GetLabel2()
	{
		return DecodeString(_packet.Label2);
	}

	public void SetLabel2(string value)
	{
		_packet.Label2 = EncodeString(value, 16);
	}

	public string GetLabel3()
	{
		return DecodeString(_packet.Label3);
	}

	public void SetLabel3(string value)
	{
		_packet.Label3 = EncodeString(value, 16);
	}

	public string[] GetLabelPair()
	{
		return new string[] { DecodeString(_packet.Label4), DecodeString(_packet.Label5) };
	}

	/// <summary>
	/// value must hold at least two strings: index 0 goes to Label4 and index 1 to Label5.
	/// </summary>
	public void SetLabelPair(string[] value)
	{
		_packet.Label4 = EncodeString(value[0], 16);
		_packet.Label5 = EncodeString(value[1], 16);
	}

	public bool IsLabelLocked()
	{
		return StructSerializer.GetBit(_packet.Flags, 7);
	}

	public void SetLabelLocked(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(_packet.Flags, 7, value);
	}

	public bool IsLabelHidden()
	{
		return StructSerializer.GetBit(_packet.Flags, 6);
	}

	public void SetLabelHidden(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(_packet.Flags, 6, value);
	}

	public override LabelData ReadValue()
	{
		return _packet;
	}

	public override void WriteValue(LabelData value)
	{
		_packet = value;
	}

	/// <summary>
	/// Takes 5 * 16 + 2 = 82 bytes when marshaled.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct LabelData
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Label1;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Label2;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Label3;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Label4;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Label5;
		public byte Flags;
		public byte Reserved;
	}
}

internal sealed class ByteHolder
{
	public byte Code;
}

/// <summary>
/// Embeds a whole DeviceInfoData struct, followed by two 20-byte labels, limits, a delta, a scale
/// and a Flags byte whose low two bits are a mode and whose bit 2 is an enable flag.
/// </summary>
internal sealed class DeviceRecordPayload : BasePayload<DeviceRecordPayload.DeviceRecordData>
{
	private DeviceRecordData _packet;

	/// <summary>
	/// The embedded device struct starts as a copy of a new EquipmentInfoPayload, so its name array
	/// is already allocated.
	/// </summary>
	public DeviceRecordPayload()
	{
		SetDevice(new EquipmentInfoPayload());
		_packet = new DeviceRecordData
		{
			Device = GetDevice().ReadValue(),
			DeviceLabel = new byte[20],
			SecondaryLabel = new byte[20]
		};
	}

	/// <summary>
	/// Returns a new EquipmentInfoPayload holding a copy of the embedded struct, so edits made
	/// through it reach this record only when passed back with SetDevice.
	/// </summary>
	public EquipmentInfoPayload GetDevice()
	{
		EquipmentInfoPayload device = new EquipmentInfoPayload();
		device.WriteValue(_packet.Device);
		return device;
	}

	public void SetDevice(EquipmentInfoPayload value)
	{
		_packet.Device = value.ReadValue();
	}

	public string GetDeviceLabel()
	{
		return DecodeString(_packet.DeviceLabel);
	}

	public void SetDeviceLabel(string value)
	{
		_packet.DeviceLabel = EncodeString(value, 20);
	}

	public string GetSecondaryLabel()
	{
		return DecodeString(_packet.SecondaryLabel);
	}

	public void SetSecondaryLabel(string value)
	{
		_packet.SecondaryLabel = EncodeString(value, 20);
	}

	public int GetMinValue()
	{
		return _packet.MinValue;
	}

	public void SetMinValue(int value)
	{
		_packet.MinValue = value;
	}

	public int GetMaxValue()
	{
		return _packet.MaxValue;
	}

	public void SetMaxValue(int value)
	{
		_packet.MaxValue = value;
	}

	public short GetDelta()
	{
		return _packet.Delta;
	}

	public void SetDelta(short value)
	{
		_packet.Delta = value;
	}

	public sbyte GetScale()
	{
		return _packet.Scale;
	}

	public void SetScale(sbyte value)
	{
		_packet.Scale = value;
	}

	public byte GetMode()
	{
		return (byte)(_packet.Flags & 3);
	}

	/// <summary>
	/// Clears bits 0 and 1 (mask 252) and ORs value in, so value is expected in the range 0 to 3,
	/// and any higher bits in it would also set flags above the mode. For example, Flags 0x06 with
	/// SetMode(1) keeps 0x04 and yields 0x05, leaving the enable bit set.
	/// </summary>
	public void SetMode(byte value)
	{
		int kept = _packet.Flags & 252;
		_packet.Flags = (byte)(kept | value);
	}

	public bool IsRecordEnabled()
	{
		return StructSerializer.GetBit(_packet.Flags, 2);
	}

	public void SetRecordEnabled(bool value)
	{
		_packet.Flags = StructSerializer.SetBit(ReadValue().Flags, 2, value);
	}

	public override DeviceRecordData ReadValue()
	{
		return _packet;
	}

	public override void WriteValue(DeviceRecordData value)
	{
		_packet = value;
	}

	/// <summary>
	/// With Pack = 1 this is 56 + 20 + 20 + 4 + 4 + 2 + 1 + 1 + 4 = 112 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct DeviceRecordData
	{
		public EquipmentInfoPayload.DeviceInfoData Device;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] DeviceLabel;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
		public byte[] SecondaryLabel;
		public int MinValue;
		public int MaxValue;
		public short Delta;
		public sbyte Scale;
		public byte Flags;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
		public byte[] Padding;
	}
}

/// <summary>
/// There is no constructor, so Options and Code start at zero. Options is stored as a single byte,
/// so a StatusOptions value above 255 loses its upper bits in SetStatusOptions.
/// </summary>
internal sealed class FirmwareStatusPayload : BasePayload<FirmwareStatusPayload.FirmwareStatusData>
{
	private FirmwareStatusData _packet;

	public FirmwareFileLoadOrOpenStatus.StatusOptions GetStatusOptions()
	{
		return (FirmwareFileLoadOrOpenStatus.StatusOptions)_packet.Options;
	}

	public void SetStatusOptions(FirmwareFileLoadOrOpenStatus.StatusOptions value)
	{
		_packet.Options = (byte)value;
	}

	public uint GetStatusCode()
	{
		return _packet.Code;
	}

	public void SetStatusCode(uint value)
	{
		_packet.Code = value;
	}

	public override FirmwareStatusData ReadValue()
	{
		return _packet;
	}

	public override void WriteValue(FirmwareStatusData value)
	{
		_packet = value;
	}

	/// <summary>
	/// Pack = 1 puts Code at offset 1, making the struct 5 bytes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct FirmwareStatusData
	{
		public byte Options;
		public uint Code;
	}
}
