using System;

namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// Mounting and scaling of the sensor behind one channel; height and bearing are null when the
    /// logger holds "not set" for them.
    /// </summary>
    [Serializable]
    public class SensorDescriptor
    {
        public double? Height { get; set; }
        public double? Bearing { get; set; }
        public double Slope { get; set; }
        public double Offset { get; set; }
        public string Description { get; set; }
        public string SerialNum { get; set; }
    }
}
