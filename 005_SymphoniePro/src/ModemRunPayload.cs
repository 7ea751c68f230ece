using System;
using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;





#nullable disable



/// <summary>
/// This represents the modem run state and the Modbus server state
/// </summary>
internal sealed class ModemRunPayload : BasePayload<ModemRunPayload.ModemRunData>
{
    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct ModemRunData
    {
        /// <summary>
        /// Run State of the Modem
        /// </summary>
        public byte RunState;

        /// <summary>
        /// Run Mode of the Modem
        /// </summary>
        public byte RunMode;

        /// <summary>
        /// Sits at byte offset 2 because the struct is packed with no gaps after the two leading
        /// bytes.
        /// </summary>
        public ushort Timeout;

        public byte Retries;

        /// <summary>
        /// Address bits, a flag bit and the server state bits packed into one byte
        /// </summary>
        public byte Packed;

        /// <summary>
        /// Together with Spare this pads the struct to 8 bytes in total.
        /// </summary>
        public byte Reserved;

        public byte Spare;
    }

    /// <summary>
    /// The structure that maps onto the byte array below, holding the values
    /// </summary>
    private ModemRunData _channelState;

    /// <summary>
    /// default ctor
    /// </summary>
    public ModemRunPayload()
    {
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override ModemRunData ReadValue()
    {
        return this._channelState;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(ModemRunData value)
    {
        this._channelState = value;
    }

    /// <summary>
    /// Returns the Modem Run State
    /// </summary>
    public IPackModemRunState RunState()
    {
        return ((IPackModemRunState)(this._channelState.RunState));
    }

    /// <summary>
    /// Sets the Modem Run State
    /// </summary>
    public void RunState(IPackModemRunState value)
    {
        this._channelState.RunState = (byte)value;
    }

    /// <summary>
    /// Returns the Modem Run Mode
    /// </summary>
    public IPackModemRunMode RunMode()
    {
        return ((IPackModemRunMode)(this._channelState.RunMode));
    }

    /// <summary>
    /// Sets the Modem Run Mode
    /// </summary>
    public void RunMode(IPackModemRunMode value)
    {
        this._channelState.RunMode = (byte)value;
    }

    /// <summary>
    /// getter
    /// </summary>
    public ushort Timeout()
    {
        return this._channelState.Timeout;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Timeout(ushort val)
    {
        this._channelState.Timeout = val;
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Retries()
    {
        return this._channelState.Retries;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Retries(byte value)
    {
        this._channelState.Retries = value;
    }

    /// <summary>
    /// getter
    /// returns the address bits of the packed byte
    /// </summary>
    public uint Address()
    {
        // The address is the top three bits of the packed byte, so it ranges from 0 to 7.
        return (uint)Conversion.BitPackToUInt(new byte[] { _channelState.Packed }, 0, 0, 3);
    }

    /// <summary>
    /// setter
    /// sets the address bits, without altering other bits.
    /// </summary>
    public void Address(uint value)
    {
        // Flag and ServerState are read from the current byte before it is replaced, so both
        // survive the write.
        _channelState.Packed = PackBits(value, Flag(), ServerState());
    }

    /// <summary>
    /// getter
    /// Returns the flag bit of the packed byte
    /// </summary>
    public bool Flag()
    {
        return StructSerializer.GetBit(_channelState.Packed, 4);
    }

    /// <summary>
    /// setter
    /// Sets the flag bit, without altering other bits.
    /// </summary>
    public void Flag(bool value)
    {
        // Address and ServerState are read from the current byte before it is replaced, so both
        // survive the write.
        _channelState.Packed = PackBits(Address(), value, ServerState());
    }

    /// <summary>
    /// getter
    /// returns the server state bits of the packed byte
    /// </summary>
    public ModbusServerState ServerState()
    {
        var state = (byte)Conversion.BitPackToUInt(
           new byte[] { _channelState.Packed }, 0, 4, 3);

        // A bit pattern that has no ModbusServerState member is reported as ServerUnknown, so
        // callers never see an undefined enum value.
        if (!Enum.IsDefined(typeof(ModbusServerState), state))
        {
            return ModbusServerState.ServerUnknown;
        }

        return (ModbusServerState)state;
    }

    /// <summary>
    /// setter
    /// set the server state bits, without altering other bits.
    /// </summary>
    public void ServerState(ModbusServerState value)
    {
        // Address and Flag are read from the current byte before it is replaced, so both survive
        // the write.
        _channelState.Packed = PackBits(Address(), Flag(), value);
    }

    /// <summary>
    /// Merges the information into the surviving bits
    /// </summary>
    /// <param name="bits"></param>
    /// <param name="isOn"></param>
    /// <param name="serverState"></param>
    internal byte PackBits(uint bits, bool isOn, ModbusServerState serverState)
    {
        // Only the low three bits of the address and of the server state are used, and any higher
        // bits are dropped.
        var bits2 = new System.Collections.BitArray(new[] { (byte)bits });
        var bits3 = new System.Collections.BitArray(new[] { (byte)serverState });
        var result = new System.Collections.BitArray(8);

        // BitArray index 0 is the least significant bit of the byte. Address 5, flag on and state
        // 2 give 1011 0100, which is 0xB4.
        result[7] = bits2[2];
        result[6] = bits2[1];
        result[5] = bits2[0];
        result[4] = isOn;
        result[3] = bits3[2];
        result[2] = bits3[1];
        result[1] = bits3[0];
        // Bit 0 is always cleared, whatever it held before.
        result[0] = false;


        var bytes1 = new byte[1];
        // CopyTo writes the bits back in the same order, so index 7 becomes the top bit of the
        // byte.
        result.CopyTo(bytes1, 0);

        return bytes1[0];
    }
}
