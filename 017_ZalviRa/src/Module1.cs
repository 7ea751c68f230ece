using std;
using System;
using System.Media;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// The C++/CLI module's global functions: the device library BELMETOCom (imports declared as
/// 005's Monitor and SymCom declare them; every call returns 0 on success), MessageBeep, and
/// the two std::string helpers behind NativeBlock.
/// </summary>
internal static class Module1
{
	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_Pump(int p_window, uint p_message, uint p_param);

	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_GetNextConnection(ref byte p_h, ref uint p_connectionId, bool restart);

	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_MakeDevName(uint p_h, uint p_connectionId, StringBuilder p_name);

	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_Open(string protocol, ref uint handle);

	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_GetEquipInfo(uint handle, ref DeviceInfoData info);

	[DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
	internal static extern uint nrgcom_Close(uint handle);

	/// <summary>
	/// Plays the system sound that the MB_ICON* value names (48 = exclamation).
	/// </summary>
	internal static int MessageBeep(uint uType)
	{
		(uType == 48u ? SystemSounds.Exclamation : SystemSounds.Beep).Play();
		return 1;
	}

	/// <summary>
	/// std::string tidy over a 24-byte block: bytes 0-15 hold the text, or from 16 characters on
	/// a pointer to it; 16 holds the length, 20 the capacity. Frees a held buffer when built.
	/// </summary>
	internal unsafe static void Tidy(NativeBlock* target, bool built, uint newSize)
	{
		byte* block = (byte*)target;
		if (built && *(uint*)(block + 20) >= 16u)
		{
			Marshal.FreeHGlobal(*(IntPtr*)block);
		}
		*(uint*)(block + 20) = 15u;
		*(uint*)(block + 16) = newSize;
		block[newSize] = 0;
	}

	/// <summary>
	/// std::string assign: copies count characters of source from offset (at most to its end).
	/// </summary>
	internal unsafe static void Assign(NativeBlock* target, NativeBlock* source, uint offset, uint count)
	{
		byte* from = (byte*)source;
		byte* to = (byte*)target;
		uint length = Math.Min(count, *(uint*)(from + 16) - offset);
		byte* text = *(uint*)(from + 20) >= 16u ? *(byte**)from : from;
		if (length >= 16u)
		{
			Tidy(target, true, 0u);
			*(IntPtr*)to = Marshal.AllocHGlobal((int)length + 1);
			*(uint*)(to + 20) = length;
		}
		byte* dest = *(uint*)(to + 20) >= 16u ? *(byte**)to : to;
		Buffer.MemoryCopy(text + offset, dest, length, length);
		dest[length] = 0;
		*(uint*)(to + 16) = length;
	}
}

/// <summary>
/// Equipment info as nrgcom_GetEquipInfo fills it (56 bytes, the layout of 005's
/// EquipmentInfoPayload.DeviceInfoData, read as ConnectedEquipmentInfoMapper reads it).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct DeviceInfoData
{
	public uint SiteNumber;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
	public byte[] SiteDescription;
	public uint IPackSerial;
	public uint IPackFirmware;
	public ushort IPackModel;
	public ushort Reserved1;
	public uint LoggerSerial;
	public uint LoggerFirmware;
	public ushort LoggerModel;
	public ushort Reserved2;
	public byte Reserved3;
	public byte Flags;
	public byte AttemptsRemaining;
	public byte LockoutDays;
	public byte Reserved4;
	public byte Reserved5;
	public byte BatteryTenths;
	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
	public byte[] Padding;
}
