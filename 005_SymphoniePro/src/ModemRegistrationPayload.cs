using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using static Belmeto.SymProCommon.Enums;

#nullable disable

/// <summary>
/// Payload holding the modem's registration state
/// </summary>
internal sealed class ModemRegistrationPayload : BasePayload<ModemRegistrationPayload.ModemRegistrationData>
{
    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ModemRegistrationData
    {
        /// <summary>
        /// The fields are packed with no padding, so Mode is byte 0, Priority is byte 1 and
        /// RegState follows.
        /// </summary>
        public byte Mode;

        public byte Priority;

        /// <summary>
        /// The Modem Registration state
        /// </summary>
        public IPackModemRegState RegState;
    }

    /// <summary>
    /// The concrete struct representation of this payload
    /// </summary>
    private ModemRegistrationData _channelState;

    /// <summary>
    /// Default constructor
    /// </summary>
    public ModemRegistrationPayload()
    {
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Mode()
    {
        return _channelState.Mode;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Mode(byte value)
    {
        _channelState.Mode = value;
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Priority()
    {
        return _channelState.Priority;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Priority(byte value)
    {
        _channelState.Priority = value;
    }

    /// <summary>
    /// getter
    /// Returns the Modem registration state
    /// </summary>
    public IPackModemRegState RegState()
    {
        // The value is returned as stored, with no check that it names a defined
        // IPackModemRegState member.
        return _channelState.RegState;
    }

    /// <summary>
    /// setter
    /// Sets the Modem registration state
    /// </summary>
    public void RegState(IPackModemRegState value)
    {
        // The value is stored without a range check, so whatever the enum holds is what gets
        // serialised.
        _channelState.RegState = value;
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override ModemRegistrationData ReadValue()
    {
        return _channelState;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(ModemRegistrationData value)
    {
        _channelState = value;
    }
}
