/*
 * Converts between lists of FlitRecord objects and fixed-size arrays of 5-byte packed entries held
 * inside marshalable structs. It serves three layouts: groups of 6, 12 and 14 entries plus a
 * header, blocks of 10 entries, and blocks of 24 entries. Each payload keeps a PayloadList beside
 * its struct. SetRows packs the list into the struct's array, and GetRows rebuilds the list from
 * that array. FillRows packs a fresh record list and subscribes to the list's Changed event, so
 * later edits to the list are packed back; EntryConverter does the field and flag-bit work for all
 * three payload classes.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

internal sealed class SensorGroupPayload : BasePayload<SensorGroupPayload.SensorGroupData>
{
	internal SensorGroupData Group;

	private PayloadList _LBin;
	private PayloadList _MBin;
	private PayloadList _HBin;
	private PayloadWatcher _BinSize;

	public SensorGroupPayload()
	{
		// Starting from default leaves the three arrays null until the FillRows calls below
		// allocate them, and leaves the header as a default PackedEntry.
		Group = default(SensorGroupData);

		FillRows6(new FlitRecord[6]);
		FillRows12(new FlitRecord[12]);
		FillRows14(new FlitRecord[14]);

		// The watcher is built from the header value as it stands now, and its Changed handler
		// copies the sender back into Group.Header.
		_BinSize = new PayloadWatcher(Group.Header);
		_BinSize.Changed += new ChangedEventHandler(_BinSize_Changed);
	}

	public override SensorGroupData ReadValue()
	{
		return Group;
	}

	public override void WriteValue(SensorGroupData value)
	{
		Group = value;
	}

	/// <summary>
	/// The length of value sets the size of Packed12, but GetRows12 always unpacks into exactly 12
	/// slots, so value must not hold more than 12 records. The subscription goes onto the list
	/// object that SetRows12 has just stored.
	/// </summary>
	public void FillRows12(FlitRecord[] value)
	{
		Group.Packed12 = new EntryConverter.PackedEntry[value.Length];
		SetRows12(EntryConverter.ToRecordList(value));
		GetRows12().Changed += _LBin_Changed;
	}

	public void FillRows14(FlitRecord[] value)
	{
		Group.Packed14 = new EntryConverter.PackedEntry[value.Length];
		SetRows14(EntryConverter.ToRecordList(value));
		GetRows14().Changed += _MBin_Changed;
	}

	public void FillRows6(FlitRecord[] value)
	{
		Group.Packed6 = new EntryConverter.PackedEntry[value.Length];
		SetRows6(EntryConverter.ToRecordList(value));
		GetRows6().Changed += _HBin_Changed;
	}

	/// <summary>
	/// The sender is unboxed as a PackedEntry, so the watcher must raise Changed with the new
	/// header value as its sender.
	/// </summary>
	void _BinSize_Changed(object sender, EventArgs e)
	{
		Group.Header = (EntryConverter.PackedEntry)sender;
	}

	void _LBin_Changed(object sender, EventArgs e)
	{
		SetRows12((PayloadList)sender);
	}

	void _MBin_Changed(object sender, EventArgs e)
	{
		SetRows14((PayloadList)sender);
	}

	void _HBin_Changed(object sender, EventArgs e)
	{
		SetRows6((PayloadList)sender);
	}

	/// <summary>
	/// Unpacks Packed12 into new records and refills the existing list object in place, so its
	/// subscribers stay attached, while whatever the list held before is replaced by the array's
	/// contents.
	/// </summary>
	public PayloadList GetRows12()
	{
		FlitRecord[] temp;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed12;

		temp = new FlitRecord[12];

		EntryConverter.UnpackEntries(temp, tempBinStruct);

		_LBin.Clear();
		_LBin.AddRange(temp);

		return _LBin;
	}

	/// <summary>
	/// The local variable refers to the same array object as Group.Packed12, so packing into it
	/// updates the struct's data without reassigning the field.
	/// </summary>
	public void SetRows12(PayloadList value)
	{
		_LBin = value;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed12;
		EntryConverter.PackEntries(value, tempBinStruct);
	}

	public PayloadList GetRows14()
	{
		FlitRecord[] temp;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed14;

		temp = new FlitRecord[14];

		EntryConverter.UnpackEntries(temp, tempBinStruct);

		_MBin.Clear();
		_MBin.AddRange(temp);

		return _MBin;
	}

	public void SetRows14(PayloadList value)
	{
		_MBin = value;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed14;
		EntryConverter.PackEntries(value, tempBinStruct);
	}

	public PayloadList GetRows6()
	{
		FlitRecord[] temp;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed6;

		temp = new FlitRecord[6];

		EntryConverter.UnpackEntries(temp, tempBinStruct);

		_HBin.Clear();
		_HBin.AddRange(temp);

		return _HBin;
	}

	public void SetRows6(PayloadList value)
	{
		_HBin = value;
		EntryConverter.PackedEntry[] tempBinStruct = Group.Packed6;
		EntryConverter.PackEntries(value, tempBinStruct);
	}

	/// <summary>
	/// Removing with a new delegate instance works because delegates compare by target and method.
	/// The new watcher starts from the current header, for example after WriteValue has replaced
	/// Group.
	/// </summary>
	internal PayloadWatcher ResetWatcher()
	{
		_BinSize.Changed -= new ChangedEventHandler(_BinSize_Changed);
		_BinSize = new PayloadWatcher(Group.Header);
		_BinSize.Changed += new ChangedEventHandler(_BinSize_Changed);
		return _BinSize;
	}

	/// <summary>
	/// With Pack = 1 and 5-byte entries, the marshaled struct takes 12*5 + 14*5 + 6*5 + 5 = 165
	/// bytes, in the order Packed12, Packed14, Packed6, Header.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct SensorGroupData
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public EntryConverter.PackedEntry[] Packed12;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
		public EntryConverter.PackedEntry[] Packed14;

		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public EntryConverter.PackedEntry[] Packed6;

		public EntryConverter.PackedEntry Header;
	}
}

/// <summary>
/// Pairs one 10-entry array with a list, 50 bytes when marshaled. The constructor allocates the
/// array itself, so FillRows only packs and subscribes.
/// </summary>
internal sealed class TenEntryPayload : BasePayload<TenEntryPayload.TenEntryData>
{
	internal TenEntryData Block;
	private PayloadList _BinSize;

	public TenEntryPayload()
	{
		Block = new TenEntryData { Entries = new EntryConverter.PackedEntry[10] };
		FillRows(new FlitRecord[10]);
	}

	public override TenEntryData ReadValue()
	{
		return Block;
	}

	public override void WriteValue(TenEntryData value)
	{
		Block = value;
	}

	public void FillRows(FlitRecord[] value)
	{
		SetRows(EntryConverter.ToRecordList(value));
		GetRows().Changed += new ChangedEventHandler(_BinSize_Changed);
	}

	void _BinSize_Changed(object sender, EventArgs e)
	{
		SetRows((PayloadList)sender);
	}

	/// <summary>
	/// Reads from whatever Block currently holds, so after WriteValue this is the call that brings
	/// the list in line with the new data.
	/// </summary>
	public PayloadList GetRows()
	{
		FlitRecord[] temp;
		EntryConverter.PackedEntry[] tempBinStruct = Block.Entries;

		temp = new FlitRecord[10];

		EntryConverter.UnpackEntries(temp, tempBinStruct);

		_BinSize.Clear();
		_BinSize.AddRange(temp);

		return _BinSize;
	}

	public void SetRows(PayloadList value)
	{
		_BinSize = value;
		EntryConverter.PackedEntry[] tempBinStruct = Block.Entries;
		EntryConverter.PackEntries(value, tempBinStruct);
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct TenEntryData
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
		public EntryConverter.PackedEntry[] Entries;
	}
}

/// <summary>
/// Follows the same flow as TenEntryPayload with 24 entries, which is 120 bytes when marshaled.
/// </summary>
internal sealed class TwentyFourEntryPayload : BasePayload<TwentyFourEntryPayload.TwentyFourEntryData>
{
	internal TwentyFourEntryData Block;
	private PayloadList _BinSize;

	public TwentyFourEntryPayload()
	{
		Block = new TwentyFourEntryData { Entries = new EntryConverter.PackedEntry[24] };
		FillRows(new FlitRecord[24]);
	}

	public override TwentyFourEntryData ReadValue()
	{
		return Block;
	}

	public override void WriteValue(TwentyFourEntryData value)
	{
		Block = value;
	}

	public void FillRows(FlitRecord[] value)
	{
		SetRows(EntryConverter.ToRecordList(value));
		GetRows().Changed += new ChangedEventHandler(_BinSize_Changed);
	}

	void _BinSize_Changed(object sender, EventArgs e)
	{
		SetRows((PayloadList)sender);
	}

	public PayloadList GetRows()
	{
		FlitRecord[] temp;
		EntryConverter.PackedEntry[] tempBinStruct = Block.Entries;

		temp = new FlitRecord[24];

		EntryConverter.UnpackEntries(temp, tempBinStruct);

		_BinSize.Clear();
		_BinSize.AddRange(temp);

		return _BinSize;
	}

	public void SetRows(PayloadList value)
	{
		_BinSize = value;
		EntryConverter.PackedEntry[] tempBinStruct = Block.Entries;
		EntryConverter.PackEntries(value, tempBinStruct);
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	internal struct TwentyFourEntryData
	{
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
		public EntryConverter.PackedEntry[] Entries;
	}
}

internal sealed class EntryConverter
{
	/// <summary>
	/// Writes into the first records.Count slots of entries in place, so entries must have at least
	/// that many slots and every item must be a FlitRecord. In the flags byte, bit 7 is the high
	/// flag, bit 6 the low flag, bits 5 to 2 the low four bits of the data type, and bits 1 and 0
	/// are clear. For example, high true, low false and type 5 give 0x80 + (5 &lt;&lt; 2) = 0x94.
	/// </summary>
	internal static void PackEntries(PayloadList records, PackedEntry[] entries)
	{
		for (int i = 0; i < records.Count; i++)
		{
			FlitRecord record = (FlitRecord)records[i];

			entries[i].FirstWord = record.GetFirstWord();
			entries[i].SecondWord = record.GetSecondWord();

			// BitArray index 0 is the byte's least significant bit, and CopyTo writes it back the
			// same way, so index 7 lands in the top bit.
			BitArray typeBits = new BitArray(new byte[] { (byte)record.GetDataType() });
			BitArray flagBits = new BitArray(8);
			flagBits[7] = record.GetHighFlag();
			flagBits[6] = record.GetLowFlag();
			flagBits[5] = typeBits[3];
			flagBits[4] = typeBits[2];
			flagBits[3] = typeBits[1];
			flagBits[2] = typeBits[0];
			flagBits[1] = false;
			flagBits[0] = false;

			byte[] packed = new byte[1];
			flagBits.CopyTo(packed, 0);
			entries[i].Flags = packed[0];
		}
	}

	/// <summary>
	/// Builds a new record for every slot of entries, so records must be at least as long as
	/// entries. The high flag and low flag are read from bits 7 and 6, the same positions
	/// PackEntries writes.
	/// </summary>
	internal static void UnpackEntries(FlitRecord[] records, PackedEntry[] entries)
	{
		for (int i = 0; i < entries.Length; i++)
		{
			FlitRecord record = new FlitRecord();
			record.SetFirstWord(entries[i].FirstWord);
			record.SetSecondWord(entries[i].SecondWord);
			record.SetHighFlag(StructSerializer.GetBit(entries[i].Flags, 7));
			record.SetLowFlag(StructSerializer.GetBit(entries[i].Flags, 6));
			record.SetDataType((SVDataType)(byte)Conversion.BitPackToUInt(new byte[] { entries[i].Flags }, 0, 2, 4));
			records[i] = record;
		}
	}

	/// <summary>
	/// Null slots are also replaced in the caller's array, so an array made with new FlitRecord[n]
	/// comes back holding n default records that the list shares.
	/// </summary>
	internal static PayloadList ToRecordList(FlitRecord[] records)
	{
		PayloadList list = new PayloadList();
		for (int i = 0; i < records.Length; i++)
		{
			if (records[i] == null)
			{
				records[i] = new FlitRecord();
			}
			list.Add(records[i]);
		}
		return list;
	}

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PackedEntry
	{
		public UInt16 FirstWord;
		public UInt16 SecondWord;
		public byte Flags;
	}
}
