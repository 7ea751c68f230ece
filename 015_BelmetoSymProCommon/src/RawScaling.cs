using System;

namespace Belmeto.SymProCommon
{
    /// <summary>
    /// Steps that turn a stored analog reading into engineering units (007 data points, 002 and 020
    /// exports): ADC counts to volts, the P-SCM stage, then the sensor's scale factor and offset.
    /// </summary>
    public static class RawScaling
    {
        /// <summary>
        /// Linear sensor transfer function: value * scaleFactor + offset.
        /// </summary>
        public static double TransferFunction(double value, double scaleFactor, double offset)
        {
            return value * scaleFactor + offset;
        }

        /// <summary>
        /// ADC counts to volts: counts * reference voltage / full-scale count.
        /// </summary>
        public static double RawToVolts(double raw, double refVoltage, double maxValue)
        {
            if (maxValue == 0)
                return raw;
            return raw * refVoltage / maxValue;
        }

        /// <summary>
        /// The P-SCM stage. The module's own conversion table is not in the repository, so the
        /// signal passes through as measured for every SCM type.
        /// </summary>
        public static double SCMScale(double volts, byte? scmType, bool isStandardDeviation = false)
        {
            return volts;
        }

        /// <summary>
        /// A negative scale factor turns SD negative and swaps minimum and maximum; this puts them
        /// right again.
        /// </summary>
        public static void FixSdAndScaleNegativeError(ref double sd, ref double minimum, ref double maximum)
        {
            sd = Math.Abs(sd);
            if (minimum > maximum)
            {
                var swap = minimum;
                minimum = maximum;
                maximum = swap;
            }
        }
    }
}
