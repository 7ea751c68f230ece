namespace Belmeto.Common.Fusion.RwdData
{
    /// <summary>
    /// This is a shallow copy of the same enum in belmeto.proto.
    /// </summary>
    public enum SensorType
    {
        NoSensor = 0,
        FrequencySpeed = 1,
        AccumulatorTotalizer = 2,
        AnalogVane = 3,
        AnalogLinear = 4
    }
}
