/*
 * Composes a multi-line tooltip from up to five bound values: a file location, a LoggerDescriptor,
 * a decimal time zone offset, a flag choosing which time zone to show, and optional extra text.
 * The serial line comes first, then the file line, joined by a line break only when both exist. A
 * time zone line follows, then the extra text after a blank line. On any exception the text built
 * so far is returned, which may be empty.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Telerik.Windows.Controls;

using TimeZone = System.TimeZone;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class FileSerialToTooltipConverter : IMultiValueConverter {
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture) {
            string retval = string.Empty;

            try {
                string fileLocation;
                LoggerDescriptor descriptor;
                TimeZoneDetail tz = null;
                bool addTzLabel = true;
                string additional = null;

                if (values[0] == DependencyProperty.UnsetValue) {
                    fileLocation = string.Empty;
                } else {
                    fileLocation = values[0] as string;
                }

                if (values[1] == DependencyProperty.UnsetValue) {
                    descriptor = null;
                } else {
                    descriptor = values[1] as LoggerDescriptor;
                }

                // The offset must be a boxed decimal. Other numeric types such as int or double
                // give null here. The offset is matched exactly against each TimeZones entry; with
                // no match, tz stays null and the time zone line is dropped.
                if (values[2] != DependencyProperty.UnsetValue) {
                    decimal? timeZone = values[2] as decimal?;

                    if (timeZone.HasValue) {
                        TimeZones tzClass = new TimeZones();
                        tz = tzClass.FirstOrDefault(z => z.Offset == timeZone.Value);
                    }
                }

                // The binding must supply at least four values, because values[0] to values[3] are
                // indexed without a length check. Only values[4] is optional.
                if (values[3] != DependencyProperty.UnsetValue) {
                    addTzLabel = System.Convert.ToBoolean(values[3], System.Globalization.CultureInfo.InvariantCulture);
                }

                if (values.Length > 4 && values[4] != DependencyProperty.UnsetValue) {
                    additional = values[4] as string;
                }

                string serialStr;

                // The serial line is omitted when there is no descriptor or it has no serial
                // number. Otherwise SerialWithModel is placed into the LoggerSerialNum format
                // text.
                if (descriptor == null || !descriptor.SerialNumber.HasValue) {
                    serialStr = string.Empty;
                } else {
                    serialStr = string.Format(App.GetUIString("LoggerSerialNum", false),
                                              descriptor.SerialWithModel);
                }

                fileLocation = string.IsNullOrEmpty(fileLocation)
                                   ? string.Empty
                                   : string.Format(App.GetUIString("SiteFile", false), fileLocation);

                bool useLineSeparator = serialStr != string.Empty && fileLocation != string.Empty;
                retval = string.Format("{0}{1}{2}",
                                       serialStr,
                                       useLineSeparator ? "\r\n" : string.Empty,
                                       fileLocation);

                // When addTzLabel is true (the default when values[3] is unset), the display name
                // of the matched offset is shown. When it is false, the computer's own UTC offset
                // is shown instead.
                if (addTzLabel) {
                    if (values[2] != DependencyProperty.UnsetValue) {
                        decimal? timeZone = values[2] as decimal?;

                        if (timeZone.HasValue) {
                            TimeZones tzClass = new TimeZones();
                            tz = tzClass.FirstOrDefault(z => z.Offset == timeZone.Value);
                        }
                    }

                    if (tz != null) {
                        retval = retval + "\r\n" + App.GetUIString("TimeZone", false) + ": " + tz.DisplayName;
                    }
                } else {
                    TimeSpan tsp = TimeZone.CurrentTimeZone.GetUtcOffset(new DateTime());
                    // Custom TimeSpan formats leave out the sign, so the sign is added separately.
                    // For example, minus five hours gives "UTC-5:00" and plus five and a half
                    // hours gives "UTC+5:30".
                    retval = retval + "\r\n" + App.GetUIString("TimeZone", false) + ": UTC" + (tsp < TimeSpan.Zero ? "-" : "+") + tsp.ToString("h\\:mm");

                    if (TimeZoneInfo.Local.IsDaylightSavingTime(DateTime.Now)) {
                        // The daylight-saving suffix is appended right after the offset with no
                        // space. It reflects the local zone at the current moment.
                        retval += string.Format("({0})", App.GetUIString("DaylightSavingsTime", false));
                    }
                }

                if (!string.IsNullOrEmpty(additional)) {
                    retval = retval + "\r\n\r\n" + additional;
                }


            } catch (Exception ex) {
                App.AnalyticsMonitor.TrackException(ex);
            }


            return retval;
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, System.Globalization.CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
