namespace Belmeto.Logger.Communication
{
    using System;
    using Belmeto.Logger.Communication;
    using static Belmeto.SymProCommon.Enums;

    /// <summary>
    /// Represents the channel descriptor of an analog
    /// data stream from a sensor.
    /// </summary>
    [Serializable]
    public class AnalogChannelDescriptor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public AnalogChannelDescriptor()
        {
            // Sensor and VaneDeadBand start as fresh instances so callers can set their members
            // without a null check; Units is left null.
            this.Sensor = new SensorDescriptor();
            this.VaneDeadBand = new VaneDeadBand();
            // Each enum starts at its zero value, whether or not that value is a named member.
            this.ScmType = default(SVSCMTYPE);
            this.ReferenceVoltage = default(ChannelReferenceVoltage);
            this.MathType = default(ChannelMathType);
        }

        /// <summary>
        /// Gets or sets sensor.
        /// </summary>
        public SensorDescriptor Sensor { get; set; }

        /// <summary>
        /// Gets or sets scm type.
        /// </summary>
        public SVSCMTYPE ScmType { get; set; }

        /// <summary>
        /// Gets or sets units.
        /// </summary>
        public string Units { get; set; }

        public VaneDeadBand VaneDeadBand { get; set; }

        /// <summary>
        /// The Modbus settings are bytes, so each one ranges from 0 to 255; larger values cannot be
        /// stored.
        /// </summary>
        public byte ModbusRs485Port;

        public byte ModbusSlaveAddress;

        public byte ModbusRegister;

        public byte ModbusNumberOfRegisterBytesToRead;

        /// <summary>
        /// Plain public fields, not properties; binary serialization still includes them, but
        /// property-based binding does not see them.
        /// </summary>
        public float ThermistorA;

        public float ThermistorB;

        public float ThermistorC;

        public ChannelReferenceVoltage ReferenceVoltage { get; set; }

        public ChannelMathType MathType { get; set; }

        public double VaneMountingAngle { get; set; }
    }
}
