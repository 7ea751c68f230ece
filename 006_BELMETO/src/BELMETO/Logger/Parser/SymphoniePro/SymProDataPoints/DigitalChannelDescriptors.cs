/*
 * Holds the descriptor for a digital channel, creating an empty SensorDescriptor so that Sensor
 * starts non-null.
 */
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class DigitalChannelDescriptors
    {
        /// <summary>
        /// Create DigitalChannelDescriptors
        /// </summary>
        public DigitalChannelDescriptors()
        {
            Sensor = new SensorDescriptor();
        }

        public SensorDescriptor Sensor { get; set; }
    }
}
