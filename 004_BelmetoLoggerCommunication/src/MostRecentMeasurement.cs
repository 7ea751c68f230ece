namespace Belmeto.Logger.Communication
{
    /// <summary>
    /// The logger's latest measurement: supply and reference voltages and currents (scaled) and
    /// the latest sample of every analog, digital, serial and calculated channel.
    /// </summary>
    public class MostRecentMeasurement
    {
        public MostRecentMeasurement()
        {
            AnalogSamples = new ushort[14];
            DigitalSamples = new decimal[12];
            SerialSamples = new decimal[24];
            CalculatedSamples = new decimal[10];
        }

        public double Batt12V { get; set; }
        public double SensorCurr12V { get; set; }
        public double Batt2V { get; set; }
        public double SensorCurr5V { get; set; }
        public double Rail33V { get; set; }
        public double Rail52V { get; set; }
        public double Ref5V { get; set; }
        public double Ref25V { get; set; }
        public double Ref3V { get; set; }
        public ushort[] AnalogSamples { get; }
        public decimal[] DigitalSamples { get; }
        public decimal[] SerialSamples { get; }
        public decimal[] CalculatedSamples { get; }
    }
}
