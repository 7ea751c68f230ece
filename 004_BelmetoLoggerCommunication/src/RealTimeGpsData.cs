namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// A GPS reading of the iPack: fix, utility error, position in 1e-7 degrees, satellites and
    /// altitude.
    /// </summary>
    public class RealTimeGpsData
    {
        public bool IsFixValid { get; set; }
        public ushort UtilityErrorCode { get; set; }
        public int DegreesLatitude { get; set; }
        public int DegreesLongitude { get; set; }
        public byte NumberOfSatellites { get; set; }
        public short AltitudeInMeters { get; set; }
    }
}
