/*
 * Builds the tab-separated text blocks of a data export: a header covering software, export
 * parameters and site properties, a logger and iPack history section, one block per channel's
 * sensor history, data-point column headers and placeholders, and event rows. It also picks which
 * sensor history record governs a channel at a given time, from per-channel dictionaries keyed and
 * sorted by timestamp. The header and device-history sections are produced only when the header
 * setting is Default, while data-point headers are dropped only when it is None. Record timestamps
 * are shifted by a decimal hour offset before formatting, except where the timestamp mode asks for
 * UTC.
 */
namespace Belmeto.Logger.Export.SymphoniePro
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using Common;

    using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
    using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
    using Belmeto.Logger.Repository.SymphoniePro;
    using Belmeto.Logger.Repository.SymphoniePro.Types;
    using Belmeto.SymProCommon;
    using Belmeto.SymProCommon.Objects;

    using Utilities = Belmeto.SymProCommon.Utilities;

    public static class ExportSensorHistoryUtilities
    {
        /// <summary>
        /// Printed in the header as "Export version", so readers of an export can tell which layout
        /// produced it.
        /// </summary>
        private static int ExportVersion = 3;

        /// <summary>
        /// Shared string manager used for the localized iPack type and logger component type names.
        /// </summary>
        private static readonly Belmeto.PortalStrings.StringsManager PortalStrings = Belmeto.PortalStrings.StringsManager.GetInstance();

        /// <summary>
        /// Returns three sections, each ended by a blank line: software information, export
        /// parameters and site properties, as "Label:\tvalue" lines. When the header setting is
        /// anything other than Default it returns an empty string, so callers can concatenate the
        /// result without checking the setting themselves.
        /// </summary>
        public static string GetDescriptiveHeaderSections(
            CallingAssemblyInfo callingAssembly,
            CommonDescriptor descriptor,
            DataExportClass dataExportClass,
            DateTime? startLocal,
            DateTime? stopLocal,
            Enums.ExportMode exportScaleMode,
            double timeZone,
            ExportConfiguration exportConfiguration
            )
        {
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.Default)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine(callingAssembly.Name);
            stringBuilder.AppendLine("Software Version:\t" + callingAssembly.Version);

            stringBuilder.AppendLine($"Export Assembly Version:\t{Assembly.GetExecutingAssembly().GetName().Version}");
            stringBuilder.AppendLine("Export version:\t" + ExportVersion);
            // Uses the local clock of the machine producing the export, not the site time zone.
            stringBuilder.AppendLine("Generated:\t" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            // The Windows domain and user name are written only when the export is run from the
            // desktop caller.
            if (callingAssembly.Caller == CallingAssembly.SymphonieProDesktop)
            {
                stringBuilder.AppendLine("User:\t" + Environment.UserDomainName + "\\" + Environment.UserName);
            }

            stringBuilder.AppendLine();

            stringBuilder.AppendLine("Export Parameters");
            // Formatted with the invariant culture and zero-padded to six digits, so site 42
            // prints as "000042".
            stringBuilder.AppendLine("Site Number:\t" + descriptor.Identification.SiteNumber.ToString(CultureInfo.InvariantCulture).PadLeft(6, '0'));
            stringBuilder.AppendLine("Data Type:\t" + dataExportClass);
            stringBuilder.AppendLine("Start Date:\t" + (startLocal.HasValue ? startLocal.Value.ToString("yyyy-MM-dd") : string.Empty));
            stringBuilder.AppendLine("End Date:\t" + (stopLocal.HasValue ? stopLocal.Value.ToString("yyyy-MM-dd") : string.Empty));

            // Snapshot event and iSys detail exports get neither the filters line nor the mode
            // line.
            if (!DataExportClass.SnapshotEvent.Equals(dataExportClass) && !DataExportClass.IsysDetail.Equals(dataExportClass))
            {
                stringBuilder.AppendLine("Filters Applied:\t" + false);

                // A mode line is written only for modes other than NotConfigurable and Archive,
                // using the enum's description text.
                if (exportScaleMode != Enums.ExportMode.NotConfigurable && exportScaleMode != Enums.ExportMode.Archive)
                {
                    stringBuilder.AppendLine("Mode:\t" + exportScaleMode.Description());
                }
            }

            // Append followed by two AppendLine calls ends the configuration line and then leaves
            // the blank separator line.
            stringBuilder.Append($"Configuration: {GetConfigurationDescription(exportConfiguration)}");
            stringBuilder.AppendLine();
            stringBuilder.AppendLine();

            stringBuilder.AppendLine("Site Properties");
            stringBuilder.AppendLine("Site Description:\t" + descriptor.Identification.SiteDescription);
            stringBuilder.AppendLine("Project:\t" + descriptor.Identification.ProjectDescription);
            stringBuilder.AppendLine("Tower:\t" + descriptor.TowerType);
            stringBuilder.AppendLine("Location:\t" + descriptor.Location.Description);
            stringBuilder.AppendLine("Coordinate System:\tWGS84");

            // A missing coordinate still writes the label and tab with an empty value, so the line
            // count of the header stays the same whatever the site data holds.
            stringBuilder.AppendLine("Latitude:\t" + (descriptor.Location.Latitude.HasValue ? descriptor.Location.Latitude.Value.ToString("0.0000000") : string.Empty));
            stringBuilder.AppendLine("Longitude:\t" + (descriptor.Location.Longitude.HasValue ? descriptor.Location.Longitude.Value.ToString("0.0000000") : string.Empty));
            stringBuilder.AppendLine("Elevation:\t" + (descriptor.Location.Elevation.HasValue ? descriptor.Location.Elevation.Value.ToString("0") : string.Empty));
            // The offset is turned into text with the invariant culture because ConvertToUtcString
            // parses it with the invariant culture; an offset of 2 gives "UTC+2:00".
            stringBuilder.AppendLine("Time Zone:\t" + timeZone.ToString(CultureInfo.InvariantCulture).ConvertToUtcString());
            stringBuilder.AppendLine("Site Units:\t" + descriptor.Identification.Units);

            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Prefers the configuration's description name, falls back to its file path, and returns
        /// an empty string when both are blank or the configuration is null.
        /// </summary>
        internal static string GetConfigurationDescription(ExportConfiguration exportConfiguration)
        {
            var result = string.Empty;

            if (!string.IsNullOrWhiteSpace(exportConfiguration?.Description.Name))
            {
                result = exportConfiguration.Description.Name;
            }
            else if (!string.IsNullOrWhiteSpace(exportConfiguration?.FilePath))
            {
                result = exportConfiguration.FilePath;
            }

            return result;
        }

        /// <summary>
        /// Reads the link time stored in the PE header of the calling assembly's file and returns
        /// it moved to local time.
        /// </summary>
        internal static DateTime RetrieveLinkerTimestamp()
        {
            var fileName = Assembly.GetCallingAssembly().Location;
            var b = new byte[2048];
            Stream s = null;

            // The finally block closes the stream even when opening succeeded but the read threw.
            try
            {
                s = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                s.Read(b, 0, 2048);
            }
            finally
            {
                if (s != null)
                {
                    s.Close();
                }
            }

            // Offset 60 of a PE file's DOS header holds the file offset of the PE header.
            var i = BitConverter.ToInt32(b, 60);
            // Eight bytes into the PE header, past the 4-byte signature and the machine and
            // section-count fields, lies the link time as seconds since 1970-01-01.
            var secondsSince1970 = BitConverter.ToInt32(b, i + 8);
            var linkTimeStamp = new DateTime(1970, 1, 1, 0, 0, 0);
            linkTimeStamp = linkTimeStamp.AddSeconds(secondsSince1970);
            // Only the whole-hour part of the local UTC offset is added, so the minutes of an
            // offset such as +5:30 are not applied.
            linkTimeStamp = linkTimeStamp.AddHours(TimeZone.CurrentTimeZone.GetUtcOffset(linkTimeStamp).Hours);
            return linkTimeStamp;
        }

        /// <summary>
        /// Turns a decimal hour offset into text such as "UTC+5:30". Example: "5.5" gives hour 5
        /// and minute (0.5 * 60) = 30. The input is parsed with the invariant culture.
        /// </summary>
        public static string ConvertToUtcString(this string str)
        {
            // Throws a FormatException when the text is not a number in invariant format.
            var timezone = decimal.Parse(str, CultureInfo.InvariantCulture);
            var flooredHours = Math.Floor(timezone);
            // Multiplying by 60.0 converts the fractional hour into minutes.
            var partialMinutes = (timezone - flooredHours) * 60.0m;
            int hour;
            // The hour is truncated toward zero while the minutes come from the floored value; for
            // "-3.5" the floor is -4, the fraction (-3.5 - -4) * 60 gives 30, the ceiling gives
            // -3, and the result is "UTC-3:30".
            if (timezone >= 0)
            {
                hour = (int)Math.Floor(timezone);
            }
            else
            {
                hour = (int)Math.Ceiling(timezone);
            }

            var minute = (int)Math.Floor(partialMinutes);

            // A negative hour already carries its minus sign from formatting, so the plus sign is
            // added only for hours of zero or more.
            var formatString = hour >= 0 ? "UTC+{0:0}:{1:00}" : "UTC{0:0}:{1:00}";

            return string.Format(formatString, hour, minute);
        }

        /// <summary>
        /// Lists every logger package and then every iPack daily record as four-line entries each
        /// followed by a blank line; returns an empty string unless the header setting is Default.
        /// </summary>
        internal static string GetDeviceHistorySection(
            double timeZone,
            IEnumerable<Package> loggerSerialPackages,
            IEnumerable<DailySVLogger> ipackSerialDailies,
            DateTime? commissionDate,
            ExportConfiguration exportConfiguration)
        {
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting != ExportHeaderFormatter.ExportHeaderType.Default)
            {
                return string.Empty;
            }

            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine("Logger History");

            // Materialized once because the sequence is walked by the loop and again by Any below.
            var packages = loggerSerialPackages as IList<Package> ?? loggerSerialPackages.ToList();
            foreach (var myLoggerSerial in packages)
            {
                // The commission date is local, so it is moved back by the offset before comparing
                // with the stored timestamp; with offset 2 and commissioning at 10:00, packages
                // stamped before 08:00 are shown with the commission date itself, printed without
                // any shift.
                if (commissionDate != null && myLoggerSerial.TimeStamp < commissionDate.Value.AddHours(timeZone * -1))
                {
                    stringBuilder.AppendLine("Date:\t" + commissionDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    stringBuilder.AppendLine("Date:\t" + myLoggerSerial.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                }

                stringBuilder.AppendLine("Model:\t" + GetLoggerModelName(myLoggerSerial.ComponentType));
                // The model prefix comes first, then the serial padded to five digits, so serial
                // 123 prints as "00123" after any prefix.
                stringBuilder.AppendLine("Serial Number:\t" + GetLoggerSnPrefixIfMissing(myLoggerSerial) + myLoggerSerial.SerialNumber.ToString("00000"));
                stringBuilder.AppendLine("Firmware:\t" + Belmeto.PortalStrings.StringsManager.GetFirmwareName((uint)myLoggerSerial.Revision));
                stringBuilder.AppendLine();
            }

            // An empty list still gets a blank line, so the next heading stays separated from the
            // previous one.
            if (!packages.Any())
            {
                stringBuilder.AppendLine();
            }

            stringBuilder.AppendLine("iPack History");

            // Materialized for the same reason as the logger packages: it is enumerated by the
            // loop and again by Any.
            var ipackSerialList = ipackSerialDailies as IList<DailySVLogger> ?? ipackSerialDailies.ToList();
            foreach (var dailyLoggerSerial in ipackSerialList)
            {
                // Same commissioning rule as the logger entries: timestamps before the commission
                // date, converted back by the offset, print as the commission date.
                if (commissionDate != null && dailyLoggerSerial.TimeStamp < commissionDate.Value.AddHours(timeZone * -1))
                {
                    stringBuilder.AppendLine("Date:\t" + commissionDate.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                }
                else
                {
                    stringBuilder.AppendLine("Date:\t" + dailyLoggerSerial.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
                }

                // A zero iPack serial yields a fixed entry of "None" and zeros instead of a lookup
                // of model and firmware names.
                if (dailyLoggerSerial.IPackSerial != 0)
                {
                    stringBuilder.AppendLine($"Model:\t{PortalStrings.CID("iPackTypeT", dailyLoggerSerial.IPackType).Printable} ({Utilities.IPackModelPrefix(dailyLoggerSerial.IPackType)})");
                    stringBuilder.AppendLine("Serial Number:\t" + dailyLoggerSerial.IPackSerial.ToString("00000"));
                    stringBuilder.AppendLine("Firmware:\t" + Belmeto.PortalStrings.StringsManager.GetFirmwareName((uint)dailyLoggerSerial.IPackFW));
                }
                else
                {
                    stringBuilder.AppendLine("Model:\tNone");
                    stringBuilder.AppendLine("Serial Number:\t0");
                    stringBuilder.AppendLine("Firmware:\t0");
                }

                stringBuilder.AppendLine();
            }

            if (!ipackSerialList.Any())
            {
                stringBuilder.AppendLine();
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Unknown maps to "Unknown", only the VBelmeto2 type gets its localized name with the
        /// model prefix in brackets, and every other component type prints as "Symphonie Logger".
        /// </summary>
        internal static string GetLoggerModelName(byte componentType)
        {
            if (componentType == (byte)Enums.SVComponentType.Unknown)
            {
                return "Unknown";
            }

            return componentType == (byte)Enums.SVComponentType.VBelmeto2
                ? PortalStrings.CID("ComponentTypeT", componentType).Printable + " (" + Utilities.LoggerModelPrefix(componentType) + ")"
                : "Symphonie Logger";
        }

        /// <summary>
        /// Serial numbers above 820600000 are printed as they are, while lower ones get the model
        /// prefix for their component type placed in front.
        /// </summary>
        internal static string GetLoggerSnPrefixIfMissing(Package p)
        {
            return p.SerialNumber > 820600000 ? "" : Utilities.LoggerModelPrefix(p.ComponentType);
        }

        /// <summary>
        /// Writes one sensor history as "Label:\tvalue" lines ended by a blank line; the channel
        /// number picks the extra fields: 12 and below add signal type, 13 to 19 add reference
        /// voltage and excitation, 20 to 26 add P-SCM type, 27 to 99 add serial port and device
        /// details, and 100 and above are calculated channels.
        /// </summary>
        public static string GetSensorHistoryBlock(
            SensorHistory sh,
            double timeZone,
            ExportConfiguration exportConfiguration,
            string sensorConfigurationsPath)
        {
            var dataType = (Enums.SVDataType)sh.DataType;

            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("Channel:\t" + sh.Channel);

            // The export channel line appears only when it differs from the logger channel.
            if (sh.Channel != sh.ExportChannel)
            {
                stringBuilder.AppendLine($"{"ExportChannel".ToSpacedIntercap()}:\t" + sh.ExportChannel);
            }

            // When the timestamp mode is UTC the effective date is left unshifted; otherwise the
            // site offset is added.
            var exportTimezone = exportConfiguration.Formatters.TimestampModeFormatter.TimestampUtc ? 0 : timeZone;

            stringBuilder.AppendLine("Effective Date:\t" + sh.TimeStamp.AddHours(exportTimezone).ToString("yyyy-MM-dd HH:mm:ss"));

            stringBuilder.AppendLine("Type:\t" + sh.TypeString);

            // A missing resource string becomes empty, and any "&" in it is written as "and".
            stringBuilder.AppendLine("Data Logging Mode:\t" + (App.GetUIString(sh.DataMode.GetResourceKeyID()) ?? string.Empty).Replace("&", "and"));

            var serviceMode = sh.Channel >= 27 && sh.Channel < 100;
            var isCalculated = sh.Channel >= 100;
            var isPscm = sh.Channel >= 20 && sh.Channel < 27;

            if (serviceMode)
            {
                // Sensor configurations are loaded from the given path for every block that needs
                // them; config and chDef can be null, which leaves the Device and Measurand values
                // empty.
                var factory = new SensorConfigurationFactory();
                factory.LoadConfigurations(string.Empty, sensorConfigurationsPath);

                var config = factory.GetSerialConfiguration(sh.DeviceId);
                var chDef = config?.GetSerialConfiguration(sh.RegisterAddress);

                stringBuilder.AppendLine("Com Port:\t" + (App.GetUIString(((Rs485SerialPort)sh.CommPort).GetResourceKeyID(), false) ?? string.Empty));
                stringBuilder.AppendLine($"Slave Address:\t{sh.SlaveAddress}");

                stringBuilder.AppendLine("Device:\t" + config?.Device);
                stringBuilder.AppendLine("Measurand:\t" + chDef?.DescriptionMfr);
            }

            stringBuilder.AppendLine("Description:\t" + sh.Description);

            // Calculated channels have no physical sensor, so serial number, height, bearing,
            // scale factor and offset are left out.
            if (!isCalculated)
            {
                stringBuilder.AppendLine("Serial Number:\t" + sh.SerialNumber);
                stringBuilder.AppendLine("Height:\t" + (sh.Height is { } height ? height.ToString("0.00") : string.Empty));
                stringBuilder.AppendLine("Bearing:\t" + (sh.BoomAngle is { } boomAngle ? boomAngle.ToString("0.00") : string.Empty));

                if (Enums.IsAnyVane(dataType))
                {
                    stringBuilder.AppendLine("Vane Mounting Angle:\t" + sh.VaneMountingAngle.ToString("0.00"));
                }

                stringBuilder.AppendLine("Scale Factor:\t" + sh.ScaleFactor.ToString("0.00000"));
                stringBuilder.AppendLine("Offset:\t" + sh.Offset.ToString("0.00000"));
            }

            if (Enums.IsAnyVane(dataType))
            {
                // Sums boom angle (0 when missing), offset and vane mounting angle and reduces it
                // modulo 360; 350 + 5 + 10 = 365 prints as "5.00", and since C# keeps the sign of
                // the dividend, a sum of -10 prints as "-10.00".
                var totalDirOffset = (sh.BoomAngle ?? 0) + sh.Offset + sh.VaneMountingAngle;
                stringBuilder.AppendLine("Total Direction Offset:\t" + (totalDirOffset % 360).ToString("0.00"));
                stringBuilder.AppendLine("Dead Band East:\t" + sh.DeadBandEastSide);
                stringBuilder.AppendLine("Dead Band West:\t" + sh.DeadBandWestSide);
            }

            stringBuilder.AppendLine("Units:\t" + sh.UnitsString);

            if (sh.Channel <= 12)
            {
                // A true signal type prints as "Coil" and false as "Pulsed".
                string signalType = sh.SignalType ? "Coil" : "Pulsed";
                stringBuilder.AppendLine("Signal Type:\t" + signalType);
                stringBuilder.AppendLine("Internal Pull Up Enabled:\t" + sh.EnabledInternalPullUp);
            }

            if (sh.Channel >= 13 && sh.Channel < 20)
            {
                // The reference voltage line is written only when the stored value is High or Low,
                // while both excitation lines are always written for these channels.
                var referenceVoltage = (Enums.ChannelReferenceVoltage)sh.Voltage;

                if (referenceVoltage == Enums.ChannelReferenceVoltage.High
                    || referenceVoltage == Enums.ChannelReferenceVoltage.Low)
                {
                    stringBuilder.AppendLine("Reference Voltage:\t" + App.GetUIString(referenceVoltage.GetResourceKeyID()));
                }

                var excitationMode = App.GetUIString(((Enums.SVChannelExcitationMode)sh.ExcitationMode).GetResourceKeyID());
                var excitationValue = App.GetUIString(((Enums.SVChannelExcitation)sh.ExcitationValue).GetResourceKeyID());

                stringBuilder.AppendLine("Excitation Mode:\t" + excitationMode);
                stringBuilder.AppendLine("Excitation Value:\t" + excitationValue);
            }

            if (dataType == Enums.SVDataType.Thermistor)
            {
                // The thermistor coefficients use the "N9" format: nine decimals with group
                // separators of the current culture.
                stringBuilder.AppendLine("ThermistorA:\t" + sh.ThermistorA.ToString("N9"));
                stringBuilder.AppendLine("ThermistorB:\t" + sh.ThermistorB.ToString("N9"));
                stringBuilder.AppendLine("ThermistorC:\t" + sh.ThermistorC.ToString("N9"));

                var mathType = (Enums.ChannelMathType)sh.MathType;
                stringBuilder.AppendLine("Math Type:\t" + App.GetUIString(mathType.GetResourceKeyID()));
            }

            if (isPscm)
            {
                // A missing P-SCM type is treated as 0 before being cast to the enum.
                stringBuilder.AppendLine("P-SCM Type:\t" + ((Enums.SVSCMTYPE)(sh.SCMType ?? 0)).Description());
            }

            if (isCalculated)
            {
                stringBuilder.AppendLine("Math Function:\t" + sh.CalculatedFunction);
                // Each function adds the channels it reads from; an enum value not listed here
                // throws NotSupportedException, so the whole block fails rather than being written
                // without its input channels.
                switch (sh.CalculatedFunction)
                {
                    case Enums.CalculatedMathFunction.None:
                    case Enums.CalculatedMathFunction.EffectiveWind:
                    case Enums.CalculatedMathFunction.SpecificEnthalpy:
                        // No action
                        break;
                    case Enums.CalculatedMathFunction.PositionScaler:
                        stringBuilder.AppendLine($"GHI Channel:\t{sh.CalculatedGHIChannel}");
                        stringBuilder.AppendLine($"DIF Channel:\t{sh.CalculatedDIFChannel}");
                        break;
                    case Enums.CalculatedMathFunction.IsoSuite:
                        stringBuilder.AppendLine($"RHI Channel:\t{sh.NumeratorChannel}");
                        stringBuilder.AppendLine($"GHI Channel:\t{sh.DenominatorChannel}");
                        break;
                    case Enums.CalculatedMathFunction.Ratio:
                        stringBuilder.AppendLine($"Numerator Channel:\t{sh.NumeratorChannel}");
                        stringBuilder.AppendLine($"Denominator Channel:\t{sh.DenominatorChannel}");
                        break;
                    case Enums.CalculatedMathFunction.IceProb:
                    case Enums.CalculatedMathFunction.Sum:
                        stringBuilder.AppendLine($"Input Channel:\t{sh.InputChannel}");
                        break;
                    default:
                        throw new NotSupportedException("Unknown CalculatedFunctionType " + sh.CalculatedFunction);
                }
            }

            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the column headers from the formatter registered for type t, or an empty string
        /// when the header setting is None or no formatter matches.
        /// </summary>
        internal static string GetDPHeader(
            Type t,
            SensorHistory sensorHistory,
            Enums.ExportMode exportMode,
            ExportConfiguration exportConfiguration)
        {
            if (exportConfiguration.Formatters.ExportHeaderFormatter.ExportHeaderSetting == ExportHeaderFormatter.ExportHeaderType.None)
            {
                return string.Empty;
            }

            var result = string.Empty;

            var foundFormatter = exportConfiguration.GetFormatter(t);

            if (foundFormatter != null)
            {
                result = foundFormatter.GetColumnHeaders(sensorHistory);
            }

            return result;
        }

        /// <summary>
        /// Builds a column header starting with a tab so it can be appended after the previous
        /// column; export channel 3, an anemometer, height "80 ", direction " N" and units "m/s"
        /// give "\tCh3_Anem_80_N_m/s".
        /// </summary>
        public static string GetSampleColumnHeader(SensorHistory sh)
        {
            Enums.SVDataType dt = (Enums.SVDataType)(byte)sh.DataType;
            string typeLabel;

            switch (dt)
            {
                case (Enums.SVDataType.Anem):
                    {
                        typeLabel = "Anem";
                        break;
                    }

                case (Enums.SVDataType.Totalizer):
                    {
                        typeLabel = "Total";
                        break;
                    }

                // All three vane variants share one label.
                case (Enums.SVDataType.VaneWithNoOffset):
                case (Enums.SVDataType.Vane):
                case (Enums.SVDataType.VaneWithOffset):
                    {
                        typeLabel = "Vane";
                        break;
                    }

                // Generic and Simple channels are both labelled "Analog".
                case (Enums.SVDataType.Generic):
                case (Enums.SVDataType.Simple):
                    {
                        typeLabel = "Analog";
                        break;
                    }

                case Enums.SVDataType.ModbusRTU:
                    {
                        typeLabel = "ModbusRTU";
                        break;
                    }

                case Enums.SVDataType.Thermistor:
                    {
                        typeLabel = "Therm";
                        break;
                    }

                case Enums.SVDataType.Calculated:
                    {
                        typeLabel = "Calculated";
                        break;
                    }

                default:
                    {
                        typeLabel = "Unknown";
                        break;
                    }
            }

            // Height and direction strings are trimmed, but the units string is used unchanged.
            return "\t" + "Ch" + sh.ExportChannel + "_" + typeLabel + "_" + sh.HeightString.Trim() + "_" + sh.DirectionString.Trim() + "_" + sh.UnitsString;
        }

        /// <summary>
        /// Returns the placeholder text from the formatter for type t, or an empty string when none
        /// matches; unlike the header, it does not check the header setting.
        /// </summary>
        internal static string GetDPBlanks(Type t, Enums.ExportMode exportMode, ExportConfiguration exportConfiguration)
        {
            var result = string.Empty;

            var foundFormatter = exportConfiguration.GetFormatter(t);

            if (foundFormatter != null)
            {
                result = foundFormatter.GetPlaceHolder();
            }

            return result;
        }

        /// <summary>
        /// Writes one event as six tab-separated fields: shifted timestamp, class text, code, name,
        /// error and help text, ended by a newline.
        /// </summary>
        internal static string GetEventRow(EventItem eventToExport, double timeZone, Enums.ExportMode scaleMode)
        {
            var stringBuilder = new StringBuilder();

            // The detail is built with a second argument of 0, and the site offset is added to its
            // timestamp on the next line.
            var detail = new EventItemDetail(eventToExport, 0d);
            stringBuilder.Append(detail.TimeStamp.AddHours(timeZone).ToString("yyyy-MM-dd HH:mm:ss"));
            stringBuilder.Append("\t");
            stringBuilder.Append(Belmeto.PortalStrings.EventParser.GetClassText(detail.Class));
            stringBuilder.Append("\t");
            stringBuilder.Append(detail.Code);
            stringBuilder.Append("\t");
            stringBuilder.Append(detail.EventName);
            stringBuilder.Append("\t");
            stringBuilder.Append(detail.Error);
            stringBuilder.Append("\t");
            stringBuilder.Append(detail.HelpText);
            stringBuilder.AppendLine();

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns the latest history whose key is strictly before the timestamp, the earliest one
        /// when none is earlier or the timestamp is null, and null when the channel has no
        /// histories; with keys 10:00 and 12:00, a timestamp of 12:00 selects the 10:00 record and
        /// 09:00 selects 10:00 as the fallback.
        /// </summary>
        public static SensorHistory SelectCorrectSensorHistory(
            int channel,
            DateTime? timestamp,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> sortedHistories)
        {
            SensorHistory result = null;

            if (!sortedHistories.ContainsKey(channel) || sortedHistories[channel].Count == 0)
            {
                return null;
            }

            if (!timestamp.HasValue)
            {
                return sortedHistories[channel].First().Value;
            }

            // TakeWhile depends on the ascending key order of SortedDictionary and stops at the
            // first key not earlier than the timestamp.
            var foundHistories = sortedHistories[channel].TakeWhile(data => data.Key < timestamp);

            var foundHistoriesList = foundHistories as IList<KeyValuePair<DateTime, SensorHistory>> ?? foundHistories.ToList();
            if (foundHistoriesList.Any())
            {
                result = foundHistoriesList.Last().Value;
            }

            var selected = result ?? sortedHistories[channel].First().Value;

            return selected;
        }

        /// <summary>
        /// Returns the latest history that applies to the data point, among keys earlier than one
        /// hour after the point, and only if its timestamp plus one hour is still after the point;
        /// otherwise returns null.
        /// </summary>
        public static SensorHistory GetRecentCompatibleSensorHistory(
            SVChannelDataPoint dataPoint,
            SortedDictionary<int, SortedDictionary<DateTime, SensorHistory>> histories)
        {
            SensorHistory result = null;

            if (!histories.ContainsKey(dataPoint.Channel) || histories[dataPoint.Channel].Count == 0)
            {
                return null;
            }

            // Keys are cut off at the point's time plus one hour, so for a point at 12:00 a key of
            // 12:59 is considered and 13:00 is not.
            var foundHistories =
                from data in histories[dataPoint.Channel].TakeWhile(data => data.Key < dataPoint.TimeStamp.AddHours(1))
                where data.Value.AppliesTo(dataPoint)
                select data;

            var foundHistoriesList = foundHistories as IList<KeyValuePair<DateTime, SensorHistory>> ?? foundHistories.ToList();
            if (foundHistoriesList.Any())
            {
                var recent = foundHistoriesList.Last().Value;

                // For a point at 12:00, a compatible history stamped 11:30 is returned because
                // 12:30 is later, while one stamped 10:45 gives 11:45 and the result stays null.
                if (recent.TimeStamp.AddHours(1) > dataPoint.TimeStamp)
                {
                    result = recent;
                }
            }

            return result;
        }

        /// <summary>
        /// Starts from an unsigned definition with no scale divisor and replaces it only for a
        /// ModbusRTU history whose device and register are found in the configurations loaded from
        /// the path.
        /// </summary>
        public static SerialSensorChannelDefinition GetCorrectSerialSensorChannelDefinition(SensorHistory sh, string sensorConfigurationsPath)
        {
            var result = new SerialSensorChannelDefinition { DataType = ModbusDataType.Unsigned, ScalingDivisor = ScaleDivisor.NoScaleDivisor };

            // Configurations are read from disk only for ModbusRTU histories; a null history or
            // any other data type returns the default straight away.
            if (sh != null && sh.DataType == (byte)Enums.SVDataType.ModbusRTU)
            {
                var factory = new SensorConfigurationFactory();
                factory.LoadConfigurations(string.Empty, sensorConfigurationsPath);
                var chDef = factory.GetSerialChannelDefinition(sh.DeviceId, sh.RegisterAddress);

                if (chDef != null)
                {
                    result = chDef;
                }
            }

            return result;
        }
    }
}
