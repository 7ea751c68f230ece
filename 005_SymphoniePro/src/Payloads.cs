using System;
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

// Payloads of the commands GPPITransport sends. Each is a Pack=1 structure that StructSerializer
// turns into big-endian bytes; strings are fixed-length, zero-padded ASCII.

/// <summary>Command 33 reply: first and last package number in the asked date range.</summary>
internal sealed class PackageRangePayload : BasePayload<PackageRangePayload.PackageRangeData>
{
    private PackageRangeData _data;

    public override PackageRangeData ReadValue() { return _data; }
    public override void WriteValue(PackageRangeData value) { _data = value; }

    public uint GetFirst() { return _data.First; }
    public uint GetLast() { return _data.Last; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct PackageRangeData
    {
        public uint First;
        public uint Last;
    }
}

/// <summary>Command 34 reply: package numbers and unsent bytes of the package partition.</summary>
internal sealed class DataSummaryPayload : BasePayload<DataSummaryPayload.DataSummaryData>
{
    private DataSummaryData _data;

    public override DataSummaryData ReadValue() { return _data; }
    public override void WriteValue(DataSummaryData value) { _data = value; }

    public uint GetMostRecentPackage() { return _data.MostRecentPackage; }
    public uint GetOldestSentPackage() { return _data.OldestSentPackage; }
    public uint GetPartitionSize() { return _data.PartitionSize; }
    public uint GetSdOldestUnsentPackage() { return _data.SdOldestUnsentPackage; }
    public uint GetSdBytesUnsent() { return _data.SdBytesUnsent; }
    public uint GetRcpOldestUnsentPackage() { return _data.RcpOldestUnsentPackage; }
    public uint GetRcpBytesUnsent() { return _data.RcpBytesUnsent; }
    public uint GetSmtpOldestUnsentPackage() { return _data.SmtpOldestUnsentPackage; }
    public uint GetSmtpBytesUnsent() { return _data.SmtpBytesUnsent; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct DataSummaryData
    {
        public uint MostRecentPackage;
        public uint OldestSentPackage;
        public uint PartitionSize;
        public uint SdOldestUnsentPackage;
        public uint SdBytesUnsent;
        public uint RcpOldestUnsentPackage;
        public uint RcpBytesUnsent;
        public uint SmtpOldestUnsentPackage;
        public uint SmtpBytesUnsent;
    }
}

/// <summary>
/// Command 515 (package file lock): the request carries the timeout and the holder's name, the
/// reply the lock value (0 = not granted) and the name of the holder.
/// </summary>
internal sealed class PackageFileLockPayload : BasePayload<PackageFileLockPayload.LockData>
{
    private LockData _data;

    public override LockData ReadValue() { return _data; }
    public override void WriteValue(LockData value) { _data = value; }

    public void SetTimeout(uint value) { _data.LockOrTimeout = value; }
    public void SetName(string value) { _data.Name = value; }
    public uint GetLock() { return _data.LockOrTimeout; }
    public string GetName() { return _data.Name; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct LockData
    {
        public uint LockOrTimeout;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string Name;
    }
}

/// <summary>Modem PPP settings (get 475, set 476): dial number, APN, PIN, user name, password.</summary>
internal sealed class PppSettings : BasePayload<PppSettings.PppData>
{
    private PppData _data;

    public override PppData ReadValue() { return _data; }
    public override void WriteValue(PppData value) { _data = value; }

    public string GetDialNumber() { return _data.DialNumber; }
    public void SetDialNumber(string value) { _data.DialNumber = value; }
    public string GetApn() { return _data.Apn; }
    public void SetApn(string value) { _data.Apn = value; }
    public string GetPin() { return _data.Pin; }
    public void SetPin(string value) { _data.Pin = value; }
    public string GetUsername() { return _data.Username; }
    public void SetUsername(string value) { _data.Username = value; }
    public string GetPassword() { return _data.Password; }
    public void SetPassword(string value) { _data.Password = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct PppData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 96)]
        public string DialNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Apn;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Pin;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Username;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string Password;
    }
}

/// <summary>RCP hosts (get 483, set 485): name (64) and port of the primary and secondary host.</summary>
internal sealed class RcpSource : BasePayload<RcpSource.RcpData>
{
    private RcpData _data;

    public override RcpData ReadValue() { return _data; }
    public override void WriteValue(RcpData value) { _data = value; }

    public string GetPriHostName() { return _data.PrimaryHostName; }
    public void SetPriHostName(string value) { _data.PrimaryHostName = value; }
    public ushort GetPriHostPort() { return _data.PrimaryHostPort; }
    public void SetPriHostPort(ushort value) { _data.PrimaryHostPort = value; }
    public string GetSecHostName() { return _data.SecondaryHostName; }
    public void SetSecHostName(string value) { _data.SecondaryHostName = value; }
    public ushort GetSecHostPort() { return _data.SecondaryHostPort; }
    public void SetSecHostPort(ushort value) { _data.SecondaryHostPort = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RcpData
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string PrimaryHostName;
        public ushort PrimaryHostPort;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string SecondaryHostName;
        public ushort SecondaryHostPort;
    }
}

/// <summary>
/// SD card status (command 134): capacity and free bytes, bytes of measurement data, flags
/// (bit 7 present, bit 6 write protected, bit 5 processing) and the volume label.
/// </summary>
internal sealed class CardStatusPayload : BasePayload<CardStatusPayload.CardData>
{
    private CardData _data;

