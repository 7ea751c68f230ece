/*
 * Builds the INI sections of an instrumentation configuration from an iPack network descriptor and
 * a set of channel rates. BuildIPackNetworkSection appends key/value properties to
 * InstrumentConfig.IPackNetwork, and the iPack model decides which keys are written.
 * SetChannelIniValues drops diagnostic channels, orders the rest, skips channels whose matching UI
 * section is unchecked, and builds one IniFileSection per remaining channel through a fixed chain
 * of helpers before adding it to InstrumentConfig.Channels. Each helper checks the channel's type
 * or data type and appends properties only when they apply. Modbus RTU and calculated channels
 * have their settings packed into a string dictionary, then JSON, UTF-8 and Base64, as a single
 * value. Neither public entry point clears what it appends to, so a second call adds a second set
 * of entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;


namespace Belmeto.LoggerApp.SymPro.Wpf.Models {
    
    /// <summary>
    ///     Controller class for creating instrumentation configuration data
    /// </summary>
    public partial class InstrumentationConfigController  {

        #region Methods

        /// <summary>
        /// Writes the network keys for one iPack, choosing the set by model. Every branch writes
        /// iPackModel first, then its own subset in a fixed order. IPack300 and ManagedRTU get the
        /// full set. IPackNano and SRS100 get addressing only. IPack100G and IPack200G get ISP
        /// credentials, dial string and DNS. Any other model gets credentials, APN, PIN, dial
        /// string and DNS.
        /// </summary>
        internal void BuildIPackNetworkSection(IPackDescriptor iPackDescriptor) {
            // The descriptor itself is modified, so after this call the caller's object holds an
            // empty Pin where it held "?". The empty value is what the Pin key then receives in
            // the branches that write it.
            if (iPackDescriptor.Pin == "?") iPackDescriptor.Pin = "";
            switch (iPackDescriptor.Model) {
                case IPackModel.IPack300:
                case IPackModel.ManagedRTU:
                    // The model is written as the UI text that App.GetUIString returns for the
                    // model's resource key, not as the enum name. Its value therefore follows the
                    // application's UI strings.
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = App.GetUIString(iPackDescriptor.Model.GetResourceKeyID()),
                        Name = IniIPackNetworkPropsEnum.iPackModel.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspUsername,
                        Name = IniIPackNetworkPropsEnum.IspUserName.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspPassword,
                        Name = IniIPackNetworkPropsEnum.IspPassword.Description(),
                        ValueType = typeof(string)
                    });                    
                    
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.GsmApn,
                        Name = IniIPackNetworkPropsEnum.GsmApn.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.Pin,
                        Name = IniIPackNetworkPropsEnum.Pin.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.DialString,
                        Name = IniIPackNetworkPropsEnum.DialString.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IPAddress,
                        Name = IniIPackNetworkPropsEnum.IPAddress.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.PrimaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.PrimaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SecondaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.SecondaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.Gateway,
                        Name = IniIPackNetworkPropsEnum.Gateway.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SubnetMask,
                        Name = IniIPackNetworkPropsEnum.Subnet.Description(),
                        ValueType = typeof(string)
                    });

                    // Boolean settings are written as the words "On" or "Off" while ValueType
                    // records bool. For example, EnableDHCP true gives "On", so a reader must map
                    // these words back to a boolean.
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.EnableDHCP ? "On" : "Off",
                        Name = IniIPackNetworkPropsEnum.EnableDHCP.Description(),
                        ValueType = typeof(bool)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.BGAN ? "On" : "Off",
                        Name = IniIPackNetworkPropsEnum.BGAN.Description(),
                        ValueType = typeof(bool)
                    });
                    break;
                // These models get no ISP credentials, APN, PIN or dial string, only IP address,
                // DNS, gateway, subnet, DHCP and BGAN.
                case IPackModel.IPackNano:
                case IPackModel.SRS100:
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = App.GetUIString(iPackDescriptor.Model.GetResourceKeyID()),
                        Name = IniIPackNetworkPropsEnum.iPackModel.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IPAddress,
                        Name = IniIPackNetworkPropsEnum.IPAddress.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.PrimaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.PrimaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SecondaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.SecondaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.Gateway,
                        Name = IniIPackNetworkPropsEnum.Gateway.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SubnetMask,
                        Name = IniIPackNetworkPropsEnum.Subnet.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.EnableDHCP ? "On" : "Off",
                        Name = IniIPackNetworkPropsEnum.EnableDHCP.Description(),
                        ValueType = typeof(bool)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.BGAN ? "On" : "Off",
                        Name = IniIPackNetworkPropsEnum.BGAN.Description(),
                        ValueType = typeof(bool)
                    });
                    break;
                // These models get no APN, PIN, IP address, gateway, subnet, DHCP or BGAN keys,
                // only credentials, dial string and the two DNS servers.
                case IPackModel.IPack100G:
                case IPackModel.IPack200G:
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = App.GetUIString(iPackDescriptor.Model.GetResourceKeyID()),
                        Name = IniIPackNetworkPropsEnum.iPackModel.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspUsername,
                        Name = IniIPackNetworkPropsEnum.IspUserName.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspPassword,
                        Name = IniIPackNetworkPropsEnum.IspPassword.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.DialString,
                        Name = IniIPackNetworkPropsEnum.DialString.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.PrimaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.PrimaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SecondaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.SecondaryDNS.Description(),
                        ValueType = typeof(string)
                    });
                    break;
                // Catches every model not listed above and writes the same keys as the IPack300
                // branch up to the dial string, plus both DNS servers. It omits IP address,
                // gateway, subnet, DHCP and BGAN.
                default:
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = App.GetUIString(iPackDescriptor.Model.GetResourceKeyID()),
                        Name = IniIPackNetworkPropsEnum.iPackModel.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspUsername,
                        Name = IniIPackNetworkPropsEnum.IspUserName.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.IspPassword,
                        Name = IniIPackNetworkPropsEnum.IspPassword.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.GsmApn,
                        Name = IniIPackNetworkPropsEnum.GsmApn.Description(),
                        ValueType = typeof(string)
                    });
                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.Pin,
                        Name = IniIPackNetworkPropsEnum.Pin.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.DialString,
                        Name = IniIPackNetworkPropsEnum.DialString.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.PrimaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.PrimaryDNS.Description(),
                        ValueType = typeof(string)
                    });

                    InstrumentConfig.IPackNetwork.Properties.Add(new IniFileProperty {
                        Value = iPackDescriptor.SecondaryDNSServer,
                        Name = IniIPackNetworkPropsEnum.SecondaryDNS.Description(),
                        ValueType = typeof(string)
                    });
                    break;
            }
        }

        /// <summary>
        /// Adds nothing when channelRates is null or empty. Every non-diagnostic channel needs a
        /// section in the sections argument named with the UI string for "Channel", a space and its
        /// ChannelDisplay, because First throws InvalidOperationException when none matches.
        /// </summary>
        internal void SetChannelIniValues(ChannelRatesCollection channelRates, IEnumerable<SectionViewModel> sections) {
            if (channelRates == null || channelRates.Count <= 0) return;
            // Diagnostic channels never get a section and are never looked up in sections, so they
            // need no matching entry there.
            var channelRateSorted = from c in channelRates where c.DataType != SVDataType.Diagnostic select c;

            // This first ordering only matters as a tie-break. LINQ's OrderBy is stable, so when
            // the next ordering by ChannelNumber meets equal numbers, those channels keep their
            // ChannelDisplay order.
            var channelRatesByDisplay = channelRateSorted.OrderBy(c => c.ChannelDisplay);
            // Materialized once so that the per-channel lookups below do not enumerate the
            // caller's sequence again on every channel.
            var localSections = sections.ToList();
            //after ordering the channels by label, order them by channel number
            foreach (var channel in from c in channelRatesByDisplay let num = c.ChannelNumber orderby num select c) {
                // The section name is rebuilt from the current UI string. If the UI text for
                // "Channel" were "Channel", display "3" would look for "Channel 3". A section
                // whose IsChecked compares equal to false skips the channel entirely.
                if (localSections.First(item => item.Name == string.Format(App.GetUIString("Channel") + " {0}", channel.ChannelDisplay)).IsChecked == false) continue;
                // The key name from IniSectionEnum.Channel is joined to ChannelDisplay with no
                // separator, so display "3" produces that description followed directly by "3".
                var channelSection = new IniFileSection { Name = IniSectionEnum.Channel.Description() + channel.ChannelDisplay };
                // The helpers run in a fixed order, and each one appends to the same property
                // list, so this order is the order the keys appear in the section. A serial Modbus
                // RTU or calculated channel gets a second Description entry, holding
                // HeaderDescription, after the one written by AddCommonProperties.
                AddCommonProperties(channel, channelSection);
                AddScmProperties(channel, channelSection);
                AddVaneProperties(channel, channelSection);
                AddScaleFactorAndOffsetProperties(channel, channelSection);
                AddUnitsProperty(channel, channelSection);
                AddAnalogNonScmProperties(channel, channelSection);
                AddDigitalProperties(channel, channelSection);
                AddThermisterProperties(channel, channelSection);
                AddSerialModbusRtnProperties(channel, channelSection);
                AddCalculatedProperties(channel, channelSection);
                // The section is added only after every helper has appended to it, so Channels
                // receives sections in ChannelNumber order.
                InstrumentConfig.Channels.Add(channelSection);
            }
        }

        /// <summary>
        /// Accumulated pulse and wave spectral density channels get neither key. Otherwise
        /// ScaleFactor is written for every data type except AnalogVoltageDC, and Offset for every
        /// data type except AnalogVoltageDC and EventAccumulation. As a result, EventAccumulation
        /// gets a ScaleFactor with no Offset, and AnalogVoltageDC gets neither.
        /// </summary>
        private static void AddScaleFactorAndOffsetProperties(ChannelRates channel,
            IniFileSection channelSection) {
            if (channel.ChannelType == SVChannelType.AccumulatedPulse || channel.ChannelType == SVChannelType.WaveSpectralDensity) return;
            // Frequency channels print Slope with 4 decimals and all other data types with 5. The
            // ternary picks the count before the cast to uint.
            if (channel.DataType != SVDataType.AnalogVoltageDC) {
                channelSection.Properties.Add(new IniFileProperty
                {
                    Name = IniChannelPropsEnum.ScaleFactor.Description(),
                    Value = channel.Slope.PrintWithDecimals((uint)(channel.DataType == SVDataType.Frequency ? 4 : 5)),
                    ValueType = typeof(double)
                });

            }
            // Offset is always printed with 5 decimals, whatever the data type.
            if (channel.DataType != SVDataType.EventAccumulation && channel.DataType != SVDataType.AnalogVoltageDC) {
                channelSection.Properties.Add(new IniFileProperty
                {
                    Name = IniChannelPropsEnum.Offset.Description(),
                    Value = channel.Offset.PrintWithDecimals(5),
                    ValueType = typeof(double)
                });
            }

        }

        /// <summary>
        /// Writes Mode, Type, Description, SerialNumber, Height and BoomBearing, in that order, for
        /// every channel type except accumulated pulse and wave spectral density. Height is printed
        /// with 2 decimals and BoomBearing with 1, and both are nullable.
        /// </summary>
        private static void AddCommonProperties(ChannelRates channel, IniFileSection channelSection) {
            // Uses the same channel-type exclusion as the scale factor helper. A channel of these
            // two types therefore gets no Mode, Type, Description, SerialNumber, Height,
            // BoomBearing, ScaleFactor or Offset. The later helpers test DataType instead and can
            // still write their keys.
            if (channel.ChannelType == SVChannelType.AccumulatedPulse || channel.ChannelType == SVChannelType.WaveSpectralDensity) return;
            // Mode and Type are written as the text returned by the conversion helpers, while
            // ValueType records the enum type they came from.
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Mode.Description(),
                Value = channel.DataMode.ConvertFromSVDataMode(),
                ValueType = typeof(SVDataMode)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Type.Description(),
                Value = channel.DataType.ConvertFromSVDataType(),
                ValueType = typeof(SVDataType)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Description.Description(),
                Value = channel.Description,
                ValueType = typeof(string)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.SerialNumber.Description(),
                Value = channel.SerialNum,
                ValueType = typeof(string)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Height.Description(),
                Value = channel.Height.PrintWithDecimals(2),
                ValueType = typeof(double?)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.BoomBearing.Description(),
                Value = channel.Bearing.PrintWithDecimals(1),
                ValueType = typeof(double?)
            });

        }

        /// <summary>
        /// Writes only for thermistor data type channels. It appends the three coefficients, each
        /// printed with 9 decimals, followed by the converted MathType.
        /// </summary>
        private static void AddThermisterProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.DataType != SVDataType.Thermistor) return;
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.ThermistorA.Description(),
                Value = channel.ThermistorA.PrintWithDecimals(9),
                ValueType = typeof(decimal)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.ThermistorB.Description(),
                Value = channel.ThermistorB.PrintWithDecimals(9),
                ValueType = typeof(decimal)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.ThermistorC.Description(),
                Value = channel.ThermistorC.PrintWithDecimals(9),
                ValueType = typeof(decimal)
            });
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.MathType.Description(),
                Value = channel.MathType.ConvertFromChannelMathType(),
                ValueType = typeof(string)
            });
        }

        /// <summary>
        /// Writes HeaderDescription as Description, then the Modbus RTU settings. The settings are
        /// serialized to JSON, encoded as UTF-8 bytes and then as Base64, so the value stays on one
        /// line with no characters that would disturb the INI format. A reader must reverse all
        /// three steps.
        /// </summary>
        internal static void AddSerialModbusRtnProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.DataType != SVDataType.ModbusRTU) return;

            // This Description entry has the same key name as the one AddCommonProperties may
            // already have written. The section can then hold two entries with one name, and which
            // one takes effect depends on how the section is read.
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Description.Description(),
                Value = channel.HeaderDescription,
                ValueType = typeof(string)
            });

            // The keys of the returned dictionary become the JSON property names inside the
            // encoded value, so they must match what the reader expects.
            var dict = CreateModbusRtuChannelRateProperties(channel);
            // Worked example of the encoding: a dictionary holding only "A" mapped to "1"
            // serializes to {"A":"1"}. That is 9 UTF-8 bytes, which encode in Base64 to
            // eyJBIjoiMSJ9.
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.SerialChannelValues.Description(),
                Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dict))),
                ValueType = typeof(string)
            });
        }

        /// <summary>
        /// Calculated channels get the same encoding as Modbus RTU channels, but under the
        /// CalculatedChannelValues key.
        /// </summary>
        internal static void AddCalculatedProperties(ChannelRates channel, IniFileSection channelSection)
        {
            // Only calculated channels pass, and the dictionary builder below repeats the same
            // guard.
            if (channel.DataType != SVDataType.Calculated) return;

            // Like the Modbus branch, this writes HeaderDescription under the Description key
            // name. The section can then contain that name twice when AddCommonProperties also
            // ran.
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.Description.Description(),
                Value = channel.HeaderDescription,
                ValueType = typeof(string)
            });

            // The dictionary is built with fixed string keys and encoded with the same JSON, UTF-8
            // and Base64 steps as above.
            var dict = CreateCalculatedChannelRateProperties(channel);
            channelSection.Properties.Add(new IniFileProperty
            {
                Name = IniChannelPropsEnum.CalculatedChannelValues.Description(),
                Value = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dict))),
                ValueType = typeof(string)
            });
        }

        /// <summary>
        /// Returns an empty dictionary instead of null for any non-calculated rate, so a caller can
        /// serialize the result without a null check. An empty dictionary serializes to {}.
        /// </summary>
        internal static Dictionary<string, string> CreateCalculatedChannelRateProperties(ChannelRates rate)
        {
            if (rate.DataType != SVDataType.Calculated)
                return new Dictionary<string, string>();
            // Enum fields are cast to byte and printed as decimal numbers, so an enum value with
            // numeric value 12 is stored as "12" rather than its name. DataType here is always the
            // Calculated value because of the guard. Source channels use their ToString text.
            // Description and Units are copied as-is, and a null string becomes a JSON null.
            var rateProperties = new Dictionary<string, string>
            {
                {"DataType", ((byte) rate.DataType).ToString()},
                {"DataMode", ((byte) rate.DataMode).ToString()},
                {"CalculationType", ((byte) rate.CalculationType).ToString()},
                {"CalculatedDataType", ((byte) rate.CalculatedDataType).ToString()},
                {"Description", rate.Description},
                {"Units", rate.Units},
                {"NumeratorSourceChannel", rate.NumeratorSourceChannel.ToString()},
                {"DenominatorSourceChannel", rate.DenominatorSourceChannel.ToString()},
                {"GhiSourceChannel", rate.GhiSourceChannel.ToString()},
                {"DifSourceChannel", rate.DifSourceChannel.ToString()},
                {"InputChannel", rate.InputChannel.ToString()}
            };
            return rateProperties;
        }
        #endregion 


    }


}
