using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

#nullable disable

/// <summary>
/// Payload holding the modem's model, region and revision
/// </summary>
internal sealed class ModemIdentityPayload : BasePayload<ModemIdentityPayload.ModemIdentityData>
{
    /// <summary>
    /// The concrete struct representation of this payload
    /// </summary>
    private ModemIdentityData _modemIdentity;

    /// <summary>
    /// Default constructor
    /// </summary>
    public ModemIdentityPayload()
    {
        // Model needs its 18-byte array so that the struct can be marshalled before a model has
        // been set.
        _modemIdentity = new ModemIdentityData
        {
            Model = new byte[18]
        };
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override ModemIdentityData ReadValue()
    {
        return _modemIdentity;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(ModemIdentityData value)
    {
        _modemIdentity = value;
    }

    /// <summary>
    /// getter
    /// Returns the 18 byte model as a string
    /// </summary>
    public string Model()
    {
        return DecodeString(_modemIdentity.Model);
    }

    /// <summary>
    /// setter
    /// Sets the 18 byte model from a string
    /// </summary>
    public void Model(string value)
    {
        // The length asked for matches the SizeConst of 18 on Model.
        _modemIdentity.Model = EncodeString(value, 18);
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Region()
    {
        return _modemIdentity.Region;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Region(byte value)
    {
        _modemIdentity.Region = value;
    }

    /// <summary>
    /// getter
    /// </summary>
    public byte Revision()
    {
        return _modemIdentity.Revision;
    }

    /// <summary>
    /// setter
    /// </summary>
    public void Revision(byte value)
    {
        _modemIdentity.Revision = value;
    }

    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct ModemIdentityData
    {
        /// <summary>
        /// The order on the wire is Revision, then Region, then the 18 model bytes, 20 bytes in
        /// total.
        /// </summary>
        public byte Revision;

        public byte Region;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public byte[] Model;
    }
}
