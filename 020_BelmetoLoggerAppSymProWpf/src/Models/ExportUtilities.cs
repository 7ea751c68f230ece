/*
 * Builds the text pieces of a logger data export: the output file name, a logger and iPack history
 * section, a sensor history section written straight to a TextWriter, and tab-separated rows for
 * events, notes and package metadata. Both history sections produce output only when the export
 * header formatter is set to Single_Header, so callers can invoke them without checking the
 * setting themselves. Timestamps are shifted by timeZone hours before formatting, except where the
 * commission date stands in for an earlier entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.MeasurementData;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    using Package = Belmeto.Logger.Repository.SymphoniePro.Types.Package;
    internal static class ExportUtilities
    {
        /// <summary>
        /// Create a filename with the correct format. SiteNumber_SiteName_ExportType_StartDate-StopDate.ext
        /// </summary>
        internal static string CreateExportFileName(CommonDescriptor descriptor, DataExportClass dataExportClass, DateTime startDate, DateTime stopDate, bool applyFilters)
        {
            SiteIdentification id = descriptor.Identification;
            // Dots separate the date parts so the start and stop dates can be joined with a hyphen
            // in the file name without ambiguity.
            string start = startDate.ToString("yyyy.MM.dd");
            string end = stopDate.ToString("yyyy.MM.dd");
            string file = UserSettings.ExportFilePath.Value;

            // The site number is zero-padded to six digits, so 42 becomes "000042". When filters
            // are off, "Not Filtered_" is inserted just before the start date. The folder and name
            // are joined with a literal backslash, and the extension is always .txt.
            return String.Format("{0}\\{1}_{2}_{3}_{4}{5}-{6}.txt", file, id.SiteNumber.ToString("000000"), Utilities.MakePathSafe(id.SiteDescription), dataExportClass.Description(), applyFilters ? String.Empty : "Not Filtered_", start, end);
        }

        private static readonly StringsManager PortalStrings = StringsManager.GetInstance();

        internal static string GetDeviceHistorySection(double timeZone, IEnumerable<Package> loggerSerialPackages, IEnumerable<DailySVLogger> ipackSerialDailies, DateTime? commissionDate, ExportConfiguration exportConfiguration)
        {
            // Any header setting other than Single_Header yields an empty string, which drops the
            // whole device history block from the export.
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.Single_Header)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Logger History");

            // The sequence is materialised once because it is enumerated by the loop and again by
            // Any below; a deferred query would otherwise run twice.
            IList<Package> lspList = loggerSerialPackages as IList<Package> ?? loggerSerialPackages.ToList();
            foreach (Package logger in lspList)
            {
                // The commission date is local time, so subtracting timeZone hours converts it to
                // UTC for comparison with the stored timestamp. For example, with timeZone 2 and a
                // commission time of 10:00, the UTC cutoff is 08:00. A package stamped 07:00 UTC
                // is then reported at the commission time of 10:00, which is printed unshifted
                // because it is already local.
                if (commissionDate.HasValue && logger.TimeStamp < commissionDate.Value.AddHours((timeZone * -1)))
                {
                    sb.AppendLine("Date:\t" + commissionDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    sb.AppendLine("Date:\t" + logger.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                }
                sb.AppendLine(String.Format("Model:\t{0} ({1})", PortalStrings.CID("ComponentTypeT", (int)logger.ComponentType).Printable, Utilities.LoggerModelPrefix(logger.ComponentType)));
                // The serial number is padded to five digits after the model prefix, so 123 is
                // printed as the prefix followed by "00123".
                sb.AppendLine("Serial Number:\t" + Utilities.LoggerModelPrefix(logger.ComponentType) + logger.SerialNumber.ToString("00000"));
                sb.AppendLine("Firmware:\t" + Belmeto.PortalStrings.StringsManager.GetFirmwareName((uint)logger.Revision));
                sb.AppendLine();
            }

            // Each entry ends with a blank line. With no entries, this one blank line keeps the
            // gap before the next heading.
            if (!lspList.Any())
            {
                sb.AppendLine();
            }

            sb.AppendLine("iPack History");

            IList<DailySVLogger> ispList = ipackSerialDailies as IList<DailySVLogger> ?? ipackSerialDailies.ToList();
            foreach (DailySVLogger iPack in ispList)
            {
                if (commissionDate.HasValue && iPack.TimeStamp < commissionDate.Value.AddHours((timeZone * -1)))
                {
                    sb.AppendLine("Date:\t" + commissionDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    sb.AppendLine("Date:\t" + iPack.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                }

                // A serial of zero is treated as no iPack, and placeholder values are printed
                // instead of looking up the type and firmware.
                if (iPack.IPackSerial != 0)
                {
                    sb.AppendLine(String.Format("Model:\t{0} ({1})", PortalStrings.CID("iPackTypeT", iPack.IPackType).Printable, Utilities.IPackModelPrefix(iPack.IPackType)));
                    sb.AppendLine("Serial Number:\t" + iPack.IPackSerial.ToString("00000"));
                    sb.AppendLine("Firmware:\t" + Belmeto.PortalStrings.StringsManager.GetFirmwareName((uint)iPack.IPackFW));
                }
                else
                {
                    sb.AppendLine("Model:\tNone");
                    sb.AppendLine("Serial Number:\t0");
                    sb.AppendLine("Firmware:\t0");
                }
                sb.AppendLine();
            }

            if (!ispList.Any())
            {
                sb.AppendLine();
            }

            return sb.ToString();
        }

        internal static void WriteSensorHistorySection(System.IO.TextWriter stream, ISymPROSite site, DateTime? startUtc, DateTime? stopUtc, double timeZone, ExportConfiguration exportConfiguration)
        {
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.Single_Header)
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Sensor History");

            // Histories are grouped by channel, and each group is ordered by timestamp.
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedDictionary = SensorHistoryUtilities.GetSortedHistories(site, false);

            // Channels are walked in the order set by the channel order formatter, so the section
            // matches the column order of the export.
            foreach (int channel in exportConfiguration.Formatters.ChannelOrderFormatter.Channels)
            {
                // The history chosen for the start time is written first, so each channel opens
                // with the configuration in effect when the exported range begins.
                SensorHistory pivotSensorHistory = ExportSensorHistoryUtilities.SelectCorrectSensorHistory(channel, startUtc, sortedDictionary);

                if (pivotSensorHistory == null)
                {
                    // A channel with no suitable history is left out of the section entirely.
                    continue;
                }

                sb.Append(ExportSensorHistoryUtilities.GetSensorHistoryBlock(pivotSensorHistory, timeZone, exportConfiguration, UserSettings.SensorConfigurationsPath.Value));

                // Both bounds are exclusive. A null start or stop falls back to the minimum or
                // maximum date, which leaves that side of the range open.
                foreach (SensorHistory sensorHistory in sortedDictionary[channel].Where(kvp => kvp.Key > (startUtc ?? SVConstants.MIN_DATE) && kvp.Key < (stopUtc ?? SVConstants.MAX_DATE)).Select(kvp => kvp.Value))
                {
                    // The pivot is skipped here because it was already written above and may also
                    // fall inside the range.
                    if (!sensorHistory.Equals(pivotSensorHistory))
                    {
                        sb.Append(ExportSensorHistoryUtilities.GetSensorHistoryBlock(sensorHistory, timeZone, exportConfiguration, UserSettings.SensorConfigurationsPath.Value));
                    }
                }
            }
            // The section is built in memory and written to the stream in a single call.
            stream.Write(sb.ToString());
        }

        internal static string GetEventRow(EventItem eventToExport, double timeZone, ExportMode scaleMode)
        {
            StringBuilder sb = new StringBuilder();
            // The detail object is built with a zero second argument. The timeZone shift is
            // applied explicitly on the next line.
            EventItemDetail eventItemDetail = new EventItemDetail(eventToExport, 0d);
            sb.Append(eventItemDetail.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append("\t");
            sb.Append(EventParser.GetClassText(eventItemDetail.Class));
            sb.Append("\t");
            sb.Append(eventItemDetail.Code);
            sb.Append("\t");
            sb.Append(eventItemDetail.EventName);
            sb.Append("\t");
            sb.Append(eventItemDetail.Error);
            sb.Append("\t");
            sb.Append(eventItemDetail.HelpText);
            sb.AppendLine();
            return sb.ToString();
        }

        internal static string GetNoteRow(Note n, double timeZone)
        {
            StringBuilder sb = new StringBuilder();
            // The row holds the local time, note ID, user name and note text, and it ends with a
            // line break.
            sb.Append(n.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
            sb.Append("\t");
            sb.Append(n.NoteID);
            sb.Append("\t");
            sb.Append(n.Username);
            sb.Append("\t");
            sb.Append(n.Note1);
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// When header is true, the package is never read, so the column titles can be produced on
        /// their own. Data rows use the default timestamp format and, unlike the event and note
        /// rows, end without a line break.
        /// </summary>
        internal static string GetPackageMetaDataRow(Package p, double timeZone, bool header)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(header ? "TimeStamp" : p.TimeStamp.ToString());
            sb.Append("\t");
            sb.Append(header ? "File Number" : p.Number.ToString());
            sb.Append("\t");
            sb.Append(header ? "Events" : p.EventItems.Count.ToString());
            sb.Append("\t");
            sb.Append(header ? "Communications Logs" : p.DataPointsSVRemoteComms.Count.ToString());
            sb.Append("\t");
            sb.Append(header ? "Anemometer Data Points" : p.DataPointsSVAnemometers.Count.ToString());
            sb.Append("\t");
            sb.Append(header ? "Vane Data Points" : p.DataPointsSVVanes.Count.ToString());
            sb.Append("\t");
            sb.Append(header ? "Totalizer Data Points" : p.DataPointsSVTotalizers.Count.ToString());
            return sb.ToString();
        }
    }
}
