using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;





#nullable disable

/// <summary>
/// Payload holding a serial, a channel and a byte of flags
/// </summary>
internal sealed class StatusFlagsPayload : BasePayload<StatusFlagsPayload.StatusFlagsData>
{
    /// <summary>
    /// Structure mapping to byte payload
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct StatusFlagsData
    {
        /// <summary>
        /// The struct is packed with no padding: 8 bytes of Serial, then Channel, then Flags, 10
        /// bytes in total.
        /// </summary>
        public ulong Serial;

        public byte Channel;

        /// <summary>
        /// Bit 7 is the enabled flag, bit 6 the locked flag
        /// </summary>
        public byte Flags;
    }

    /// <summary>
    /// The values are found herein
    /// </summary>
    private StatusFlagsData _linkStruct;

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override StatusFlagsData ReadValue()
    {
        return _linkStruct;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(StatusFlagsData value)
    {
        _linkStruct = value;
    }

    /// <summary>
    /// Gets the serial
    /// </summary>
    public ulong Serial()
    {
        return _linkStruct.Serial;
    }

    /// <summary>
    /// Sets the serial
    /// </summary>
    public void Serial(ulong value)
    {
        _linkStruct.Serial = value;
    }

    /// <summary>
    /// Gets the channel
    /// </summary>
    public byte Channel()
    {
        return _linkStruct.Channel;
    }

    /// <summary>
    /// Sets the channel
    /// </summary>
    public void Channel(byte value)
    {
        _linkStruct.Channel = value;
    }

    /// <summary>
    /// Is the enabled flag set?
    /// </summary>
    public bool Enabled()
    {
        // Bit 7 is the most significant bit of Flags.
        return StructSerializer.GetBit(ReadValue().Flags, 7);
    }

    /// <summary>
    /// Sets the enabled flag
    /// </summary>
    public void Enabled(bool value)
    {
        // The other bits of Flags are read first and kept, so only bit 7 changes.
        _linkStruct.Flags = StructSerializer.SetBit(ReadValue().Flags, 7, value);
    }

    /// <summary>
    /// Is the locked flag set?
    /// </summary>
    public bool Locked()
    {
        return StructSerializer.GetBit(ReadValue().Flags, 6);
    }

    /// <summary>
    /// Sets the locked flag
    /// </summary>
    public void Locked(bool value)
    {
        // The other bits of Flags are read first and kept, so only bit 6 changes.
        _linkStruct.Flags = StructSerializer.SetBit(ReadValue().Flags, 6, value);
    }
}
