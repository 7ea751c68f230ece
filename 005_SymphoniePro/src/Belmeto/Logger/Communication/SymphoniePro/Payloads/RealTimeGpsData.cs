using System;
using System.Runtime.InteropServices;
namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    /// <summary>
    /// Pack = 1 removes padding so the struct matches the device byte layout. Field order and sizes
    /// must not change, or marshalling will misread every later field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct RealTimeGpsData
    {
        /// <summary>
        /// Data valid value (S_UTIL_GPP_STATUS)
        /// </summary>
        public Byte FixValid;

        /// <summary>
        /// Utility error code (S_UTIL_GPP_E_??)
        /// </summary>
        public UInt16 UtilityErrorCode;

        /// <summary>
        /// Recorded UTC time (32 Bit value) which contains:
        ///    10 Bits of ms
        ///    6 Bits of sec
        ///    6 Bits of min
        ///    5 Bits of hour
        ///    5 Bits of day
        /// </summary>
        public UInt32 UtcTime;

        /// <summary>
        /// Lattitude (Decimal Degrees/100000)
        /// </summary>
        public Int32 DegLat;

        /// <summary>
        /// Longitude (Decimal Degress/100000)
        /// </summary>
        public Int32 DegLon;

        /// <summary>
        /// Number of satellites seen
        /// </summary>
        public Byte NumSats;

        /// <summary>
        /// Max 12 satellites
        /// Lower 5 bits = SateLite ID (1-32)
        /// Bit 7 = Position Used
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Byte[] ChSatID;

        /// <summary>
        /// Position Dilution of Precision
        /// Decimal/100
        /// </summary>
        public UInt16 PDOP;

        /// <summary>
        /// Horizontal Derived from PDOP
        /// </summary>
        public UInt16 HDOP;

        /// <summary>
        /// Vertical dilution of precision; presumably scaled like PDOP, Decimal/100.
        /// </summary>
        public UInt16 VDOP;
        
        /// <summary>
        /// Altitude(Meters)
        /// </summary>
        public Int16 AltInMeters;
    };
}
