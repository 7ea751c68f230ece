/*
 * Holds a channel's period, sample rate, output flags and data type as plain properties, with no
 * conversion or checks.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable()]
    public class ChannelRates
    {
        public ChannelRates()
        {
        }

        public UInt16 DataPointPeriodSec { get; set;  }

        public UInt16 SampleRateMs { get; set; }

        public bool StatisticalDataEnabled { get; set; }

        public bool RawSamplesEnabled { get; set; }

        public SVDataType DataType { get; set; }
    }


}
