using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;

#nullable disable

/// <summary>
/// Payload holding the firmware status
/// </summary>
internal sealed class FirmwareUpdateStatusPayload : BasePayload<FirmwareUpdateStatusPayload.FirmwareStatusData>
{
    /// <summary>
    /// The concrete struct representation of this payload
    /// </summary>
    private FirmwareStatusData _firmwareStatus;

    /// <summary>
    /// Default constructor
    /// </summary>
    public FirmwareUpdateStatusPayload()
    {
        // A ByValArray field must hold an array for the struct to be marshalled, so Padding gets
        // its 3 bytes here. Label is filled only when Label(string) is called.
        _firmwareStatus = new FirmwareStatusData
        {
            Padding = new byte[3]
        };
    }

    /// <summary>
    /// getter
    /// Returns the 8 byte label as a string
    /// </summary>
    public string Label()
    {
        return DecodeString(_firmwareStatus.Label);
    }

    /// <summary>
    /// setter
    /// Sets the 8 byte label from a string
    /// </summary>
    public void Label(string value)
    {
        // The length asked for matches the SizeConst of 8 on Label.
        _firmwareStatus.Label = EncodeString(value, 8);
    }

    /// <summary>
    /// getter
    /// </summary>
    public uint Counter()
    {
        return _firmwareStatus.Counter;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Counter(uint value)
    {
        _firmwareStatus.Counter = value;
    }

    /// <summary>
    /// getter
    /// </summary>
    public ushort Port()
    {
        return _firmwareStatus.Port;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Port(ushort value)
    {
        _firmwareStatus.Port = value;
    }

    /// <summary>
    /// getter
    /// Returns the active firmware process
    /// </summary>
    public FwActiveProcess ActiveProcess()
    {
        // Only ActiveProcess is exposed here, and PreviousProcess is reachable only through
        // ReadValue.
        return _firmwareStatus.ActiveProcess;
    }

    /// <summary>
    /// setter
    /// Sets the active firmware process
    /// </summary>
    public void ActiveProcess(FwActiveProcess value)
    {
        _firmwareStatus.ActiveProcess = value;
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Status()
    {
        return _firmwareStatus.Status;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Status(byte value)
    {
        _firmwareStatus.Status = value;
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override FirmwareStatusData ReadValue()
    {
        return _firmwareStatus;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(FirmwareStatusData value)
    {
        _firmwareStatus = value;
    }

    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct FirmwareStatusData
    {
        public uint Id;

        public ushort Port;

        public uint Offset;

        public byte Mode;

        public ushort Size;

        public ushort Length;

        public uint Counter;

        public ushort Reserved;

        public ushort Index;

        public byte Tag;

        /// <summary>
        /// SizeConst fixes the marshalled length, so the array has to hold exactly 3 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] Padding;

        /// <summary>
        /// SizeConst fixes the marshalled length, so the array has to hold exactly 8 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] Label;

        public ushort Count;

        public uint Timeout;

        public ushort Retries;

        public uint Checksum;

        public FwActiveProcess ActiveProcess;

        public byte Status;

        public bool IsValid;

        public ushort Code;

        public FwActiveProcess PreviousProcess;

        public byte Level;
    }
}
