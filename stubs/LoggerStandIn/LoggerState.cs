// Part of the logger stand-in: everything one logger with an iPack holds. The device
// (LoggerDevice) answers every command from and into this state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed class LoggerState
    {
        // Equipment (what the connected-equipment record and the extended record report).
        public uint SiteNumber = 4711;
        public string SiteDescription = "Standin Hill";
        public uint LoggerSerial = 820123;
        /// <summary>Below 20600, so the program talks to it through its older transport.</summary>
        public uint LoggerFirmware = 20512;
        public ushort LoggerModel = 8206;
        public bool IPackPresent = true;
        public uint IPackSerial = 762045;
        public uint IPackFirmware = 10315;
        public ushort IPackModel = 7620;
        public bool SdCardInserted = true;
        public bool UserPresent = true;
        public byte LockoutDays = 0;
        public byte AttemptsRemaining = 5;
        public byte BatteryTenthsOfVolt = 128;
        public string ProjectName = "Standin Project";
        public string LocationName = "North Ridge";
        public sbyte TimeZoneOffset = -5;
        /// <summary>Units of measure as the program's SvUnits numbers them.</summary>
        public byte Units = 1;
        public bool LocationLocked;

        // Security.
        public uint Pin = 1234;
        public bool PinRequired = true;
        public byte[] EncryptionKey = new byte[16];

        // Clock: the logger's time runs as the host clock plus this offset.
        public TimeSpan ClockOffset = TimeSpan.Zero;
        public DateTime Now => DateTime.UtcNow + ClockOffset;

        // Event log (oldest first) and whether logging of events is paused for reading.
        public List<LoggedEvent> Events = new List<LoggedEvent>();
        public bool EventLoggingPaused;

        // Card and memory.
        public ulong CardCapacity = 8UL * 1024 * 1024 * 1024;
        public string CardLabel = "LOGGERCARD";
        public bool CardWriteProtected;

        // Latest measurement: analog counts (14), digital counts (12), serial (24) and calculated
        // (10) values, battery and supply voltages in millivolts.
        public ushort[] AnalogCounts = Enumerable.Range(0, 14).Select(i => (ushort)(1000 + 111 * i)).ToArray();
        public uint[] DigitalCounts = Enumerable.Range(0, 12).Select(i => (uint)(20 * i)).ToArray();
        public ushort[] SerialValues = new ushort[24];
        public ushort[] CalculatedValues = new ushort[10];
        public ushort BatteryMillivolts = 12800;
        public ushort AdcMaximum = 65535;
        public uint AdcReferenceMicrovolts = 2500000;

        // Settings blocks by the command that reads them: a set command stores the block its get
        // command then returns.
        public Dictionary<ushort, byte[]> Blocks = new Dictionary<ushort, byte[]>();
        public byte WiringPanelType = 1;

        // Packages (the .rld files the logger holds) and the file prepared for block reads.
        public List<StoredPackage> Packages = new List<StoredPackage>();
        public byte[] PreparedFile = new byte[0];
        public uint PackageLock;
        public string PackageLockOwner = string.Empty;
        public uint NextLock = 0x5A17;

        // Firmware.
        public byte FwUploadState;
        public FirmwareStore Firmware = new FirmwareStore();
        public uint FirmwareCapacity = 2 * 1024 * 1024;
        public bool FirmwareUploadRunning;
        public uint FirmwareUploadTimeoutSeconds;
        public byte FirmwarePercent;
        public string FirmwareComponent = "IPACK";
        public bool Rebooting;

        // iPack.
        public string ModemIdent = "EC25-STANDIN 1.02";
        public string ModemModel = "EC25-A";
        public byte OperatorAccessType = 2;
        public MfgRecord LoggerMfg = new MfgRecord { Target = 1, Model = 8206, Build = 3, Serial = 820123, Made = 1700000000 };
        public MfgRecord IPackMfg = new MfgRecord { Target = 2, Model = 4622, Build = 1, Serial = 762045, Made = 1700000000 };
        public byte ModemType = 2;
        public byte AntennaStrength = 21;
        public byte Band = 1;
        public byte IPackMode = 0;
        public bool IPackOn = true;
        public bool ModbusEnabled;
        public List<byte> TestConnections = new List<byte>();
        public int IPackReboots;
        public List<string> Operators = new List<string> { "Standin Mobile", "Loopback Telecom", "Localhost Net" };
        public int OperatorScan;
        public byte PickedOperator;
        public double Latitude = 44.4759, Longitude = -73.2121;
        public ulong EthernetMac = 0x02ABCDEF0042;
        /// <summary>Ethernet link speed in Mbit/s.</summary>
        public byte EthernetSpeed = 100;
        public bool EthernetFullDuplex = true;
        public float Altitude = 61.0f;

        // Messages shown on the logger (SetUserMessage and command 512).
        public byte UserMessageType;
        public string UserMessage = string.Empty;

        /// <summary>Commands this logger's firmware does not know (answered as unknown commands).</summary>
        public HashSet<ushort> UnsupportedCommands = new HashSet<ushort>();

        /// <summary>When set, every reply carries this command (a logger answering out of step).</summary>
        public ushort? MisreplyCommand;

        // Connections the device library lists (protocol number as ConnectionProtocol, id).
        public List<KeyValuePair<byte, uint>> Connections = new List<KeyValuePair<byte, uint>> { new KeyValuePair<byte, uint>(2, 1) };
    }

    /// <summary>A manufacturing record: hardware target, assembly model and version, serial, date made.</summary>
    public sealed class MfgRecord
    {
        public ushort Target;
        public ushort Model;
        public ushort Build;
        public uint Serial;
        public uint Made;
    }

    public sealed class LoggedEvent
    {
        public DateTime Time;
        /// <summary>0 script log, 1 observation log, 2 default events.</summary>
        public byte Class;
        public ushort Code;
        public string Text;
    }

    public sealed class StoredPackage
    {
        public uint Number;
        public DateTime Time;
        public byte[] Bytes;
        /// <summary>Sent marks by stream number.</summary>
        public HashSet<byte> Marked = new HashSet<byte>();
    }

    public sealed class FirmwareStore
    {
        /// <summary>Header bytes of the image being stored (null: none).</summary>
        public byte[] Header;
        public byte[] Image = new byte[0];
        public uint Received;
        public uint Length;
        public bool Complete;
    }
}
