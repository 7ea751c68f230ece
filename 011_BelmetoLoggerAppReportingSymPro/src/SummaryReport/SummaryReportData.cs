/*
 * Holds per-channel summary statistics, one ChannelSummary per channel, gathered in a
 * ChannelSummaries list. The statistics are averages, interval minimum and maximum with their
 * dates, deviation, turbulence, maximum sample, prevailing direction, a totalizer total and a
 * recovery rate. Each ChannelSummary only stores these values and computes none of them. Most
 * statistics are nullable, so one can stay unset rather than read as zero. The only behavior is
 * ordering by channel number, which lets the list be sorted with its parameterless Sort().
 */
using System;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.Reporting.SymPro.SummaryReport
{
    /// <summary>
    /// Adds no members of its own. Sort() with no comparer falls back to ChannelSummary.CompareTo.
    /// </summary>
    public class ChannelSummaries : List<ChannelSummary>
    {
        public ChannelSummaries()
        {
        }
    }

    public class ChannelSummary : IComparable<ChannelSummary>
    {
        /// <summary>
        /// Nullable so that an unset rate is told apart from 0.
        /// </summary>
        private double? recoveryPct;
        private string sensorType;
        private string channelString;
        private int channelNumber;
        private string height;
        private string units;
        private DateTime started;
        private double? averageWindSpeed;
        private double? minAvgWS;
        private DateTime? minAvgDate;
        private double? maxAvgWS;
        private DateTime? maxAvgDate;
        private double? avgSD;
        private double? maxSample;
        private DateTime? maxSampleDate;
        private double? avgTI;
        private string prevailingWindDirection;
        private double? totalizerTotal;

        public ChannelSummary()
        {
        }

        /// <summary>
        /// Exposes the field `recoveryPct`. The property name differs from the field name.
        /// </summary>
        public double? RecoveryRate
        {
            get => recoveryPct;
            set => recoveryPct = value;
        }

        public string SensorType
        {
            get => sensorType;
            set => sensorType = value;
        }

        public string ChannelString
        {
            get => channelString;
            set => channelString = value;
        }

        public int ChannelNumber
        {
            get => channelNumber;
            set => channelNumber = value;
        }

        public string Height
        {
            get => height;
            set => height = value;
        }

        public string Units
        {
            get => units;
            set => units = value;
        }

        /// <summary>
        /// Not nullable, so an unset start reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime SensorHistoryStart
        {
            get => started;
            set => started = value;
        }

        public double? Average
        {
            get => averageWindSpeed;
            set => averageWindSpeed = value;
        }

        public double? MinIntervalAverage
        {
            get => minAvgWS;
            set => minAvgWS = value;
        }

        public DateTime? MinIntervalDate
        {
            get => minAvgDate;
            set => minAvgDate = value;
        }

        public double? MaxIntervalAverage
        {
            get => maxAvgWS;
            set => maxAvgWS = value;
        }

        public DateTime? MaxIntervalDate
        {
            get => maxAvgDate;
            set => maxAvgDate = value;
        }

        public double? AverageIntervalSD
        {
            get => avgSD;
            set => avgSD = value;
        }

        public double? MaxSample
        {
            get => maxSample;
            set => maxSample = value;
        }

        public DateTime? MaxSampleDate
        {
            get => maxSampleDate;
            set => maxSampleDate = value;
        }

        public double? AverageIntervalTI
        {
            get => avgTI;
            set => avgTI = value;
        }

        public string PrevailingWindDirection
        {
            get => prevailingWindDirection;
            set => prevailingWindDirection = value;
        }

        public double? TotalizerTotal
        {
            get => totalizerTotal;
            set => totalizerTotal = value;
        }

        /// <summary>
        /// Orders only by ChannelNumber. For channels 3 and 12 it returns a negative value, so 3
        /// sorts first. Two summaries with the same number compare as 0 whatever their other fields
        /// hold. `b` must not be null, since its ChannelNumber is read directly.
        /// </summary>
        public int CompareTo(ChannelSummary b)
        {
            return this.ChannelNumber.CompareTo(b.ChannelNumber);
        }
    }
}
