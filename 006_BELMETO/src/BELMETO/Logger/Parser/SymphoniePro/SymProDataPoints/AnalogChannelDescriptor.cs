using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// Symphonie's Channel Status packet
    /// </summary>    
    [System.Serializable()]
    public class AnalogChannelDescriptor
    {
        /// <summary>
        /// Sensor is created here so it is never null on a new descriptor.
        /// </summary>
        public AnalogChannelDescriptor()
        {
            Sensor = new SensorDescriptor();
        }

        /// <summary>
        /// Describes the Sensor use on this channel
        /// </summary>
        public SensorDescriptor Sensor { get; set; }

        /// <summary>
        /// Defines if and what data conversion is need to normalize the data for use
        /// </summary>
        public SVSCMTYPE SCMType { get; set;  }

        /// <summary>
        /// Describes the measurment type employed on the physical channel. 
        /// abstract example: Volts-AC or Volts or Ohms or Resistance.
        /// use this string as part of the configuration for Server Import.
        /// </summary>
        public string Units { get; set; }

        /// <summary>
        /// The sensor 'no load' measurement, on the east side, use these two
        /// values establish the No Load area around zero. 
        /// also called the "wings"
        /// </summary>
        public double DeadBandEastSide { get; set; }

        /// <summary>
        /// The sensor 'no load' measurement, on the west side
        /// </summary>
        public double DeadBandWestSide { get; set; }
    }
}