    public override CardData ReadValue() { return _data; }
    public override void WriteValue(CardData value) { _data = value; }

    public ulong GetCapacity() { return _data.Capacity; }
    public ulong GetBytesFree() { return _data.BytesFree; }
    public uint GetMeasurementDataUsed() { return _data.MeasurementDataUsed; }
    public bool GetPresent() { return StructSerializer.GetBit(_data.Flags, 7); }
    public bool GetWriteProtected() { return StructSerializer.GetBit(_data.Flags, 6); }
    public bool GetProcessingActive() { return StructSerializer.GetBit(_data.Flags, 5); }
    public string GetVolumeLabel() { return _data.VolumeLabel; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct CardData
    {
        public ulong Capacity;
        public ulong BytesFree;
        public uint MeasurementDataUsed;
        public byte Flags;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 12)]
        public string VolumeLabel;
    }
}

/// <summary>Two 32-bit words: the seed and the answer of the session challenge (332 / 333).</summary>
internal sealed class LoggerInfoPayload : BasePayload<LoggerInfoPayload.WordPair>
{
    private WordPair _data;

    public override WordPair ReadValue() { return _data; }
    public override void WriteValue(WordPair value) { _data = value; }

    public void SetFirstWord(uint value) { _data.First = value; }
    public void SetSecondWord(uint value) { _data.Second = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct WordPair
    {
        public uint First;
        public uint Second;
    }
}

/// <summary>
/// Reply to the session challenge (332), after decryption: the echoed seed words and the two
/// answer words the logger wants encrypted back (333).
/// </summary>
internal sealed class ChallengeResponse : BasePayload<ChallengeResponse.ChallengeResponseStructure>
{
    private ChallengeResponseStructure _data;

    public override ChallengeResponseStructure ReadValue() { return _data; }
    public override void WriteValue(ChallengeResponseStructure value) { _data = value; }

    public uint GetEchoFirst() { return _data.EchoFirst; }
    public uint GetEchoSecond() { return _data.EchoSecond; }
    public uint GetFirstAnswer() { return _data.FirstAnswer; }
    public uint GetSecondAnswer() { return _data.SecondAnswer; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ChallengeResponseStructure
    {
        public uint EchoFirst;
        public uint EchoSecond;
        public uint FirstAnswer;
        public uint SecondAnswer;
    }
}

/// <summary>Reboot status (453): non-zero while the unit is still rebooting or formatting.</summary>
internal sealed class RebootStatusPayload : BasePayload<RebootStatusPayload.RebootData>
{
    private RebootData _data;

    public override RebootData ReadValue() { return _data; }
    public override void WriteValue(RebootData value) { _data = value; }

    public bool IsRebooting() { return _data.Rebooting != 0; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct RebootData
    {
        public byte Rebooting;
    }
}

/// <summary>Reply to preparing a package file (32): address, length and number of the file.</summary>
internal sealed class PackageSource : BasePayload<PackageSource.PackageData>
{
    private PackageData _data;

    public override PackageData ReadValue() { return _data; }
    public override void WriteValue(PackageData value) { _data = value; }

    public uint GetLength() { return _data.Length; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct PackageData
    {
        public uint Address;
        public uint Length;
        public uint Number;
    }
}

/// <summary>
/// GPS reading of the iPack (432), laid out as Payloads.RealTimeGpsData: fix flag, utility
/// error, UTC time, latitude and longitude (1e-7 degrees), satellites and their ids, dilutions,
/// altitude.
/// </summary>
internal sealed class GpsSource : BasePayload<GpsSource.GpsData>
{
    private GpsData _data;

    public override GpsData ReadValue() { return _data; }
    public override void WriteValue(GpsData value) { _data = value; }

    public byte GetFixStatus() { return _data.FixValid; }
    public ushort GetErrorCode() { return _data.UtilityErrorCode; }
    public int GetLatitude() { return _data.DegLat; }
    public int GetLongitude() { return _data.DegLon; }
    public byte GetSatelliteCount() { return _data.NumSats; }
    public short GetAltitude() { return _data.AltInMeters; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct GpsData
    {
        public byte FixValid;
        public ushort UtilityErrorCode;
        public uint UtcTime;
        public int DegLat;
        public int DegLon;
        public byte NumSats;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] ChSatID;
        public ushort PDOP;
        public ushort HDOP;
        public ushort VDOP;
        public short AltInMeters;
    }
}

/// <summary>
/// Modbus settings of the iPack (get 519, set 518): power-on enable, slave address, server
/// port, security enable and ten allowed addresses of 16 characters each.
/// </summary>
internal sealed class ModbusPayload : BasePayload<ModbusPayload.ModbusData>
{
    internal const int AddressLength = 16;

    private ModbusData _data;

    public ModbusPayload()
    {
        _data.SecureList = new byte[10 * AddressLength];
    }

    public override ModbusData ReadValue() { return _data; }
    public override void WriteValue(ModbusData value) { _data = value; }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ModbusData
    {
        public byte PowerOnEnable;
        public byte SlaveAddress;
        public ushort ServerPort;
        public byte SecurityEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10 * AddressLength)]
        public byte[] SecureList;
    }
}
