using System.Runtime.InteropServices;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using static Belmeto.SymProCommon.Enums;

#nullable disable

/// <summary>
/// Payload holding the mobile access type and name
/// </summary>
internal sealed class MobileAccessPayload : BasePayload<MobileAccessPayload.MobileAccessData>
{
    /// <summary>
    /// The concrete struct representation of this payload
    /// </summary>
    private MobileAccessData _mobileAccess;

    /// <summary>
    /// Default constructor
    /// </summary>
    public MobileAccessPayload()
    {
        // Name needs its 18-byte array so that the struct can be marshalled before a name has been
        // set.
        _mobileAccess = new MobileAccessData
        {
            Name = new byte[18]
        };
    }

    /// <summary>
    /// getter
    /// Returns the mobile access type
    /// </summary>
    public MobileAccessType AccessType()
    {
        // The byte is cast without a check, so an undefined code comes back as an unnamed
        // MobileAccessType value.
        return (MobileAccessType)_mobileAccess.AccessType;
    }

    /// <summary>
    /// setter
    /// Sets the mobile access type
    /// </summary>
    public void AccessType(MobileAccessType value)
    {
        _mobileAccess.AccessType = (byte)value;
    }

    /// <summary>
    /// getter
    /// Returns the 18 byte name as a string
    /// </summary>
    public string Name()
    {
        return DecodeString(_mobileAccess.Name);
    }

    /// <summary>
    /// setter
    /// Sets the 18 byte name from a string
    /// </summary>
    public void Name(string value)
    {
        // The length asked for matches the SizeConst of 18 on Name.
        _mobileAccess.Name = EncodeString(value, 18);
    }

    /// <summary>
    /// Returns the whole structure
    /// </summary>
    public override MobileAccessData ReadValue()
    {
        return _mobileAccess;
    }

    /// <summary>
    /// Replaces the whole structure
    /// </summary>
    public override void WriteValue(MobileAccessData value)
    {
        _mobileAccess = value;
    }

    /// <summary>
    /// Struct that we map the web struct onto
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct MobileAccessData
    {
        /// <summary>
        /// The leading byte puts AccessType at offset 1 and Name at offsets 2 to 19.
        /// </summary>
        public byte Reserved;

        public byte AccessType;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public byte[] Name;
    }
}
