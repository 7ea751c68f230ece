using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using static Belmeto.SymProCommon.Enums;

/// <summary>
/// One recent event (20): time (u32 s since 1970), class, event id and text, laid out as
/// Payloads.RecentEvent reads it.
/// </summary>
internal sealed class RecentEventPayload : BasePayload<RecentEventPayload.RecentEventData>
{
    private RecentEventData _data;

    public RecentEventPayload()
    {
        _data.Text = new byte[64];
    }

    public override RecentEventData ReadValue() { return _data; }
    public override void WriteValue(RecentEventData value) { _data = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RecentEventData
    {
        public uint Time;
        public byte Class;
        public ushort EventId;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] Text;
    }
}

/// <summary>Security status (498): PIN enabled, encryption enabled (one byte each).</summary>
internal sealed class SecurityStatusPayload : BasePayload<SecurityStatusPayload.SecurityData>
{
    private SecurityData _data;

    public override SecurityData ReadValue() { return _data; }
    public override void WriteValue(SecurityData value) { _data = value; }

    public bool GetPinEnabled() { return _data.PinEnabled != 0; }
    public bool GetEncryptionEnabled() { return _data.EncryptionEnabled != 0; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct SecurityData
    {
        public byte PinEnabled;
        public byte EncryptionEnabled;
    }
}

/// <summary>
/// Sensor block of a channel descriptor (47 bytes): height and bearing in hundredths (65535 =
/// not set), slope, offset, description (20) and serial number (15).
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct SensorData
{
    public ushort Height;
    public ushort Bearing;
    public float Slope;
    public float Offset;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
    public string Description;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 15)]
    public string SerialNum;
}

/// <summary>
/// Analog channel descriptor (60 bytes): sensor block, SCM type, units (10), vane dead band east
/// and west in tenths of a degree.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct AnalogChannelData
{
    public SensorData Sensor;
    public SVSCMTYPE ScmType;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
    public string Units;
    public byte VaneEast;
    public byte VaneWest;

    public SensorData GetSensor() { return Sensor; }
    public SVSCMTYPE GetScmType() { return ScmType; }
    public string GetUnits() { return Units; }
    public byte GetVaneEast() { return VaneEast; }
    public byte GetVaneWest() { return VaneWest; }
}

/// <summary>
/// Channel descriptors (get 412, set 413): 12 digital sensor blocks, then 14 analog descriptors
/// (12 * 47 + 14 * 60 = 1404 bytes).
/// </summary>
internal sealed class ChannelDescriptorPayload : BasePayload<ChannelDescriptorPayload.DescriptorData>
{
    private DescriptorData _data;

    public ChannelDescriptorPayload()
    {
        _data.Digital = new SensorData[12];
        _data.Analog = new AnalogChannelData[14];
    }

    public override DescriptorData ReadValue() { return _data; }
    public override void WriteValue(DescriptorData value) { _data = value; }

    public SensorData GetDigitalSensor(int channel) { return _data.Digital[channel]; }
    public void SetDigitalSensor(int channel, SensorData sensor) { _data.Digital[channel] = sensor; }
    public AnalogChannelData GetChannelInfo(int channel) { return _data.Analog[channel]; }

    public void SetChannelInfo(int channel, SensorData sensor, SVSCMTYPE scmType, string units, byte vaneEast, byte vaneWest)
    {
        _data.Analog[channel] = new AnalogChannelData { Sensor = sensor, ScmType = scmType, Units = units, VaneEast = vaneEast, VaneWest = vaneWest };
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DescriptorData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public SensorData[] Digital;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
        public AnalogChannelData[] Analog;
    }
}

/// <summary>
/// Calculated channel descriptors (get 545, set 546): 10 records of description (20), units
/// (10), function, data type and the five source channels (37 bytes each).
/// </summary>
internal sealed class PowerPayload : BasePayload<PowerPayload.CalculatedData>
{
    private CalculatedData _data;

    public PowerPayload()
    {
        _data.Descriptors = new CalculatedRecord[10];
    }

    public override CalculatedData ReadValue() { return _data; }
    public override void WriteValue(CalculatedData value) { _data = value; }

    public CalculatedRecord GetDescriptor(int index) { return _data.Descriptors[index]; }
    public void SetDescriptor(int index, CalculatedRecord record) { _data.Descriptors[index] = record; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CalculatedRecord
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string Description;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string Units;
        public CalculatedMathFunction Function;
        public CalculatedDataType DataType;
        public byte GhiChannel;
        public byte DifChannel;
        public byte NumeratorChannel;
        public byte DenominatorChannel;
        public byte InputChannel;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CalculatedData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public CalculatedRecord[] Descriptors;
    }
}

/// <summary>
/// Call schedule (get 480, set 481): session, idle and listen timeouts in minutes, then the RCP
/// in, RCP out, SMTP and FTP call times (34 bytes).
/// </summary>
internal sealed class ConfigPayload : BasePayload<ConfigPayload.ScheduleData>
{
    private ScheduleData _data;

    public ConfigPayload()
    {
        _data.Calls = new CallData[4];
    }

    public override ScheduleData ReadValue() { return _data; }
    public override void WriteValue(ScheduleData value) { _data = value; }

    /// <summary>Flags bit 7: call enabled.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CallData
    {
        public byte Flags;
        public byte Mode;
        public byte CallDayOfWeek;
        public ushort CallIntervalMin;
        public ushort CallTimeOfDayInMin;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ScheduleData
    {
        public ushort SessionTimeoutMin;
        public ushort IdleTimeoutMin;
        public ushort ListenTimeoutMin;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public CallData[] Calls;
    }
}

/// <summary>
/// Digital channel table of command 529 (12 entries of one byte).
/// </summary>
internal sealed class ChannelPayload : BasePayload<ChannelPayload.ChannelData>
{
    private ChannelData _data;

    public ChannelPayload()
    {
        _data.Entries = new DigitalEntry[12];
    }

    public override ChannelData ReadValue() { return _data; }
    public override void WriteValue(ChannelData value) { _data = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DigitalEntry
    {
        public byte Code;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ChannelData
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public DigitalEntry[] Entries;
    }
}
