/*
 * Serializable holder for a sensor setup: channel rates, reporting period and its setting, wiring
 * panel type, change flags and pulse duration.
 */
using System;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Models
{
    [Serializable]
    public class SensorConfigurationDTO
    {
        /// <summary>
        /// Starts as a new InstrumentSetting, so the property is not null until a caller assigns
        /// null.
        /// </summary>
        private InstrumentSetting _ReportingPeriodSetting = new InstrumentSetting();

        public ChannelRatesCollection ChannelRates { get; set; }

        public bool ChannelsChanged { get; set; }

        public SVReportingPeriod ReportingPeriod { get; set; }
        public WiringPanelTypeExtended WiringPanelType { get; set; }

        public bool WiringPanelTypeIsDirty { get; set; }

        public InstrumentSetting ReportingPeriodSetting
        {
            get => _ReportingPeriodSetting;
            set => _ReportingPeriodSetting = value;
        }

        public uint ExcPulseDurationMs { get; set; }
    }
}
