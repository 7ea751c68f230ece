using System;
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;





#nullable disable

/// <summary>
/// Payload holding a raw value and a time counted in seconds from the UNIX epoch
/// </summary>
internal sealed class TimestampPayload : BasePayload<TimestampPayload.TimestampData>
{
    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct TimestampData
    {
        /// <summary>
        /// The struct is packed with no padding and adds up to 19 bytes: 1+1+4+4+4+1+4.
        /// </summary>
        public byte Version;

        public byte SamplePeriodTimeReference;

        public uint Sequence;

        /// <summary>
        /// Seconds from UNIX Epoch
        /// </summary>
        public uint UnixSeconds;

        public uint Value;

        public byte Reserved;

        public uint Checksum;
    }

    /// <summary>
    /// The concrete struct  representation of this payload
    /// </summary>
    private TimestampData _channelState;

    /// <summary>
    /// default constructor
    /// </summary>
    public TimestampPayload()
    {
    }

    /// <summary>
    /// getter
    /// Returns the raw 32 bit value
    /// </summary>
    public uint Value()
    {
        return _channelState.Value;
    }

    /// <summary>
    /// setter
    /// Sets the raw 32 bit value
    /// </summary>
    public void Value(uint value)
    {
        _channelState.Value = value;
    }

    /// <summary>
    /// getter
    /// Returns the time as a concrete DateTime
    /// </summary>
    public DateTime Timestamp()
    {
        // The epoch here has DateTimeKind.Unspecified, so the result carries no UTC marker. For
        // example, 86400 gives 1970-01-02 00:00.
        return (new DateTime(1970, 1, 1)).AddSeconds(_channelState.UnixSeconds);
    }

    /// <summary>
    /// setter
    /// Sets the time as a concrete DateTime
    /// </summary>
    public void Timestamp(DateTime value)
    {
        // The cast to uint drops any fractional seconds. The value's Kind is ignored, so a local
        // time is stored as if it were UTC.
        _channelState.UnixSeconds = (uint)((value - (new DateTime(1970, 1, 1))).TotalSeconds);
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override TimestampData ReadValue()
    {
        return _channelState;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(TimestampData value)
    {
        _channelState = value;
    }
}
