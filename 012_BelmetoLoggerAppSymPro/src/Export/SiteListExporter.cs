/*
 * Writes a tab-separated table of sites: one header line, then one line per site. Export checks
 * the path and overwrites the file with the header through the injected IFileProxy. It turns an
 * IOException whose message says the file is in use into ExportFileInaccessibleException, then
 * appends the site lines. ExportHeader and ExportSite both walk SiteListExportColumns in the order
 * Enum.GetValues returns, which keeps each row's fields under the matching header. ExportSite
 * fills each column from the site's descriptors, its data store and helpers: the two
 * ConvertDurationString overloads, GetLastConnectionBatteryVoltage and GetEnumDescription, which
 * supplies header text.
 */
namespace Belmeto.LoggerApp.SymPro.Export
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using Belmeto.Common.IO;
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Models;
    using Belmeto.SymProCommon;
    using Belmeto.PortalStrings;

    /// <summary>
    /// Exports site descriptor data to tab deliminited file.
    /// </summary>
    public class SiteListExporter : ISiteListExporter
    {
        /// <summary>
        /// The file wrapper
        /// </summary>
        private readonly IFileProxy fileWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteListExporter"/> class.
        /// </summary>
        public SiteListExporter()
            : this(new FileProxy())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SiteListExporter"/> class.
        /// </summary>
        /// <param name="fileWrapper">The file wrapper.</param>
        internal SiteListExporter(IFileProxy fileWrapper)
        {
            // The proxy is stored without a null check; the public constructor passes a real
            // FileProxy, and the internal one lets tests supply a substitute.
            this.fileWrapper = fileWrapper;
        }

        /// <summary>
        /// Helper method to convert durations in minutes to a displayable string
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns>The converted string.</returns>
        internal string ConvertDurationString(uint? timeout)
        {
            var result = string.Empty;

            // A null timeout gives an empty column rather than a default duration.
            if (timeout.HasValue)
            {
                // The uint is cast to int before conversion; the resulting Duration member's name
                // is then used for the reflection lookup.
                var duration = Belmeto.SymProCommon.Utilities.ConvertIntToDuration((int)timeout.Value);
                // Reads the DescriptionAttribute of the Duration member whose name equals the
                // value's ToString(). A value with no named member, or a member without the
                // attribute, leaves an empty array, and the [0] index throws
                // IndexOutOfRangeException.
                result = ((DescriptionAttribute[])typeof(Duration).GetMember(duration.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false))[0].Description;
            }

            return result;
        }

        /// <summary>
        /// Helper method to convert durations in minutes to a displayable string
        /// </summary>
        /// <param name="interval">Number of minutes to convert</param>
        /// <returns>The converted string.</returns>
        internal string ConvertDurationString(int? interval)
        {
            var result = string.Empty;

            // The overload is chosen by the argument's static type: int? values go through
            // FrequencyInterval here, while uint? values use the Duration overload above. A null
            // value gives an empty string.
            if (interval.HasValue)
            {
                var intervalValue = interval.Value.ConvertIntToFrequencyInterval();
                // Same attribute lookup as the uint? overload, but against FrequencyInterval; it
                // throws in the same way if the member or its DescriptionAttribute is missing.
                result = ((DescriptionAttribute[])typeof(FrequencyInterval).GetMember(intervalValue.ToString())[0].GetCustomAttributes(typeof(DescriptionAttribute), false))[0].Description;
            }

            return result;
        }

        /// <summary>
        /// Exports the specified file name.
        /// </summary>
        /// <param name="filePath">File name.</param>
        /// <param name="sites">The sites.</param>
        /// <exception cref="ArgumentException">The <paramref name="filePath"/> must not be null or empty.</exception>
        /// <exception cref="ExportFileInaccessibleException">Raised when the file is inaccessible for some reason (i.e. file is open in another program)</exception>
        /// <exception cref="IOException">Raised when an unknown error occurs while writing to the file.</exception>
        public void Export(string filePath, IEnumerable<ISymPROSite> sites)
        {
            // Whitespace-only paths are rejected along with null and empty ones, before any file
            // is touched.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentException(Localization.ExceptionLiteral_FilePath_MustNotBeNullOrEmpty, "filePath");
            }

            try
            {
                // WriteAllText creates or truncates the file, so earlier contents are lost. Only
                // this first write is wrapped, so file-in-use mapping applies to the header write
                // alone.
                this.fileWrapper.WriteAllText(filePath, this.ExportHeader());
            }
            catch (IOException ioe)
            {
                // The in-use case is recognized only by the lower-cased message text; any other
                // IOException is rethrown with `throw;`, which keeps its original stack trace.
                if (ioe.Message.ToLower().Contains("used by another process"))
                {
                    throw new ExportFileInaccessibleException();
                }

                throw;
            }

            // All site lines are built in memory first, then appended. AppendAllLines adds a line
            // break after each line, and an exception from this call is not mapped.
            this.fileWrapper.AppendAllLines(filePath, this.ExportSites(sites));
        }

        /// <summary>
        /// Helper method to process sites into lines of tab deliminated files
        /// </summary>
        /// <param name="sites">The sites.</param>
        /// <returns>Enumerable of Ssv strings</returns>
        internal IEnumerable<string> ExportSites(IEnumerable<ISymPROSite> sites)
        {
            var results = new List<string>();

            // A null sites argument gives an empty list, so the exported file then holds only the
            // header line.
            if (sites != null)
            {
                foreach (var site in sites)
                {
                    results.Add(this.ExportSite(site));
                }
            }

            return results;
        }

        /// <summary>
        /// Helper method to generate header line
        /// </summary>
        /// <returns>Header string.</returns>
        internal string ExportHeader()
        {
            // Iterate list to get description and Examine Type of enumeration entries.
            var result = new List<string>();
            // Enum.GetValues returns members sorted by underlying value; ExportSite uses the same
            // call, so header and data columns stay aligned.
            foreach (var column in Enum.GetValues(typeof(SiteListExportColumns)).Cast<SiteListExportColumns>())
            {
                var headerString = this.GetEnumDescription(column);

                switch (column)
                {
                    // These six date and time columns get the " (Local)" suffix; the rest keep the
                    // plain resource text.
                    case SiteListExportColumns.StartDate:
                    case SiteListExportColumns.EndDate:
                    case SiteListExportColumns.LastConnectedDate:
                    case SiteListExportColumns.NextConnectionDate:
                    case SiteListExportColumns.LoggerListenTime:
                    case SiteListExportColumns.LoggerInitiatedTime:
                        headerString += " (Local)";
                        break;
                }

                result.Add(headerString);
            }

            // The header ends with Environment.NewLine because WriteAllText adds none, so the
            // first appended site line starts on a new line.
            return string.Join("\t", result.ToArray()) + Environment.NewLine;
        }

        /// <summary>
        /// Helper to extract data out of a site into a Ssv string
        /// </summary>
        /// <param name="site">The site to extract data from.</param>
        /// <returns>The ssv string</returns>
        internal string ExportSite(ISymPROSite site)
        {
            var results = new List<string>();
            foreach (var column in Enum.GetValues(typeof(SiteListExportColumns)).Cast<SiteListExportColumns>())
            {
                var result = string.Empty;
                // These three descriptors are read on every column pass before the switch, so a
                // null CommonDescriptor throws even for columns that do not use them.
                var initiatedDescriptor = site.CommonDescriptor.LoggerInitiatedDescriptor;
                var listeningDescriptor = site.CommonDescriptor.LoggerListeningDescriptor;
                var equipDescriptor = site.CommonDescriptor.LastKnownEquipment;
                switch (column)
                {
                    case SiteListExportColumns.ProjectName:
                        result = site.CommonDescriptor.Identification.ProjectDescription ?? string.Empty;
                        break;
                    case SiteListExportColumns.SiteNumber:
                        result = site.CommonDescriptor.Identification.SiteNumber.ToString();
                        break;
                    case SiteListExportColumns.SiteDescription:
                        result = site.CommonDescriptor.Identification.SiteDescription ?? string.Empty;
                        break;
                    case SiteListExportColumns.TowerName:
                        result = site.CommonDescriptor.TowerType ?? string.Empty;
                        break;
                    case SiteListExportColumns.LocationDescription:
                        result = site.CommonDescriptor.Location.Description ?? string.Empty;
                        break;
                    case SiteListExportColumns.Latitude:
                        result = site.CommonDescriptor.Location.Latitude.ToString();
                        break;
                    case SiteListExportColumns.Longitude:
                        result = site.CommonDescriptor.Location.Longitude.ToString();
                        break;
                    case SiteListExportColumns.Elevation:
                        result = site.CommonDescriptor.Location.Elevation.ToString();
                        break;
                    case SiteListExportColumns.TimeZoneOffset:
                        // "f1" always shows one decimal place, e.g. 5.75 becomes "5.8" and -5
                        // becomes "-5.0", with the separator taken from the current culture.
                        result = string.Format("{0:f1}", site.CommonDescriptor.Location.TimeZoneOffset);
                        break;
                    case SiteListExportColumns.LoggerSerialNumber:
                        result = equipDescriptor.LoggerSerialWithModel;
                        break;
                    case SiteListExportColumns.LoggerFirmware:
                        // Firmware columns stay empty when no version is recorded; otherwise the
                        // number is passed to StringsManager for a display name.
                        if (equipDescriptor.LoggerFW.HasValue)
                        {
                            result = StringsManager.GetFirmwareName((uint)equipDescriptor.LoggerFW.Value);
                        }

                        break;
                    case SiteListExportColumns.iPackSerialNumber:
                        result = equipDescriptor.iPackSerialWithModel;
                        break;
                    case SiteListExportColumns.iPackFirmware:
                        if (equipDescriptor.iPackFW.HasValue)
                        {
                            result = StringsManager.GetFirmwareName((uint)equipDescriptor.iPackFW.Value);
                        }

                        break;
                    case SiteListExportColumns.StartDate:
                        // Start and end dates need a data store; sites without one get empty
                        // fields.
                        if (site.HasDataStore())
                        {
                            result = site.DataStore.GetFirstPackageDateStringInLocalTime("yyyy-MM-dd HH:mm:ss.fff");
                        }

                        break;
                    case SiteListExportColumns.EndDate:
                        if (site.HasDataStore())
                        {
                            result = site.DataStore.GetLastPackageDateStringInLocalTime("yyyy-MM-dd HH:mm:ss.fff");
                        }

                        break;
                    case SiteListExportColumns.LastConnectedDate:
                        // The null-conditional operator leaves the field empty when there is no
                        // last-connection start time; milliseconds are included in the format.
                        result = site.CommonDescriptor.LastConnection.Start?.ToString("yyyy-MM-dd HH:mm:ss.fff") ?? string.Empty;
                        break;
                    case SiteListExportColumns.LastConnectedBatteryVoltage:
                        result = this.GetLastConnectionBatteryVoltage(site);
                        break;
                    case SiteListExportColumns.NextConnectionDate:
                        // Empty when either the expected connection or its Start is null.
                        result = site.NextExpectedConnection?.Start?.ToString("yyyy-MM-dd HH:mm:ss.fff") ?? string.Empty;
                        break;
                    case SiteListExportColumns.LoggerListenEnabled:
                        result = listeningDescriptor.Enabled ? App.GetUIString("RADIO_ENABLED", false) : App.GetUIString("RADIO_DISABLED", false);
                        break;
                    case SiteListExportColumns.LoggerListenDuration:
                        result = this.ConvertDurationString(listeningDescriptor.Timeout);
                        break;
                    case SiteListExportColumns.LoggerListenFrequency:
                        result = this.ConvertDurationString(listeningDescriptor.Interval);
                        break;
                    case SiteListExportColumns.LoggerListenTime:
                        // Worked example: a TimeOfDay of 605 gives 605 / 60 = 10 and 605 % 60 = 5,
                        // written as "10:05" followed by the label. This column is a 24-hour style
                        // value.
                        if (listeningDescriptor.TimeOfDay.HasValue)
                        {
                            // TimeOfDay is minutes after midnight, written as hours and minutes
                            // followed by the label.
                            result = string.Format("{0:00}:{1:00} {2}", listeningDescriptor.TimeOfDay.Value / 60, listeningDescriptor.TimeOfDay.Value % 60, App.GetUIString("ID_Minutes", false));
                        }

                        break;
                    case SiteListExportColumns.LoggerInitiatedEnabled:
                        result = initiatedDescriptor.Enabled ? App.GetUIString("RADIO_ENABLED", false) : App.GetUIString("RADIO_DISABLED", false);
                        break;
                    case SiteListExportColumns.LoggerInitiatedFrequency:
                        result = this.ConvertDurationString(initiatedDescriptor.Interval);
                        break;
                    case SiteListExportColumns.LoggerInitiatedTime:
                        if (initiatedDescriptor.TimeOfDay.HasValue)
                        {
                            // A default DateTime is midnight of its first day, so adding TimeOfDay
                            // minutes yields a time of day. For example, 870 minutes becomes
                            // "02:30 PM" in the 12-hour "hh:mm tt" format, unlike the listen time
                            // above; the AM/PM text follows the current culture.
                            var date = new DateTime();
                            result = date.AddMinutes((int)initiatedDescriptor.TimeOfDay).ToString("hh:mm tt");
                        }

                        break;
                    case SiteListExportColumns.LoggerAccessPinEnabled:
                        if (site.HasDataStore())
                        {
                            // PIN protection counts as enabled whenever the Pin's string form is
                            // not empty.
                            var pin = site.DataStore.GetSiteProperty().Pin;
                            result = (pin.ToString() != string.Empty) ? App.GetUIString("RADIO_ENABLED", false) : App.GetUIString("RADIO_DISABLED", false);
                        }

                        break;
                    case SiteListExportColumns.AutomatedActionsEnabled:
                        if (site.HasDataStore())
                        {
                            // Each nullable flag counts as false when null, so the column reads
                            // disabled unless at least one of the three flags is explicitly true.
                            var setting = site.DataStore.GetAutoActionSetting();

                            // Check if we have at least one of the following actions enabled
                            var automatedActionEnabled =
                                    (setting.AutoActionRetriveUnsentFiles ?? false) ||
                                    (setting.AutoActionUpdateLoggerFW ?? false) ||
                                    (setting.AutoActionUpdateiPackFW ?? false);

                            result = automatedActionEnabled ? App.GetUIString("RADIO_ENABLED", false) : App.GetUIString("RADIO_DISABLED", false);
                        }

                        break;
                }

                // Remove tabs prior to processing to avoid breaking data format.
                results.Add(result.Replace('\t', ' '));
            }

            // Fields are joined with tabs and the line has no trailing newline; AppendAllLines in
            // Export adds it.
            return string.Join("\t", results.ToArray());
        }

        /// <summary>
        /// Gets the last connection battery voltage.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>The last battery value string</returns>
        internal string GetLastConnectionBatteryVoltage(ISymPROSite site)
        {
            var result = string.Empty;

            // Without a location or a last-connection start time the voltage column is empty, even
            // when a logger is currently connected.
            if (site.CommonDescriptor?.Location == null || site.CommonDescriptor.LastConnection?.Start == null)
            {
                return result;
            }

            // If we have a valid connected logger, use it's main battery level
            if (site.ConnectedDevices?.Logger?.Descriptor != null)
            {
                // A live logger's BatteryVoltage takes priority over the stored value. "0.#" keeps
                // at most one decimal, e.g. 12.46 becomes "12.5v" followed by the title text.
                var voltage = (float)site.ConnectedDevices.Logger?.Descriptor.BatteryVoltage;
                result = string.Format("{0:0.#}v {1}", voltage, App.GetUIString("ID_LastConn_Title", false));
            }
            else
            {
                // Otherwise use last known, if we have it
                if (site.CommonDescriptor.LastConnection.MainBattery != null)
                {
                    // The stored MainBattery is divided by 10 before formatting, e.g. 124 becomes
                    // 12.4 and then "12.4v" plus the title; the null check above means the ?? 0
                    // fallback is not reached here.
                    var voltage = (double)(site.CommonDescriptor.LastConnection.MainBattery ?? 0) / 10d;
                    result = string.Format("{0:0.#}v {1}", voltage, App.GetUIString("ID_LastConn_Title", false));
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the enum description.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns>The description of the enum value</returns>
        internal string GetEnumDescription(SiteListExportColumns member)
        {
            string value;

            // Header text comes from the column's ResourceKeyAttribute through App.GetUIString; a
            // column without the attribute falls back to its enum member name.
            object[] attributes = typeof(SiteListExportColumns).GetMember(member.ToString())[0].GetCustomAttributes(typeof(ResourceKeyAttribute), false);
            if (attributes.Length > 0)
            {
                value = App.GetUIString(((ResourceKeyAttribute)attributes[0]).ResourceKey, false);
            }
            else
            {
                value = member.ToString();
            }

            return value;
        }
    }
}
