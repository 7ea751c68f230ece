/*
 * Builds the localized option lists that channel and logger settings screens bind to, one list per
 * enum-backed setting. The constructor fills every list at once: each source enum is read through
 * EnumDataSource, narrowed by filters that keep or drop members, sometimes sorted, and passed
 * through Utilities.Generate. Most filters compare an entry's DisplayName with the enum member's
 * ToString text, so a member is dropped or kept only while its display name equals its member
 * name. Report types are the one list built in a fixed hand-picked order rather than by filtering.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Telerik.Windows.Data;
using Languages = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Languages;
using UserSettings = Belmeto.LoggerApp.SymPro.UserSettings;
using Utilities = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Utilities;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class ChannelEnums
    {
        public List<EnumMemberCultureViewModel> VaneExcitations { get; set; }
        
        public List<EnumMemberCultureViewModel> NonVaneExcitations { get; set; }

        public List<EnumMemberCultureViewModel> ExciteModes { get; set; }

        public List<EnumMemberCultureViewModel> DataModes { get; set; }

        public List<EnumMemberCultureViewModel> Units { get; set; }

        public List<EnumMemberCultureViewModel> ConnectionTypes { get; set; }

        public List<EnumMemberCultureViewModel> ReportingPeriods { get; set; }

        public List<EnumMemberCultureViewModel> WiringPanelTypes { get; set; }

        public List<EnumMemberCultureViewModel> SCMTypes { get; set; }

        public List<EnumMemberCultureViewModel> MathTypes { get; set; }

        public List<EnumMemberCultureViewModel> AnlogModes { get; set; }

        public List<EnumMemberCultureViewModel> ReferenceVoltages { get; set; }

        public List<EnumMemberCultureViewModel> Languages { get; set; }

        public List<EnumMemberCultureViewModel> ReportTypes { get; set; }

        public List<EnumMemberCultureViewModel> ReportExportPeriod { get; set; }

        public List<EnumMemberCultureViewModel> SerialPorts { get; set; }

        public List<EnumMemberCultureViewModel> ModbusDataTypes { get; set; }

        public List<EnumMemberCultureViewModel> CalculatedDataTypes { get; set; }

        public ChannelEnums()
        {
            // Excitation modes are taken unfiltered, in the enum's own order.
            ExciteModes = Utilities.Generate(EnumDataSource.FromType(typeof(SVChannelExcitationMode)));

            var excitationValues = EnumDataSource.FromType(typeof(SVChannelExcitation)).ToList();

            // Vane channels offer every excitation except VrefAndRs485 and Vref; non-vane channels
            // below offer every excitation except Rs485 and Vref, so plain Vref appears in neither
            // list.
            var vanesValues = excitationValues.Where(x => !string.Equals(x.DisplayName, SVChannelExcitation.VrefAndRs485.ToString()) && !string.Equals(x.DisplayName, SVChannelExcitation.Vref.ToString()));
            var nonVanesvalues = excitationValues.Where(x => !string.Equals(x.DisplayName, SVChannelExcitation.Rs485.ToString()) && !string.Equals(x.DisplayName, SVChannelExcitation.Vref.ToString()));

            VaneExcitations = Utilities.Generate(vanesValues);
            NonVaneExcitations = Utilities.Generate(nonVanesvalues);

            var dataModes = EnumDataSource.FromType(typeof(SVDataMode));
            // SDI12 is the one data mode left out of the list.
            DataModes = Utilities.Generate(dataModes.Where(x => !string.Equals(x.DisplayName, SVDataMode.SDI12.ToString())));

            Units = Utilities.Generate(EnumDataSource.FromType(typeof(SvUnits)));

            var connectionSource = EnumDataSource.FromType(typeof(ConnectionProtocol));
            // Only the TcpIp and UdpIp protocols are offered; every other connection protocol is
            // filtered out.
            var connectionValues = connectionSource.Where(x => Equals(x.DisplayName, ConnectionProtocol.TcpIp.ToString()) || Equals(x.DisplayName, ConnectionProtocol.UdpIp.ToString()));
            ConnectionTypes = Utilities.Generate(connectionValues);

            var reportingSource = EnumDataSource.FromType(typeof(SVReportingPeriod));
            // The None reporting period is excluded so a real period must be chosen.
            ReportingPeriods = Utilities.Generate(reportingSource.Where(x => !string.Equals(x.DisplayName, SVReportingPeriod.None.ToString())));

            // Sorting by display name happens before the filter, so the two kept panel types (Diff
            // and SingleEnded) appear in alphabetical display order, and the filter compares enum
            // values instead of names.
            var wiringValues = EnumDataSource.FromType(typeof(WiringPanelTypeExtended)).OrderBy(x => x.DisplayName);
            var wiringSources = wiringValues.Where(w => (WiringPanelTypeExtended)w.Value == WiringPanelTypeExtended.Diff
                    || (WiringPanelTypeExtended)w.Value == WiringPanelTypeExtended.SingleEnded);
            WiringPanelTypes = Utilities.Generate(wiringSources);

            var scmSource = EnumDataSource.FromType(typeof(SVSCMTYPE));
            SCMTypes = Utilities.Generate(scmSource.OrderBy(x => x.DisplayName));

            var mathValues = EnumDataSource.FromType(typeof(ChannelMathType)).OrderBy(x => x.DisplayName);
            // Wind is the only math type offered; the sort has no visible effect on a single
            // entry.
            MathTypes = Utilities.Generate(mathValues.Where(m => (ChannelMathType)m.Value == ChannelMathType.Wind));

            AnlogModes = Utilities.Generate(EnumDataSource.FromType(typeof(SVAnalogMode)));

            var referenceVoltages = EnumDataSource.FromType(typeof(ChannelReferenceVoltage));
            // VoltageValueUnknown is excluded, leaving only known reference voltages.
            ReferenceVoltages = Utilities.Generate(referenceVoltages.Where(x => !string.Equals(x.DisplayName, ChannelReferenceVoltage.VoltageValueUnknown.ToString())));

            Languages = Utilities.Generate(Telerik.Windows.Data.EnumDataSource.FromType(typeof(Languages)));

            // The Other period is removed from the export period choices.
            ReportExportPeriod = Utilities.Generate(EnumDataSource.FromType<ReportPeriod>().Where(x=> x.DisplayName!= ReportPeriod.Other.ToString()).ToList());

            GenerateReportTypes();

            SerialPorts = Utilities.Generate(EnumDataSource.FromType(typeof(Rs485SerialPort)));

            // Both data-type lists read the same enum: the Modbus list holds only ModbusRTU and
            // the calculated list only Tls.
            ModbusDataTypes = Utilities.Generate(EnumDataSource.FromType(typeof(SVDataType)).Where(x => string.Equals(x.DisplayName, SVDataType.ModbusRTU.ToString())));

            CalculatedDataTypes = Utilities.Generate(EnumDataSource.FromType(typeof(SVDataType)).Where(x => string.Equals(x.DisplayName, SVDataType.Tls.ToString())));
        }

        /// <summary>
        /// Picks entries by position from the generated ReportType list and adds them in the order
        /// 1, 3, 2, 0. At least four generated entries are needed or the indexer throws, and
        /// entries past index 3 are never offered.
        /// </summary>
        private void GenerateReportTypes()
        {
            ReportTypes = new List<EnumMemberCultureViewModel>();
            var generated = Utilities.Generate(EnumDataSource.FromType<ReportType>());
            ReportTypes.Add(generated[1]);
            ReportTypes.Add(generated[3]);
            ReportTypes.Add(generated[2]);
            ReportTypes.Add(generated[0]);
        }
    }
}
