/*
 * Defines fixed-layout payload records, setting wrappers, command descriptors and mappers that sit
 * between raw logger messages and the higher-level model types. Each payload class keeps one
 * Pack=1 struct whose byte-array members are sized by ByValArray. It offers typed getter and
 * setter pairs over that struct and passes the whole struct in and out through ReadValue and
 * WriteValue. ChannelTablePayload turns one of its twelve channel records into a
 * ModbusChannelSettings object and back, mapping the 0xFFFF limit marker to null and copying text
 * into zero-padded byte fields. The command classes pair a LegacyCommand code and a LOGGER or
 * IPACK route with a fresh payload instance, and the mapper and extension classes copy payload
 * getters into model objects field by field.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.Logger.Communication;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

/// <summary>
/// Holds the limit, scaling and text settings shared by channel types; limits are stored with 65535
/// as the marker for "no limit", and label and units are length-checked on every set.
/// </summary>
internal class ChannelSettingsBase
{
    /// <summary>
    /// Starts at 0, so MinLimit() reports 0 rather than null until a setter runs.
    /// </summary>
    private ushort minLimit;
    /// <summary>
    /// Nullable, but the setter always stores a value and writes 65535 for null; the field is null
    /// only before the first set.
    /// </summary>
    private ushort? maxLimit;
    private float gain;
    private float offset;
    private string label;
    private string units;
    /// <summary>
    /// Runs the text setters so both strings start empty and pass through ValidateLength like later
    /// values.
    /// </summary>
    public ChannelSettingsBase()
    {
        this.Label(string.Empty);
        this.Units(string.Empty);
    }
    /// <summary>
    /// Maps the stored 65535 back to null so callers never see the marker; any other value,
    /// including 0, is returned as is.
    /// </summary>
    public ushort? MinLimit()
    {
        if ((double) this.minLimit == 65535.0)
            return new ushort?();
        return new ushort?(this.minLimit);
    }
    /// <summary>
    /// Null is stored as 65535, so an explicit limit of 65535 cannot be told apart from no limit
    /// and reads back as null.
    /// </summary>
    public void MinLimit(ushort? value)
    {
        if (!value.HasValue)
            this.minLimit = (ushort) 65535;
        else
            this.minLimit = value.Value;
    }
    /// <summary>
    /// Lifts the stored value to a nullable double and compares it with 65535. The marker reads as
    /// null, and a field that was never set is null and is returned unchanged. Example: after
    /// MaxLimit(500) this returns 500; after MaxLimit(null) it returns null.
    /// </summary>
    public ushort? MaxLimit()
    {
        ushort? stored = this.maxLimit;
        double? asDouble = stored.HasValue ? new double?((double) stored.GetValueOrDefault()) : new double?();
        // The non-short-circuit & evaluates both sides; the result is true only when a value is
        // present and equals 65535.
        if (asDouble.GetValueOrDefault() == 65535.0 & asDouble.HasValue)
        {
            stored = new ushort?();
            return stored;
        }
        return this.maxLimit;
    }
    /// <summary>
    /// Follows the same convention as MinLimit: null becomes the 65535 marker.
    /// </summary>
    public void MaxLimit(ushort? value)
    {
        if (!value.HasValue)
            this.maxLimit = new ushort?((ushort) 65535);
        else
            this.maxLimit = new ushort?(value.Value);
    }
    public float Gain()
    {
        return this.gain;
    }
    public void Gain(float value)
    {
        this.gain = value;
    }
    public float Offset()
    {
        return this.offset;
    }
    public void Offset(float value)
    {
        this.offset = value;
    }
    public string Label()
    {
        return this.label;
    }
    /// <summary>
    /// Limited to 20 characters, the width of the channel record's Label field.
    /// </summary>
    public void Label(string value)
    {
        this.label = this.ValidateLength(value, 20);
    }
    public string Units()
    {
        return this.units;
    }
    /// <summary>
    /// Limited to 15 characters, matching the Units field of the channel record.
    /// </summary>
    public void Units(string value)
    {
        this.units = this.ValidateLength(value, 15);
    }
    /// <summary>
    /// Null and empty strings pass unchanged. Anything longer than maxLength characters throws
    /// ArgumentOutOfRangeException, with a resource string formatted with the limit as its message.
    /// The check counts characters, not encoded bytes.
    /// </summary>
    internal string ValidateLength(string value, int maxLength)
    {
        if (!string.IsNullOrEmpty(value) && value.Length > maxLength)
            throw new ArgumentOutOfRangeException(string.Format(ResourceStrings.GetString(192499707), (object) maxLength));
        return value;
    }
}
/// <summary>
/// Carries one channel's full record as loose fields so ChannelTablePayload can copy it in and out.
/// Description and the byte-sized fields have no checks of their own.
/// </summary>
internal sealed class ModbusChannelSettings : ChannelSettingsBase
{
    private string description;
    private ushort address;
    private byte flags;
    private ushort register;
    private byte precision;
    private byte order;
    private byte decimals;
    private byte category;
    private byte group;
    private byte ordinal;
    /// <summary>
    /// Filled from, and written back to, the record's Sublevel field.
    /// </summary>
    private byte offsetIndex;
    private byte length;
    private byte channel;
    private byte status;
    /// <summary>
    /// One byte that holds two codes, read by ControlType and DataType.
    /// </summary>
    private byte modbusCode;
    private byte scaleCode;
    public ModbusChannelSettings()
    {
    }
    public string Description()
    {
        return this.description;
    }
    public void Description(string value)
    {
        this.description = value;
    }
    public ushort Address()
    {
        return this.address;
    }
    public void Address(ushort value)
    {
        this.address = value;
    }
    public byte Flags()
    {
        return this.flags;
    }
    public void Flags(byte value)
    {
        this.flags = value;
    }
    public ushort Register()
    {
        return this.register;
    }
    public void Register(ushort value)
    {
        this.register = value;
    }
    public byte Precision()
    {
        return this.precision;
    }
    public void Precision(byte value)
    {
        this.precision = value;
    }
    public byte Order()
    {
        return this.order;
    }
    public void Order(byte value)
    {
        this.order = value;
    }
    public byte Decimals()
    {
        return this.decimals;
    }
    public void Decimals(byte value)
    {
        this.decimals = value;
    }
    public byte Category()
    {
        return this.category;
    }
    public void Category(byte value)
    {
        this.category = value;
    }
    public byte Group()
    {
        return this.group;
    }
    public void Group(byte value)
    {
        this.group = value;
    }
    public byte Ordinal()
    {
        return this.ordinal;
    }
    public void Ordinal(byte value)
    {
        this.ordinal = value;
    }
    public byte OffsetIndex()
    {
        return this.offsetIndex;
    }
    public void OffsetIndex(byte value)
    {
        this.offsetIndex = value;
    }
    public byte Length()
    {
        return this.length;
    }
    public void Length(byte value)
    {
        this.length = value;
    }
    public byte Channel()
    {
        return this.channel;
    }
    public void Channel(byte value)
    {
        this.channel = value;
    }
    public byte Status()
    {
        return this.status;
    }
    public void Status(byte value)
    {
        this.status = value;
    }
    public byte ModbusCode()
    {
        return this.modbusCode;
    }
    public void ModbusCode(byte value)
    {
        this.modbusCode = value;
    }
    public byte ScaleCode()
    {
        return this.scaleCode;
    }
    public void ScaleCode(byte value)
    {
        this.scaleCode = value;
    }
    /// <summary>
    /// Wraps the single byte in an array because BitPackToUInt takes a byte array. This call passes
    /// 0 and 4 and DataType passes 4 and 4, so the two enums come from separate parts of the same
    /// ModbusCode byte.
    /// </summary>
    public ModbusControlType ControlType()
    {
        return (ModbusControlType) Conversion.BitPackToUInt(new byte[] { this.ModbusCode() }, 0, 0, 4);
    }
    public ModbusDataType DataType()
    {
        return (ModbusDataType) Conversion.BitPackToUInt(new byte[] { this.ModbusCode() }, 0, 4, 4);
    }
    /// <summary>
    /// ScaleType and Divisor both read ScaleCode, with arguments 0,3 and 5,3, so changing ScaleCode
    /// changes both results.
    /// </summary>
    public ScaleDataType ScaleType()
    {
        return (ScaleDataType) Conversion.BitPackToUInt(new byte[] { this.ScaleCode() }, 0, 0, 3);
    }
    public ScaleDivisor Divisor()
    {
        return (ScaleDivisor) Conversion.BitPackToUInt(new byte[] { this.ScaleCode() }, 0, 5, 3);
    }
}
/// <summary>
/// Wraps a 76-byte device record; the constructor allocates the three text arrays at their 20-byte
/// SizeConst width.
/// </summary>
internal sealed class DeviceInfoPayload : BasePayload<DeviceInfoPayload.DeviceInfoRecord>
{
    /// <summary>
    /// A struct value; text setters replace its arrays through EncodeString rather than writing
    /// into them.
    /// </summary>
    private DeviceInfoPayload.DeviceInfoRecord record;
    public DeviceInfoPayload()
    {
        this.record = new DeviceInfoPayload.DeviceInfoRecord() { ModelName = new byte[20], FirmwareVersion = new byte[20], HardwareRevision = new byte[20] };
    }
    public uint SerialNumber()
    {
        return this.record.SerialNumber;
    }
    public void SerialNumber(uint value)
    {
        this.record.SerialNumber = value;
    }
    public string ModelName()
    {
        return DecodeString(this.record.ModelName);
    }
    public void ModelName(string value)
    {
        this.record.ModelName = EncodeString(value, 20);
    }
    public string FirmwareVersion()
    {
        return DecodeString(this.record.FirmwareVersion);
    }
    public void FirmwareVersion(string value)
    {
        this.record.FirmwareVersion = EncodeString(value, 20);
    }
    public string HardwareRevision()
    {
        return DecodeString(this.record.HardwareRevision);
    }
    public void HardwareRevision(string value)
    {
        this.record.HardwareRevision = EncodeString(value, 20);
    }
    public int Capacity()
    {
        return this.record.Capacity;
    }
    public void Capacity(int value)
    {
        this.record.Capacity = value;
    }
    public int Threshold()
    {
        return this.record.Threshold;
    }
    public void Threshold(int value)
    {
        this.record.Threshold = value;
    }
    public short Adjustment()
    {
        return this.record.Adjustment;
    }
    public void Adjustment(short value)
    {
        this.record.Adjustment = value;
    }
    public sbyte Correction()
    {
        return this.record.Correction;
    }
    public void Correction(sbyte value)
    {
        this.record.Correction = value;
    }
    public SvUnits Units()
    {
        // Units live in the two low bits of FlagsByte, leaving the other six bits for flags such
        // as IsEnabled.
        return (SvUnits) ((int) this.record.FlagsByte & 3);
    }
    public void Units(SvUnits value)
    {
        // The mask 252 keeps bits 2 to 7 and clears the two unit bits before the new value is ORed
        // in. Example: FlagsByte 6 with value 1 gives 6 & 252 = 4, then 4 | 1 = 5, so bit 2
        // survives.
        int keptBits = (int) this.record.FlagsByte & 252;
        this.record.FlagsByte = (byte) (keptBits | (uint) value);
    }
    public bool IsEnabled()
    {
        // Passes index 2 to StructSerializer's bit helpers, outside the two bits that Units uses.
        return StructSerializer.GetBit(this.record.FlagsByte, (byte) 2);
    }
    public void IsEnabled(bool value)
    {
        // Reads FlagsByte through ReadValue, which returns this same record, so the update starts
        // from the current flags.
        this.record.FlagsByte = StructSerializer.SetBit(this.ReadValue().FlagsByte, (byte) 2, value);
    }
    /// <summary>
    /// Returns a copy of the struct, so later setters on this payload do not change the copy's
    /// number fields. Its byte arrays stay the same objects until a text setter replaces them.
    /// </summary>
    public override DeviceInfoPayload.DeviceInfoRecord ReadValue()
    {
        return this.record;
    }
    /// <summary>
    /// Replaces the whole record, byte arrays included, with the caller's value.
    /// </summary>
    public override void WriteValue(DeviceInfoPayload.DeviceInfoRecord value)
    {
        this.record = value;
    }
    /// <summary>
    /// Sequential with Pack=1, so the 76 marshalled bytes lie back to back with no padding: a
    /// 4-byte serial, three 20-byte strings, two 4-byte ints, a 2-byte short, a signed byte and the
    /// flag byte.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DeviceInfoRecord
    {
        public uint SerialNumber;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] ModelName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] FirmwareVersion;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public byte[] HardwareRevision;
        public int Capacity;
        public int Threshold;
        public short Adjustment;
        public sbyte Correction;
        public byte FlagsByte;
    }
}
/// <summary>
/// Holds twelve 74-byte channel records (888 bytes) and converts each one to and from
/// ModbusChannelSettings by index.
/// </summary>
internal sealed class ChannelTablePayload : BasePayload<ChannelTablePayload.ChannelTable>
{
    internal ChannelTablePayload.ChannelTable table;
    public ChannelTablePayload()
    {
        // Allocates every text array at its SizeConst width so WriteChannel can clear and fill
        // them in place.
        this.table.Channels = new ChannelTablePayload.ChannelTable.ChannelRecord[12];
        for (int index = 0; index < 12; ++index)
        {
            this.table.Channels[index].Label = new byte[20];
            this.table.Channels[index].Units = new byte[15];
            this.table.Channels[index].Description = new byte[10];
        }
    }
    /// <summary>
    /// The returned struct shares the same Channels array, so record changes made through it show
    /// up in this payload.
    /// </summary>
    public override ChannelTablePayload.ChannelTable ReadValue()
    {
        return this.table;
    }
    /// <summary>
    /// Replaces the table; ReadChannel and WriteChannel then index into the new Channels array.
    /// </summary>
    public override void WriteValue(ChannelTablePayload.ChannelTable value)
    {
        this.table = value;
    }
    /// <summary>
    /// Copies one record into a new settings object, and an index outside 0 to 11 throws on the
    /// array access. Limits equal to 0xFFFF become null, and the setter turns them back into 65535,
    /// so a missing limit survives the round trip. The decoded label and units go through the
    /// setters' 20 and 15 character checks, and Sublevel feeds OffsetIndex.
    /// </summary>
    public ModbusChannelSettings ReadChannel(int index)
    {
        ChannelTablePayload.ChannelTable.ChannelRecord record = this.table.Channels[index];
        ModbusChannelSettings settings = new ModbusChannelSettings();
        settings.MinLimit(record.MinLimitRaw == ushort.MaxValue ? new ushort?() : new ushort?(record.MinLimitRaw));
        settings.MaxLimit(record.MaxLimitRaw == ushort.MaxValue ? new ushort?() : new ushort?(record.MaxLimitRaw));
        settings.Gain(record.Gain);
        settings.Offset(record.Offset);
        settings.Label(DecodeString(record.Label));
        settings.Units(DecodeString(record.Units));
        settings.Description(DecodeString(record.Description));
        settings.Address(record.Address);
        settings.Flags(record.Flags);
        settings.Register(record.Register);
        settings.Precision(record.Precision);
        settings.Order(record.Order);
        settings.Channel(record.Channel);
        settings.Decimals(record.Decimals);
        settings.Category(record.Category);
        settings.Group(record.Group);
        settings.Ordinal(record.Ordinal);
        settings.OffsetIndex(record.Sublevel);
        settings.Length(record.Length);
        settings.Status(record.Status);
        settings.ModbusCode(record.ModbusCode);
        settings.ScaleCode(record.ScaleCode);
        return settings;
    }
    /// <summary>
    /// Writes every field of the settings into the record at index, in place, as the reverse of
    /// ReadChannel; null limits become 0xFFFF.
    /// </summary>
    public void WriteChannel(int index, ModbusChannelSettings settings)
    {
        this.table.Channels[index].MinLimitRaw = !settings.MinLimit().HasValue ? (ushort) ushort.MaxValue : settings.MinLimit().Value;
        this.table.Channels[index].MaxLimitRaw = !settings.MaxLimit().HasValue ? (ushort) ushort.MaxValue : settings.MaxLimit().Value;
        this.table.Channels[index].Offset = settings.Offset();
        this.table.Channels[index].Gain = settings.Gain();
        // Clearing before copying leaves zeros after shorter text instead of bytes from the
        // previous value, and Units below follow the same pattern. Encoding.Default depends on the
        // runtime and platform, so byte counts can exceed character counts.
        Array.Clear(this.table.Channels[index].Label, 0, this.table.Channels[index].Label.Length);
        Encoding.Default.GetBytes(settings.Label() ?? string.Empty).CopyTo((Array) this.table.Channels[index].Label, 0);
        Array.Clear(this.table.Channels[index].Units, 0, this.table.Channels[index].Units.Length);
        Encoding.Default.GetBytes(settings.Units() ?? string.Empty).CopyTo((Array) this.table.Channels[index].Units, 0);
        Array.Clear(this.table.Channels[index].Description, 0, this.table.Channels[index].Description.Length);
        // Description has no setter check, so text that encodes to more than 10 bytes is cut to
        // fit here.
        byte[] descriptionBytes = Encoding.Default.GetBytes(settings.Description() ?? string.Empty);
        Array.Copy(descriptionBytes, this.table.Channels[index].Description, Math.Min(descriptionBytes.Length, this.table.Channels[index].Description.Length));
        this.table.Channels[index].Address = settings.Address();
        this.table.Channels[index].Flags = settings.Flags();
        this.table.Channels[index].Register = settings.Register();
        this.table.Channels[index].Precision = settings.Precision();
        this.table.Channels[index].Order = settings.Order();
        this.table.Channels[index].Channel = settings.Channel();
        this.table.Channels[index].Decimals = settings.Decimals();
        this.table.Channels[index].Category = settings.Category();
        this.table.Channels[index].Group = settings.Group();
        this.table.Channels[index].Ordinal = settings.Ordinal();
        // Stores OffsetIndex back into Sublevel, the counterpart of ReadChannel's mapping.
        this.table.Channels[index].Sublevel = settings.OffsetIndex();
        this.table.Channels[index].Length = settings.Length();
        this.table.Channels[index].Status = settings.Status();
        this.table.Channels[index].ModbusCode = settings.ModbusCode();
        this.table.Channels[index].ScaleCode = settings.ScaleCode();
    }
    /// <summary>
    /// Pack=1 sequential layout. Each ChannelRecord holds 2+2+4+4 bytes of limits and scaling and
    /// 20+15+10 bytes of text, then a 2-byte address, a flag byte, a 2-byte register and twelve
    /// single bytes, 74 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ChannelTable
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public ChannelTablePayload.ChannelTable.ChannelRecord[] Channels;
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct ChannelRecord
        {
            public ushort MinLimitRaw;
            public ushort MaxLimitRaw;
            public float Gain;
            public float Offset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
            public byte[] Label;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
            public byte[] Units;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
            public byte[] Description;
            public ushort Address;
            public byte Flags;
            public ushort Register;
            public byte Precision;
            public byte Order;
            public byte Channel;
            public byte Decimals;
            public byte Category;
            public byte Group;
            public byte Ordinal;
            public byte Sublevel;
            public byte Length;
            /// <summary>
            /// Declared before Status, unlike the order in the settings class; ReadChannel and
            /// WriteChannel copy by name, so only this declaration order sets the byte positions.
            /// </summary>
            public byte ScaleCode;
            public byte Status;
            public byte ModbusCode;
        }
    }
}
/// <summary>
/// Holds a 706-byte record of connection and site text fields, each one a fixed byte array written
/// through EncodeString with its SizeConst width.
/// </summary>
internal sealed class SiteInfoPayload : BasePayload<SiteInfoPayload.SiteInfoRecord>
{
    private SiteInfoPayload.SiteInfoRecord record;
    public SiteInfoPayload()
    {
        // Allocates every array at its declared size; the two 96-byte fields are Description and
        // Notes.
        this.record = new SiteInfoPayload.SiteInfoRecord() { PrimaryName = new byte[64], SecondaryName = new byte[64], Apn = new byte[64], Pin = new byte[64], Username = new byte[64], Password = new byte[64], Description = new byte[96], Phone = new byte[64], Address = new byte[64], Notes = new byte[96] };
    }
    public override SiteInfoPayload.SiteInfoRecord ReadValue()
    {
        return this.record;
    }
    public override void WriteValue(SiteInfoPayload.SiteInfoRecord value)
    {
        this.record = value;
    }
    public string PrimaryName()
    {
        return DecodeString(this.record.PrimaryName);
    }
    public void PrimaryName(string value)
    {
        this.record.PrimaryName = EncodeString(value, 64);
    }
    public ushort Port()
    {
        return this.record.Port;
    }
    public void Port(ushort value)
    {
        this.record.Port = value;
    }
    public string SecondaryName()
    {
        return DecodeString(this.record.SecondaryName);
    }
    public void SecondaryName(string value)
    {
        this.record.SecondaryName = EncodeString(value, 64);
    }
    public string Apn()
    {
        return DecodeString(this.record.Apn);
    }
    public void Apn(string value)
    {
        this.record.Apn = EncodeString(value, 64);
    }
    public string Pin()
    {
        return DecodeString(this.record.Pin);
    }
    public void Pin(string value)
    {
        this.record.Pin = EncodeString(value, 64);
    }
    public string Username()
    {
        return DecodeString(this.record.Username);
    }
    public void Username(string value)
    {
        this.record.Username = EncodeString(value, 64);
    }
    public string Password()
    {
        return DecodeString(this.record.Password);
    }
    public void Password(string value)
    {
        this.record.Password = EncodeString(value, 64);
    }
    public string Description()
    {
        return DecodeString(this.record.Description);
    }
    public void Description(string value)
    {
        this.record.Description = EncodeString(value, 96);
    }
    public string Phone()
    {
        return DecodeString(this.record.Phone);
    }
    public void Phone(string value)
    {
        this.record.Phone = EncodeString(value, 64);
    }
    public string Address()
    {
        return DecodeString(this.record.Address);
    }
    public void Address(string value)
    {
        this.record.Address = EncodeString(value, 64);
    }
    public string Notes()
    {
        return DecodeString(this.record.Notes);
    }
    public void Notes(string value)
    {
        this.record.Notes = EncodeString(value, 96);
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SiteInfoRecord
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] PrimaryName;
        /// <summary>
        /// A 2-byte port sits between the first and second names, which fixes where the text blocks
        /// start: PrimaryName at 0, Port at 64, SecondaryName at 66.
        /// </summary>
        public ushort Port;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] SecondaryName;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Apn;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Pin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Username;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Password;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
        public byte[] Description;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Phone;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Address;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 96)]
        public byte[] Notes;
    }
}
/// <summary>
/// Holds a 16-byte record of three float statistics and four spare bytes.
/// </summary>
internal sealed class CalibrationPayload : BasePayload<CalibrationPayload.StatisticsRecord>
{
    internal CalibrationPayload.StatisticsRecord statistics;
    public CalibrationPayload()
    {
        // Only Spare needs allocating; the floats start at 0.
        this.statistics.Spare = new byte[4];
    }
    public float Minimum()
    {
        return this.statistics.Minimum;
    }
    public void Minimum(float value)
    {
        this.statistics.Minimum = value;
    }
    public float Maximum()
    {
        return this.statistics.Maximum;
    }
    public void Maximum(float value)
    {
        this.statistics.Maximum = value;
    }
    public float Average()
    {
        return this.statistics.Average;
    }
    public void Average(float value)
    {
        this.statistics.Average = value;
    }
    public override CalibrationPayload.StatisticsRecord ReadValue()
    {
        return this.statistics;
    }
    public override void WriteValue(CalibrationPayload.StatisticsRecord value)
    {
        this.statistics = value;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct StatisticsRecord
    {
        public float Minimum;
        public float Maximum;
        public float Average;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] Spare;
    }
}
/// <summary>
/// Requests LoggerInfo on the logger route with a new LoggerInfoPayload; LoggerStatusCommand uses
/// the same payload type under a different command code.
/// </summary>
internal sealed class LoggerInfoCommand : PayloadHolder<LoggerInfoPayload>
{
    public LoggerInfoCommand()
    {
        this.SetPayload(new LoggerInfoPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LoggerInfo;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class ChannelDataCommand : PayloadHolder<FirmwareUpdateStatusPayload>
{
    public ChannelDataCommand()
    {
        this.SetPayload(new FirmwareUpdateStatusPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.ChannelData;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
/// <summary>
/// Like the other commands routed to IPACK, this one addresses the IPACK route rather than the
/// logger.
/// </summary>
internal sealed class IPackStatusCommand : PayloadHolder<ModemIdentityPayload>
{
    public IPackStatusCommand()
    {
        this.SetPayload(new ModemIdentityPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.IPackStatus;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}
internal sealed class LoggerStatusCommand : PayloadHolder<LoggerInfoPayload>
{
    public LoggerStatusCommand()
    {
        this.SetPayload(new LoggerInfoPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LoggerStatus;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class IPackConfigCommand : PayloadHolder<HardwareTargetPayload>
{
    public IPackConfigCommand()
    {
        this.SetPayload(new HardwareTargetPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.IPackConfig;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}
/// <summary>
/// Carries no payload; it derives from PayloadBase instead of PayloadHolder, so it supplies only
/// the command code and route.
/// </summary>
internal sealed class LoggerResetCommand : PayloadBase
{
    public LoggerResetCommand()
    {
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LoggerReset;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class IPackInfoCommand : PayloadHolder<ModemRegistrationPayload>
{
    public IPackInfoCommand()
    {
        this.SetPayload(new ModemRegistrationPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.IPackInfo;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}
internal sealed class LoggerConfigCommand : PayloadHolder<ConfigPayload>
{
    public LoggerConfigCommand()
    {
        this.SetPayload(new ConfigPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LoggerConfig;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class PowerStatusCommand : PayloadHolder<PowerPayload>
{
    public PowerStatusCommand()
    {
        this.SetPayload(new PowerPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.PowerStatus;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class IPackAlarmCommand : PayloadHolder<StatusFlagsPayload>
{
    public IPackAlarmCommand()
    {
        this.SetPayload(new StatusFlagsPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.IPackAlarm;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}
internal sealed class SiteInfoCommand : PayloadHolder<CardStatusPayload>
{
    public SiteInfoCommand()
    {
        this.SetPayload(new CardStatusPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.SiteInfo;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
internal sealed class IPackClockCommand : PayloadHolder<MobileAccessPayload>
{
    public IPackClockCommand()
    {
        this.SetPayload(new MobileAccessPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.IPackClock;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}
internal sealed class ChannelConfigCommand : PayloadHolder<ChannelConfigPayload>
{
    public ChannelConfigCommand()
    {
        this.SetPayload(new ChannelConfigPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.ChannelConfig;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
/// <summary>
/// Routed to LOGGER even though the modem run payload is attached.
/// </summary>
internal sealed class ModemStatusCommand : PayloadHolder<ModemRunPayload>
{
    public ModemStatusCommand()
    {
        this.SetPayload(new ModemRunPayload());
    }
    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.ModemStatus;
    }
    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
/// <summary>
/// Converts between TwentyFourEntryPayload rows and ChannelRate arrays with the FromPayloadList and
/// ToPayloadArray helpers inherited from ChannelRateMapper.
/// </summary>
internal sealed class ChannelRateConverter : ChannelRateMapper
{
    public ChannelRateConverter()
    {
    }
    internal ChannelRate[] GetChannelRates(TwentyFourEntryPayload payload)
    {
        return FromPayloadList(payload.GetRows());
    }
    /// <summary>
    /// Builds a fresh payload on each call and fills its rows from the converted array.
    /// </summary>
    internal TwentyFourEntryPayload ToRatesPayload(ChannelRate[] rates)
    {
        TwentyFourEntryPayload payload = new TwentyFourEntryPayload();
        payload.FillRows(ToPayloadArray(rates));
        return payload;
    }
}
internal sealed class PackageDataSummaryMapper
{
    public PackageDataSummaryMapper()
    {
    }
    /// <summary>
    /// Copies each payload getter into the matching summary property and only reads the payload.
    /// </summary>
    public PackageDataSummary MapPackageDataSummary(DataSummaryPayload payload)
    {
        return new PackageDataSummary() { MostRecentPackageNumber = payload.GetMostRecentPackage(), OldestSentPackageNumber = payload.GetOldestSentPackage(), PartitionSize = payload.GetPartitionSize(), RcpBytesUnsent = payload.GetRcpBytesUnsent(), RcpOldestUnsentPackageNumber = payload.GetRcpOldestUnsentPackage(), SdBytesUnsent = payload.GetSdBytesUnsent(), SdOldestUnsentPackageNumber = payload.GetSdOldestUnsentPackage(), SmtpBytesUnsent = payload.GetSmtpBytesUnsent(), SmtpOldestUnsentPackageNumber = payload.GetSmtpOldestUnsentPackage() };
    }
}
internal static class PackageFileLockExtensions
{
    internal static PackageFileLock ToPackageFileLock(this PackageFileLockPayload payload)
    {
        // Copies the lock state and name into a new model object.
        return new PackageFileLock() { Lock = payload.GetLock(), Name = payload.GetName() };
    }
}
internal sealed class ConnectedEquipmentInfoMapper
{
    public ConnectedEquipmentInfoMapper()
    {
    }
    /// <summary>
    /// Reads the record once and splits it across two Equipment objects and flat properties.
    /// Offset, Length and Revision go to iPackInfo, while FirstSeen, LastSeen and Model go to
    /// LoggerInfo. The four booleans and the site description come from payload methods rather than
    /// the record.
    /// </summary>
    public ConnectedEquipmentInfo ToConnectedEquipmentInfo(EquipmentInfoPayload payload)
    {
        EquipmentInfoPayload.DeviceInfoData data = payload.ReadValue();
        return new ConnectedEquipmentInfo() { SiteNumber = data.DeviceId, iPackInfo = new Equipment() { SerialNumber = data.Offset, FirmwareVersion = data.Length, Model = data.Revision }, LoggerInfo = new Equipment() { SerialNumber = data.FirstSeen, FirmwareVersion = data.LastSeen, Model = data.Model }, AttemptsRemaining = data.Kind, LockoutDays = data.Channel, MainBatteryVoltageInTenths = data.Level, PinRequired = payload.IsActive(), SDCardInserted = payload.IsDeviceEnabled(), UserPresent = payload.IsDeviceLocked(), iPackPresent = payload.IsFaulted(), SiteDescription = payload.GetDeviceName() };
    }
}
internal sealed class ConnectionStatisticsMapper
{
    public ConnectionStatisticsMapper()
    {
    }
    /// <summary>
    /// Value1 becomes transmitted bytes, Value2 received bytes and Value3 the duration; Tag is cast
    /// to ConnectionProtocol.
    /// </summary>
    public ConnectionStatistics ToConnectionStatistics(RecordContainer.RecordData record)
    {
        return new ConnectionStatistics() { ConnectionType = (Belmeto.SymProCommon.Enums.ConnectionProtocol) record.Tag, Duration = record.Value3, RxByteCount = record.Value2, TxByteCount = record.Value1 };
    }
}
internal sealed class PackageRangeSummaryMapper
{
    public PackageRangeSummaryMapper()
    {
    }
    /// <summary>
    /// uint.MaxValue at either end marks an empty range and gives a count of 0; otherwise the count
    /// is inclusive. Example: first 100 and last 104 give 104 - 100 + 1 = 5.
    /// </summary>
    public PackageRangeSummary ToPackageRangeSummary(PackageRangePayload payload)
    {
        PackageRangeSummary packageRangeSummary = new PackageRangeSummary() { FirstPackageNumber = payload.GetFirst(), LastPackageNumber = payload.GetLast() };
        if (packageRangeSummary.FirstPackageNumber.Equals(uint.MaxValue) || packageRangeSummary.LastPackageNumber.Equals(uint.MaxValue))
            packageRangeSummary.PackageCount = 0U;
        else
            packageRangeSummary.PackageCount = packageRangeSummary.LastPackageNumber - packageRangeSummary.FirstPackageNumber + 1U;
        return packageRangeSummary;
    }
}
internal static class PppInfoExtensions
{
    /// <summary>
    /// Copies the five dial-up fields one to one; ToPppSettings below does the reverse copy through
    /// the setters.
    /// </summary>
    internal static PppInfo ToPppInfo(this PppSettings settings)
    {
        return new PppInfo() { DialNumber = settings.GetDialNumber(), Apn = settings.GetApn(), Pin = settings.GetPin(), Username = settings.GetUsername(), Password = settings.GetPassword() };
    }

    internal static PppSettings ToPppSettings(this PppInfo info)
    {
        PppSettings settings = new PppSettings();
        settings.SetDialNumber(info.DialNumber);
        settings.SetApn(info.Apn);
        settings.SetPin(info.Pin);
        settings.SetUsername(info.Username);
        settings.SetPassword(info.Password);
        return settings;
    }
}
internal static class DigitalChannelExtensions
{
    /// <summary>
    /// Reads the whole payload through ReadValue and takes Code from the entry at index; an index
    /// outside Entries throws.
    /// </summary>
    internal static ByteHolder GetDigitalChannel(this ChannelPayload payload, int index)
    {
        return new ByteHolder() { Code = payload.ReadValue().Entries[index].Code };
    }

    internal static void SetDigitalChannel(this ChannelPayload payload, int index, DigitalChannelDescriptor descriptor)
    {
    }
}
internal sealed class DeviceMfgInfoMapper
{
    public DeviceMfgInfoMapper()
    {
    }
    /// <summary>
    /// Copies the five manufacturing fields: GetVersion feeds AssemblyModel and GetBuild feeds
    /// AssemblyModelVersionNumber.
    /// </summary>
    public DeviceMfgInfo ToDeviceMfgInfo(HardwareTargetPayload payload)
    {
        return new DeviceMfgInfo() { HardwareTarget = payload.GetTarget(), AssemblyModel = payload.GetVersion(), AssemblyModelVersionNumber = payload.GetBuild(), ManufactureDate = payload.GetTimestamp(), SerialNumber = payload.GetSerial() };
    }
}
