/*
 * Converts between the text stored in INI-style configuration properties and the enums used for
 * logger settings, and looks up properties in the INI models. Each parser normalises its input
 * with StripAllWhiteSpace and lower-casing, then matches fixed tokens and throws
 * InvalidCastException on anything else. The Duration and FrequencyInterval parsers also fall back
 * to matching an enum member's description. Each writer maps a member back to text and returns an
 * empty string for members it does not list. No fields are kept, so every method works only on its
 * arguments, except ConvertFromSVSCMTYPE, which also reads UI strings through App.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Extension methods for Ini Models
    /// </summary>
    public static class IniExtensionMethods
    {
        /// <summary>
        /// Returns the value of the first property whose name equals nameOfProperty exactly. The
        /// comparison is ordinal and case-sensitive, so "Mode" does not match "mode".
        /// </summary>
        public static string GetPropertyValue(this IList<IniFileProperty> properties, string nameOfProperty)
        {
            // If the list holds duplicate names, only the first one is seen.
            var p = properties.FirstOrDefault(s => s.Name == nameOfProperty);

            if (p != null)
            {
                return p.Value;
            }

            // A missing property and a property whose value is null both give null here; use
            // GetProperty to tell them apart.
            return null;
        }

        /// <summary>
        /// Returns the first property with this exact name, or null. The caller can then change the
        /// property object itself or check whether it exists.
        /// </summary>
        public static IniFileProperty GetProperty(this IList<IniFileProperty> properties, string nameOfProperty)
        {
            return properties.FirstOrDefault(s => s.Name == nameOfProperty);
        }

        /// <summary>
        /// Only a null value counts as empty, so a property holding "" or spaces is not empty and
        /// survives StripEmptyProps.
        /// </summary>
        public static bool IsEmpty(this IniFileProperty prop)
        {
            return prop.Value == null;
        }

        /// <summary>
        /// True when every property value is null, which includes a section that has no properties
        /// at all.
        /// </summary>
        public static bool IsEmpty(this IniFileSection section)
        {
            foreach (var prop in section.Properties)
            {
                if (!prop.IsEmpty())
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Keeps the properties whose value is not null, in their original order, and drops the
        /// rest.
        /// </summary>
        public static void StripEmptyProps(this IniFileSection section)
        {
            // A new list is built rather than removing items during the foreach, which would fail
            // on a list that is being enumerated.
            IList<IniFileProperty> newProps = new List<IniFileProperty>();

            foreach (var prop in section.Properties)
            {
                if (!prop.IsEmpty())
                {
                    newProps.Add(prop);
                }
            }

            // The section gets a new list reference. Code that held the old list still sees every
            // property, the null ones included.
            section.Properties = newProps;
        }

        /// <summary>
        /// Convert from a timestamp string like "-8:00" 
        /// to a decimal.
        /// 
        /// Uses a Time Span.
        /// </summary>
        public static decimal ConvertFromUTCString(this string str)
        {
            // Case is folded first so that "UTC", "utc" and "Gmt" are all removed by the
            // lower-case Replace calls that follow.
            str = str.ToLowerInvariant();
            str = str.Replace("utc", string.Empty);
            str = str.Replace("gmt", string.Empty);

            // TimeSpan.Parse reads what is left as hours:minutes. For example, "UTC-8:00" becomes
            // "-8:00", which gives -8; "GMT 5:30" becomes "5:30" after Trim, which gives 5.5. Text
            // that TimeSpan cannot read throws FormatException.
            return Convert.ToDecimal(TimeSpan.Parse(str.Trim()).TotalHours);
        }

        /// <summary>
        /// Accepts "disabled", "logscheduled" and "recordall" after whitespace and case are
        /// removed, so "Log Scheduled" is accepted too.
        /// </summary>
        public static SVDataMode ConvertToSVDataMode(this string str)
        {
            // A null str throws here, because Regex.Replace rejects a null input. This holds for
            // every parser that calls StripAllWhiteSpace.
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "disabled":
                    return SVDataMode.Disabled;
                case "logscheduled":
                    return SVDataMode.LogScheduled;
                case "recordall":
                    return SVDataMode.RecordAll;
                default:
                    throw new InvalidCastException(
                        "Unable to convert string into Data Collection Mode");
            }
        }

        /// <summary>
        /// Writes the PascalCase name for each of the four listed modes and an empty string for any
        /// other value.
        /// </summary>
        public static string ConvertFromSVDataMode(this SVDataMode mode)
        {
            switch (mode)
            {
                case SVDataMode.Disabled:
                    return "Disabled";
                case SVDataMode.LogScheduled:
                    return "LogScheduled";
                case SVDataMode.EventTriggered:
                    return "EventTriggered";
                case SVDataMode.RecordAll:
                    return "RecordAll";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// supportsExtendedAnalog changes two results: "binarywave" becomes Transition when it is
        /// false, and the token "a" is accepted only when it is true.
        /// </summary>
        public static SVDataType ConvertToSVDataType(this string str, bool supportsExtendedAnalog)
        {
            var lcStr = StripAllWhiteSpace(str).ToLowerInvariant();
            switch (lcStr)
            {
                case "logicalchange":
                    return SVDataType.LogicalChange;
                case "analog":
                    return SVDataType.Generic;
                case "watthours":
                    return SVDataType.WattHours;
                case "transition":
                    return SVDataType.Transition;
                case "binarywave":
                    // When extended analog is not supported, a binary-wave request falls back to
                    // Transition instead of throwing.
                    if (!supportsExtendedAnalog)
                        return SVDataType.Transition;
                    return SVDataType.BinaryWave;
                case "watthourhr":
                    return SVDataType.WattHourHr;
                case "accumulation":
                    return SVDataType.Accumulation;
                default:
                    // "a" is checked in the default branch. It gives AnalogPlusBinaryWave only
                    // with extended support; otherwise it throws the same error as any unknown
                    // token.
                    if (lcStr == "a")
                    {
                        if (supportsExtendedAnalog)
                            return SVDataType.AnalogPlusBinaryWave;
                        else
                        {
                            throw new InvalidCastException("Unable to convert [ " + StripAllWhiteSpace(str) + " ] into Channel data Type");
                        }
                    }
                    throw new InvalidCastException("Unable to convert [ " + StripAllWhiteSpace(str) + " ] into Channel data Type");
            }
        }

        /// <summary>
        /// Generic is written as "Analog", which ConvertToSVDataType reads back as Generic. The
        /// other listed members are written under their own names.
        /// </summary>
        public static string ConvertFromSVDataType(this SVDataType dataType)
        {
            switch (dataType)
            {
                case (SVDataType.LogicalChange):
                    return "LogicalChange";
                case (SVDataType.Generic):
                    return "Analog";
                case (SVDataType.WattHours):
                    return "WattHours";
                case (SVDataType.Transition):
                    return "Transition";
                case (SVDataType.BinaryWave):
                    return "BinaryWave";
                case (SVDataType.WattHourHr):
                    return "WattHourHr";
                case (SVDataType.Accumulation):
                    return "Accumulation";
                case (SVDataType.Counter):
                    return "Counter";
                case (SVDataType.Frequency):
                    return "Frequency";
                case (SVDataType.AnalogPlusBinaryWave):
                    return "AnalogPlusBinaryWave";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The file tokens differ from the enum names: "disabled" maps to Off, "onscan" to Pulsed
        /// and "alwayson" to On. ConvertFromSVChannelExcitationMode writes the same three words
        /// back.
        /// </summary>
        public static SVChannelExcitationMode ConvertToSVChannelExcitationMode(this string str)
        {
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "disabled":
                    return SVChannelExcitationMode.Off;
                case "onscan":
                    return SVChannelExcitationMode.Pulsed;
                case "alwayson":
                    return SVChannelExcitationMode.On;
                default:
                    throw new InvalidCastException("Unable to convert string into Channel Excitation Mode");
            }
        }

        /// <summary>
        /// Only "cumulativestairstep" is accepted, in any case and spacing. Every other value
        /// throws.
        /// </summary>
        public static ChannelMathType ConvertToChannelMathType(this string str)
        {
            if (StripAllWhiteSpace(str).ToLowerInvariant() == "cumulativestairstep")
            {
                return ChannelMathType.CumulativeStairStep;
            }

            throw new InvalidCastException("Unable to convert string into Channel Math Type");
        }

        /// <summary>
        /// Writes the lower-case token, which ConvertToChannelMathType accepts unchanged.
        /// </summary>
        public static string ConvertFromChannelMathType(this ChannelMathType mathType)
        {
            switch (mathType)
            {
                case ChannelMathType.CumulativeStairStep:
                    return "cumulativestairstep";
                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// Matching happens after whitespace is removed, so "2.5 V" gives VoltageValue2V5.
        /// </summary>
        public static ChannelReferenceVoltage ConvertToChannelReferenceVoltage(this string str)
        {
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "2.5v":
                    return ChannelReferenceVoltage.VoltageValue2V5;
                case "5.0v":
                    return ChannelReferenceVoltage.VoltageValue5V0;
                // A blank or whitespace-only value reduces to nothing and maps to
                // VoltageValueUnknown instead of throwing. This lets the empty output of
                // ConvertFromChannelReferenceVoltage be read back.
                case "":
                    return ChannelReferenceVoltage.VoltageValueUnknown;
                default:
                    break;
            }

            throw new InvalidCastException("Unable to convert string into Channel Reference Voltage Mode");
        }

        /// <summary>
        /// Writes "2.5V" or "5.0V". VoltageValueUnknown and any other member give an empty string,
        /// which the parser maps back to VoltageValueUnknown.
        /// </summary>
        public static string ConvertFromChannelReferenceVoltage(this ChannelReferenceVoltage referenceVoltage)
        {
            switch (referenceVoltage)
            {
                case ChannelReferenceVoltage.VoltageValue2V5:
                    return "2.5V";
                case ChannelReferenceVoltage.VoltageValue5V0:
                    return "5.0V";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The inverse of ConvertToSVChannelExcitationMode: Off, Pulsed and On are written as
        /// "Disabled", "OnScan" and "AlwaysOn", and any other value as an empty string.
        /// </summary>
        public static string ConvertFromSVChannelExcitationMode(this SVChannelExcitationMode excitationMode)
        {
            switch (excitationMode)
            {
                case (SVChannelExcitationMode.Off):
                    return "Disabled";
                case (SVChannelExcitationMode.Pulsed):
                    return "OnScan";
                case (SVChannelExcitationMode.On):
                    return "AlwaysOn";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Values are matched after whitespace removal and lower-casing, so "15 S" matches "15s".
        /// An interval's own description ("10 Minutes") is taken too; others such as "3m" throw.
        /// </summary>
        public static FrequencyInterval ConvertToFrequencyInterval(this string str)
        {
            // Each short token is tied to one member by this table alone, so ConvertToInt on the
            // result gives that member's number. For example, "1m" yields Hour1, and ConvertToInt
            // then gives 60.
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "lowfreqdisabled":
                    return FrequencyInterval.Disabled;
                case "15s":
                    return FrequencyInterval.Minutes10;
                case "30s":
                    return FrequencyInterval.Minutes30;
                case "1m":
                    return FrequencyInterval.Hour1;
                case "2m":
                    return FrequencyInterval.Hour2;
                case "5m":
                    return FrequencyInterval.Hour4;
                case "6m":
                    return FrequencyInterval.Hour6;
                case "10m":
                    return FrequencyInterval.Hour12;
                case "12m":
                    return FrequencyInterval.Daily;
                case "20m":
                    return FrequencyInterval.Day2;
                case "30m":
                    return FrequencyInterval.Day3;
                case "40m":
                    return FrequencyInterval.Day4;
                case "50m":
                    return FrequencyInterval.Day5;
                case "1h":
                    return FrequencyInterval.Day6;
                case "4h":
                    return FrequencyInterval.Weekly;
                default:
                    // The main program saves an interval as its description ("10 Minutes").
                    return FromDescription<FrequencyInterval>(str) ?? throw new InvalidCastException("Unable to convert string into Frequency Interval");
            }
        }

        /// <summary>
        /// Parses a duration token after whitespace and case are removed. "roll-over" keeps its
        /// hyphen, since only whitespace is stripped. Unlisted text is tried against member
        /// descriptions before the method throws.
        /// </summary>
        public static Duration ConvertToDuration(this string str)
        {
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                // For example, "Roll Over" does not match, because the hyphen is part of the
                // token.
                case "roll-over":
                    return Duration.Minute1;
                case "1m":
                    return Duration.Minutes10;
                case "10m":
                    return Duration.Minutes30;
                case "30m":
                    return Duration.Hour1;
                case "60m":
                    return Duration.Hour2;
                case "2h":
                    return Duration.Hour4;
                case "4h":
                    return Duration.Hour6;
                case "6h":
                    return Duration.Hour12;
                case "12h":
                    return Duration.Continuous;
                default:
                    // The main program saves a duration as its description ("30 Minutes").
                    return FromDescription<Duration>(str) ?? throw new InvalidCastException("Unable to convert string into Frequency Duration");
            }
        }

        /// <summary>
        /// The member whose description matches the text, whitespace and case aside; null if none.
        /// </summary>
        private static T? FromDescription<T>(string str) where T : struct, Enum
        {
            // The input gets the same whitespace and case folding as each description, so "10
            // minutes" matches a description of "10 Minutes".
            var text = StripAllWhiteSpace(str).ToLowerInvariant();
            // Enum.GetValues returns members in order of their underlying values, so when two
            // descriptions match, the lower value wins. Casting to T? makes FirstOrDefault return
            // null instead of the enum's default member when nothing matches.
            return Enum.GetValues(typeof(T)).Cast<T>().Where(v => StripAllWhiteSpace(v.Description()).ToLowerInvariant() == text).Cast<T?>().FirstOrDefault();
        }

        /// <summary>
        /// Returns the duration in minutes, for example Hour4 gives 240 = 4 × 60. Continuous gives
        /// 0, so callers must treat 0 as "no limit" and not as a zero-length span.
        /// </summary>
        public static int ConvertToInt(this Duration duration)
        {
            switch (duration)
            {
                case (Duration.Minute1):
                    return 1;
                case (Duration.Minutes10):
                    return 10;
                case (Duration.Minutes30):
                    return 30;
                case (Duration.Hour1):
                    return 60;
                case (Duration.Hour2):
                    return 120;
                case (Duration.Hour4):
                    return 240;
                case (Duration.Hour6):
                    return 360;
                case (Duration.Hour12):
                    return 720;
                case (Duration.Continuous):
                    return 0;
                default:
                    throw new InvalidCastException("Unable to convert string into Frequency Duration");
            }
        }

        /// <summary>
        /// Maps each FrequencyInterval to a fixed integer, with Disabled giving 0. Any value
        /// not listed throws InvalidCastException.
        /// </summary>
        public static int ConvertToInt(this FrequencyInterval frequency)
        {
            // The numbers follow the member names in minutes: Day2 gives 2880 = 2 × 1440, and
            // Weekly gives 10080 = 7 × 1440.
            switch (frequency)
            {
                case (FrequencyInterval.Disabled):
                    return 0;
                case (FrequencyInterval.Minutes10):
                    return 10;
                case (FrequencyInterval.Minutes30):
                    return 30;
                case (FrequencyInterval.Hour1):
                    return 60;
                case (FrequencyInterval.Hour2):
                    return 120;
                case (FrequencyInterval.Hour4):
                    return 240;
                case (FrequencyInterval.Hour6):
                    return 360;
                case (FrequencyInterval.Hour12):
                    return 720;
                case (FrequencyInterval.Daily):
                    return 1440;
                case (FrequencyInterval.Day2):
                    return 2880;
                case (FrequencyInterval.Day3):
                    return 4320;
                case (FrequencyInterval.Day4):
                    return 5760;
                case (FrequencyInterval.Day5):
                    return 7200;
                case (FrequencyInterval.Day6):
                    return 8640;
                case (FrequencyInterval.Weekly):
                    return 10080;
                default:
                    throw new InvalidCastException("Unable to convert string into Frequency Interval");
            }
        }

        /// <summary>
        /// Accepts "none", "2.5v" and "15mv" after whitespace and case are removed, so "15 mV"
        /// gives Excitation15mV.
        /// </summary>
        public static SVChannelExcitation ConvertToSVChannelExcitation(this string str)
        {
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "none":
                    return SVChannelExcitation.Exc_0V0;
                case "2.5v":
                    return SVChannelExcitation.Exc_2V5;
                case "15mv":
                    return SVChannelExcitation.Excitation15mV;
                default:
                    throw new InvalidCastException("Unable to convert string into Channel Excitation");
            }
        }

        /// <summary>
        /// The text written depends on both the channel number and the excitation mode; a channel
        /// outside 13–19 always gets an empty string.
        /// </summary>
        public static string ConvertFromSVChannelExcitation(this SVChannelExcitation channelExcitation, int channelDisplay, SVChannelExcitationMode channelExcitationMode)
        {
            // Channels 13 to 15 can write "None" or "2.5V".
            if (channelDisplay > 12 && channelDisplay < 16)
            {
                // In pulsed mode only 2.5V is written for these channels. For example, channel 14,
                // Pulsed, Exc_0V0 gives "", while channel 14, On, Exc_0V0 gives "None".
                if (channelExcitationMode == SVChannelExcitationMode.Pulsed
                    && channelExcitation != SVChannelExcitation.Exc_2V5)
                {
                    return string.Empty;
                }

                if (channelExcitation == SVChannelExcitation.Exc_0V0)
                {
                    return "None";
                }

                if (channelExcitation == SVChannelExcitation.Exc_2V5)
                {
                    return "2.5V";
                }
            }

            // Channels 16 to 19 can write only "2.5V" or "15mV". For example, channel 17 with
            // Exc_0V0 falls through to an empty string.
            if (channelDisplay >= 16 && channelDisplay <= 19)
            {
                if (channelExcitation == SVChannelExcitation.Exc_2V5)
                {
                    return "2.5V";
                }

                if (channelExcitation == SVChannelExcitation.Excitation15mV)
                {
                    return "15mV";
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches the lower-cased, whitespace-free name against the listed models. Any other value
        /// throws InvalidCastException.
        /// </summary>
        public static IPackModel ConvertToIPackModel(this string str)
        {
            var lcStr = StripAllWhiteSpace(str).ToLowerInvariant();

            switch (lcStr)
            {
                case "nonenone":
                    return IPackModel.NoneNone;
                case "wagonmountnone":
                    return IPackModel.WagonMountNone;
                case "wagonmountthermistor":
                    return IPackModel.WagonMountThermistor;
                case "wagonmountcurrent":
                    return IPackModel.WagonMountCurrent;
                case "wagonmountacdc":
                    return IPackModel.WagonMountAcDc;
                case "wagonmountdcremote":
                    return IPackModel.WagonMountDcRemote;
                case "wagonmountanalog":
                    return IPackModel.WagonMountAnalog;
                case "wagonmountultrasonic":
                    return IPackModel.WagonMountUltrasonic;
                case "wagonmountrainguage":
                    return IPackModel.WagonMountRainGuage;
                case "wagonmounttippingbucket":
                    return IPackModel.WagonMountTippingBucket;
                // The token "remoteldr" maps to ReLDR, whose name differs from the token.
                case "remoteldr":
                    return IPackModel.ReLDR;
                case "standalone":
                    return IPackModel.StandAlone;
                case "detachablever2x":
                    return IPackModel.DetachableVer2x;
                case "detachablever3x":
                    return IPackModel.DetachableVer3x;
                case "detachabletristar":
                    return IPackModel.DetachableTristar;
                case "hydrogenwagmountanalog":
                    return IPackModel.HydrogenWagMountAnalog;
                case "wagonmountinternal":
                    return IPackModel.WagonMountInternal;
                case "wagonmountexternal":
                    return IPackModel.WagonMountExternal;
                default:
                    throw new InvalidCastException("Unable to convert string into I-Pack Model Type");
            }
        }

        /// <summary>
        /// Each token is the member name in lower case with whitespace removed, so "ISCM Version 3x
        /// Extended" also gives ISCMVersion3xExtended.
        /// </summary>
        public static SVSCMTYPE ConvertToSVSCMTYPE(this string str)
        {
            var lcStr = StripAllWhiteSpace(str).ToLowerInvariant();

            switch (lcStr)
            {
                case "undefined":
                    return SVSCMTYPE.Undefined;
                case "iscmversion1xunknown":
                    return SVSCMTYPE.ISCMVersion1xUnknown;
                case "iscmversion2xstarter":
                    return SVSCMTYPE.ISCMVersion2xStarter;
                case "iscmversion2xstandard":
                    return SVSCMTYPE.ISCMVersion2xStandard;
                case "iscmversion2xwithnic":
                    return SVSCMTYPE.ISCMVersion2xWithNic;
                case "iscmversion3xstandard":
                    return SVSCMTYPE.ISCMVersion3xStandard;
                case "iscmversion3xextended":
                    return SVSCMTYPE.ISCMVersion3xExtended;
                case "iscmversion3xstandardwithnic":
                    return SVSCMTYPE.ISCMVersion3xStandardWithNic;
                case "iscmversion3xextendedwithnic":
                    return SVSCMTYPE.ISCMVersion3xExtendedWithNic;
                case "xlreversion1xnic":
                    return SVSCMTYPE.XLREVersion1xNic;
                case "ispversion1x":
                    return SVSCMTYPE.ISPVersion1x;
                case "ispversion2x":
                    return SVSCMTYPE.ISPVersion2x;
                case "ispversion2xwithnic":
                    return SVSCMTYPE.ISPVersion2xWithNic;
                default:
                    throw new InvalidCastException("Unable to convert string into SVSCMTYPE");
            }
        }

        /// <summary>
        /// Most members are written under their own names, which ConvertToSVSCMTYPE reads back.
        /// Undefined is written as "Undefined", and unlisted values give an empty string.
        /// </summary>
        public static string ConvertFromSVSCMTYPE(this SVSCMTYPE type)
        {
            switch (type)
            {
                case SVSCMTYPE.Undefined:
                    return "Undefined";
                case SVSCMTYPE.ISCMVersion1xUnknown:
                    return "ISCMVersion1xUnknown";
                case SVSCMTYPE.ISCMVersion2xStarter:
                    return "ISCMVersion2xStarter";
                case SVSCMTYPE.ISCMVersion2xStandard:
                    return "ISCMVersion2xStandard";
                case SVSCMTYPE.ISCMVersion2xWithNic:
                    return "ISCMVersion2xWithNic";
                case SVSCMTYPE.ISCMVersion3xStandard:
                    return "ISCMVersion3xStandard";
                case SVSCMTYPE.ISCMVersion3xExtended:
                    return "ISCMVersion3xExtended";
                case SVSCMTYPE.ISCMVersion3xStandardWithNic:
                    // This member and ISPVersion2xWithNic are written from the UI string table
                    // instead of a fixed name. Reading them back with ConvertToSVSCMTYPE works
                    // only if that text reduces to the listed token.
                    return App.GetUIString("XL_ISCMVersion3xStandardWithNic", false);
                case SVSCMTYPE.ISCMVersion3xExtendedWithNic:
                    return "ISCMVersion3xExtendedWithNic";
                case SVSCMTYPE.XLREVersion1xNic:
                    return "XLREVersion1xNic";
                case SVSCMTYPE.ISPVersion1x:
                    return "ISPVersion1x";
                case SVSCMTYPE.ISPVersion2x:
                    return "ISPVersion2x";
                case SVSCMTYPE.ISPVersion2xWithNic:
                    return App.GetUIString("XL_ISPVersion2xWithNic", false);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The file token "english" maps to Imperial. ConvertFromSvUnits writes "English" back, so
        /// the pair round-trips.
        /// </summary>
        public static SvUnits ConvertToSvUnits(this string str)
        {
            switch (StripAllWhiteSpace(str).ToLowerInvariant())
            {
                case "english":
                    return SvUnits.Imperial;
                case "metric":
                    return SvUnits.Metric;
                default:
                    throw new InvalidCastException("Unable to convert string into SvUnits");
            }
        }

        public static string ConvertFromSvUnits(this SvUnits units)
        {
            switch (units)
            {
                case SvUnits.Imperial:
                    return "English";
                case SvUnits.Metric:
                    return "Metric";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Removes every whitespace character, not only the ends. For example, " Log Scheduled\t"
        /// becomes "LogScheduled". All the parsers above depend on this before they compare.
        /// </summary>
        public static string StripAllWhiteSpace(this string str)
        {
            // The pattern \s matches spaces, tabs and line breaks, so values split across wrapped
            // lines are joined.
            return Regex.Replace(str, @"\s", string.Empty);
        }

        /// <summary>
        /// Trims whitespace and the double quotes a modem puts around its values from both ends,
        /// so " \"internet\" " gives internet. Null stays null.
        /// </summary>
        public static string TrimQuotesAndWhiteSpace(this string str)
        {
            return str?.Trim().Trim('"').Trim();
        }

        /// <summary>
        /// Counts the characters after the first dot. For example, "12.345" gives 3, "5." gives 0
        /// and "7" gives 0. A comma is not treated as a decimal separator.
        /// </summary>
        public static int FindDecimalPlaces(this string str)
        {
            int decimals = 0;

            if (str.Contains('.'))
            {
                // Only the segment after the first dot is measured, so "1.2.34" gives 1.
                decimals = str.Split(new char[] { '.' })[1].Length;
            }

            return decimals;
        }

        /// <summary>
        /// A null value prints as an empty string. Otherwise the number gets exactly decimals
        /// digits after the separator, padded or rounded as needed.
        /// </summary>
        public static string PrintWithDecimals(this double? value, uint decimals, bool ignoreCulture = true)
        {
            if (!value.HasValue)
            {
                return string.Empty;
            }
            
            //Create The Format String
            if (ignoreCulture)
            {
                // Builds a custom format string. For example, decimals 2 gives "{0:0.00}", so
                // 3.14159 prints 3.14 under a culture that uses a dot.
                var formatString = "{0:0.";
                for (var i = 0; i < decimals; ++i)
                {
                    formatString += "0";
                }
                formatString += "}";
                return string.Format(formatString, value.Value);
            }
            // This path uses the standard fixed-point format instead. For example, decimals 3
            // gives "{0:F3}", so 2.5 prints 2.500 under a culture that uses a dot.
            return string.Format("{0:F" + decimals + "}", value);
        }

        /// <summary>
        /// Same as the double? overload but for a non-nullable decimal, so there is no empty-string
        /// case. For example, 1.5m with decimals 2 prints 1.50 under a culture that uses a dot.
        /// </summary>
        public static string PrintWithDecimals(this decimal value, uint decimals, bool ignoreCulture = true)
        {
            //Create The Format String
            if (ignoreCulture)
            {
                var formatString = "{0:0.";
                for (var i = 0; i < decimals; ++i)
                {
                    formatString += "0";
                }
                formatString += "}";
                return string.Format(formatString, value);
            }
            return string.Format("{0:F" + decimals + "}", value);
        }

        /// <summary>
        /// "seconds" is removed before the whitespace, in any case, so "60Seconds" (as
        /// ConvertFromSVReportingPeriod writes it), "1 m" and "1m" all map to _1Minute.
        /// </summary>
        public static SVReportingPeriod ConvertToSVReportingPeriod(this string str)
        {
            // The "seconds" suffix can be removed only because case was folded first; "60Seconds"
            // becomes "60seconds", and then "60".
            str = str.ToLowerInvariant().Replace("seconds", string.Empty);
            switch (StripAllWhiteSpace(str))
            {
                // A bare "60" and "1m" both give _1Minute, while "60m" is a separate member.
                case "60":
                case "1m":
                    return SVReportingPeriod._1Minute;
                case "2m":
                    return SVReportingPeriod._2Minutes;
                case "5m":
                    return SVReportingPeriod._5Minutes;
                case "10m":
                    return SVReportingPeriod._10Minutes;
                case "15m":
                    return SVReportingPeriod._15Minutes;
                case "30m":
                    return SVReportingPeriod._30Minutes;
                case "60m":
                    return SVReportingPeriod._60Minutes;
                default:
                    throw new InvalidCastException(
                        "Unable to convert string into valid Reporting Period value");
            }
        }

        /// <summary>
        /// _1Minute is written as "60Seconds" and the others as short minute tokens; all of these
        /// parse back through ConvertToSVReportingPeriod. Unlisted values give an empty string.
        /// </summary>
        public static string ConvertFromSVReportingPeriod(this SVReportingPeriod period)
        {
            switch (period)
            {
                case SVReportingPeriod._1Minute:
                    return "60Seconds";
                case SVReportingPeriod._2Minutes:
                    return "2m";
                case SVReportingPeriod._5Minutes:
                    return "5m";
                case SVReportingPeriod._10Minutes:
                    return "10m";
                case SVReportingPeriod._15Minutes:
                    return "15m";
                case SVReportingPeriod._30Minutes:
                    return "30m";
                case SVReportingPeriod._60Minutes:
                    return "60m";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Accepts the four listed panel tokens after case and whitespace are removed. The token
        /// "wagonmountexternal" gives WagonMountExternal05V.
        /// </summary>
        public static WiringPanelTypeExtended ConvertToWiringPanelType(this string str)
        {
            str = str.ToLowerInvariant();
            switch (StripAllWhiteSpace(str))
            {
                case "wagonmountinternal":
                    return WiringPanelTypeExtended.WagonMountInternal;
                case "wagonmountexternal":
                    return WiringPanelTypeExtended.WagonMountExternal05V;
                case "standaloneinternal":
                    return WiringPanelTypeExtended.StandAloneInternal;
                case "standaloneexternal05v":
                    return WiringPanelTypeExtended.StandAloneExternal05V;
                default:
                    throw new InvalidCastException("Unable to convert string into WiringPanel Type");
            }
        }

        /// <summary>
        /// Writes each of the four panel members under its own name and any other value as an empty
        /// string.
        /// </summary>
        public static string ConvertFromWiringPanelType(this WiringPanelTypeExtended wiringPanel)
        {
            switch (wiringPanel)
            {
                case WiringPanelTypeExtended.StandAloneInternal:
                    return "StandAloneInternal";
                case WiringPanelTypeExtended.StandAloneExternal05V:
                    return "StandAloneExternal05V";
                case WiringPanelTypeExtended.WagonMountExternal05V:
                    return "WagonMountExternal05V";
                case WiringPanelTypeExtended.WagonMountInternal:
                    return "WagonMountInternal";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Nullable&lt;TimeSpan&gt; has no ToString(string) of its own, so a call such as
        /// time.ToString("c") on a TimeSpan? reaches this method.
        /// </summary>
        public static string ToString(this TimeSpan? time, string format)
        {
            // A null time gives an empty string. Otherwise TimeSpan formats it, and an invalid
            // format string throws FormatException.
            return time?.ToString(format) ?? string.Empty;
        }
    }
}
