/*
 * Converts serial (Modbus RTU) and calculated channel settings between ChannelRates objects and
 * flat string dictionaries, which INI sections store as Base64-encoded UTF-8 JSON, and adds
 * per-channel INI properties on export. On import, ParseSerialChannelProperties and
 * ParseCalculatedChannelProperties decode the section value and pass it to
 * LoadPropertyDictionaryFromJson, which also sets serial port and slave address.
 * SetValuesFromPropertiesToChannel or SetCalculatedValuesFromPropertiesToChannel then fills in the
 * remaining fields. Failures are caught and reported as text in a caller-supplied error list.
 * Device id 9999 marks a serial device that could not be resolved. Each Add*Properties helper
 * checks channel number ranges, data type or channel type before adding INI properties.
 */
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models {
    public partial class InstrumentationConfigController {

        /// <summary>
        /// Builds the dictionary that SetValuesFromPropertiesToChannel reads back, using the same
        /// keys. Any data type other than ModbusRTU yields an empty dictionary, not null.
        /// </summary>
        internal static Dictionary<string, string> CreateModbusRtuChannelRateProperties(ChannelRates rate) {
            if (rate.DataType != SVDataType.ModbusRTU) {
                return new Dictionary<string, string>();
            }

            // Enum fields are written as their numeric byte value, and Enum.TryParse on the
            // reading side accepts numeric strings. Booleans become "True"/"False", which
            // bool.Parse accepts.
            Dictionary<string, string> properties =
                new Dictionary<string, string>
                {
                    { "DataType", ((byte)rate.DataType).ToString() },
                    { "SerialPort", ((byte)rate.SerialPort).ToString() },
                    { "SlaveAddress", rate.SlaveAddress },
                    { "DataMode", ((byte)rate.DataMode).ToString() },
                    { "Description", rate.Description },
                    { "SerialNum", rate.SerialNum },
                    { "HeightDisplay", rate.HeightDisplay},
                    { "BearingDisplay", rate.BearingDisplay},
                    { "SlopeDisplay", rate.SlopeDisplay},
                    { "TemperatureThreshold", rate.TemperatureThreshold.ToString() },
                    { "SelectedTempChannel", rate.SelectedTempChannel.ToString() },
                    { "IsFanOn", rate.IsFanOn.ToString() },
                    { "OffsetDisplay", rate.OffsetDisplay },
                    { "Units", rate.Units },
                };

            // DeviceId and RegisterAddress are written only for a resolved device. If they are
            // absent, the reader's TryParse yields 0 for both. A register of 0 clears Measurand
            // whenever a device is found.
            if(rate.Device is not null && rate.Device.DeviceId != 9999 )
            {
                properties.Add("DeviceId", rate.Device.DeviceId.ToString());
                properties.Add("RegisterAddress", rate.RegisterAddress.ToString());
            }
            return properties;
        }

        /// <summary>
        /// Uses properties from the given INI file section to set properties for channel rates
        /// </summary>
        /// <param name="channelSection"></param>
        /// <param name="targetChannel"></param>
        /// <param name="channelErrList"></param>
        /// <param name="sensorVM"></param>
        /// <returns>True if the channel could not be loaded or requires a firmware upgrade</returns>
        private static bool ParseSerialChannelProperties(IniFileSection channelSection, ChannelRates targetChannel, List<string> channelErrList,BaseSensorConfigViewModel sensorVM)
        {
            // Only a decode or parse failure, or a device that needs long control start addresses,
            // sets this flag. A missing configuration or an unsupported Total measurand only adds
            // a message.
            bool hasConflict = false;
            try
            {
                // The stored value is Base64 of UTF-8 JSON text. Bad Base64 or malformed JSON
                // throws, and the catch below handles it.
                var serialProperties = channelSection.Properties.GetProperty(IniChannelPropsEnum.SerialChannelValues.Description()).Value;
                var serDatBytes = Convert.FromBase64String(serialProperties);
                var jsonString = Encoding.UTF8.GetString(serDatBytes);

                Dictionary<string, string> properties =
                    LoadPropertyDictionaryFromJson(targetChannel, jsonString);

                SetValuesFromPropertiesToChannel(targetChannel, properties);
                // After SetValuesFromPropertiesToChannel returns normally, Device is never null.
                // It is either the factory's configuration or a placeholder with id 9999.
                if (targetChannel.Device.DeviceId == 9999)
                {
                    channelErrList.Add($"{App.GetUIString("MissingSerialConfiguration", true)} for channel {targetChannel.ChannelDisplay} : {targetChannel.Description}");
                }

                // On firmware without Total math support, only the measurand is dropped. The
                // channel still loads, and hasConflict stays false.
                if(!sensorVM.SupportsMathTypeTotal && targetChannel.Measurand is not null &&  targetChannel.Measurand.MathType == ChannelMathType.Total) 
                {
                    channelErrList.Add($"Unable to load Measurand \"{targetChannel.Measurand.DescriptionShort}\" for Serial Channel {targetChannel.ChannelNumber}. Use of this feature requires a firmware upgrade.");
                    targetChannel.Measurand = null;
                }

                if(!sensorVM.SupportsLongControlStartingAddress)
                {
                    // Looks up the device id in the application-wide SensorConfigurationFactory to
                    // see whether that sensor needs long control start addresses.
                    var chs = SymProAppContext.Instance.SensorConfigurationFactory.ExistingSerialConfigurations.FirstOrDefault(x => x.DeviceId == targetChannel.Device.DeviceId);
                    if(chs is not null && chs.RequiresLongControlStartAddress)
                    {
                        channelErrList.Add($"Unable to load Device \"{chs.Device}\" for Serial Channel {targetChannel.ChannelNumber}. Use of this sensor requires a firmware upgrade.");
                        hasConflict = true;
                    }
                }
            }
            catch
            {
                // This catches every exception raised above, including those from the Parse calls
                // in SetValuesFromPropertiesToChannel. Fields assigned before the exception keep
                // their new values, so the channel may be partly populated.
                channelErrList.Add($"Unable to load Serial Channel {targetChannel.ChannelNumber}. Imported values will need to verified before saving to logger.");
                hasConflict = true;
            }

            return hasConflict;
        }

        /// <summary>
        /// Reads only the DeviceId key. A missing key or a value that is not a valid ushort gives
        /// 0, because TryParse writes 0 on failure. For example, "70000" gives 0. A decode or JSON
        /// failure gives 9999.
        /// </summary>
        private static ushort ParseSerialChannelDeviceId(IniFileSection channelSection)
        {
            ushort deviceId = 0;
            try
            {
                var serialProperties = channelSection.Properties.GetProperty(IniChannelPropsEnum.SerialChannelValues.Description()).Value;
                var serDatBytes = Convert.FromBase64String(serialProperties);
                var saveString = Encoding.UTF8.GetString(serDatBytes);
                var jsonString = JObject.Parse(saveString);

                var properties = jsonString.ToObject<Dictionary<string, string>>();
                // The TryParse result is ignored. A missing key produces a default KeyValuePair
                // whose Value is null, and TryParse rejects null.
                ushort.TryParse(properties.FirstOrDefault(k => k.Key == "DeviceId").Value, out deviceId);
            }
            catch
            {
                deviceId = 9999;
            }
            return deviceId;
        }

        /// <summary>
        /// Uses properties from the given INI file section to set properties for channel rates
        /// </summary>
        /// <param name="channelSection"></param>
        /// <param name="targetChannel"></param>
        /// <param name="channelErrList"></param>
        private static void ParseCalculatedChannelProperties(IniFileSection channelSection,
                                                             ChannelRates targetChannel,
                                                             List<string> channelErrList)
        {
            // Unlike the serial path, this returns no conflict flag. Any failure only appends a
            // message.
            try
            {
                var colProperties = channelSection.Properties.GetProperty(IniChannelPropsEnum.CalculatedChannelValues.Description()).Value;
                var colDatBytes = Convert.FromBase64String(colProperties);
                var jsonString = Encoding.UTF8.GetString(colDatBytes);

                Dictionary<string, string> properties =
                    LoadPropertyDictionaryFromJson(targetChannel, jsonString);

                SetCalculatedValuesFromPropertiesToChannel(targetChannel, properties);
            }
            catch
            {
                // Reached for decode or JSON failures and for a missing or malformed required
                // source channel in SetCalculatedValuesFromPropertiesToChannel.
                channelErrList.Add($"Unable to load Calculated Channel {targetChannel.ChannelNumber}. Imported values will need to verified before saving to logger.");
            }
        }

        /// <summary>
        /// Requires a flat JSON object whose values convert to strings. As a side effect it sets
        /// SerialPort and SlaveAddress before returning. These are the only serial fields that
        /// calculated channels receive.
        /// </summary>
        private static Dictionary<string, string> LoadPropertyDictionaryFromJson(ChannelRates targetChannel,
                                                                           string json)
        {
            var jsonString = JObject.Parse(json);

            var properties = jsonString.ToObject<Dictionary<string, string>>();

            // for 5030 serial port needs to move from string to byte field
            int.TryParse(properties.FirstOrDefault(k => k.Key == "SerialPort").Value, out int port);
            // A missing or non-numeric port gives 0. In the default unchecked context, the cast to
            // byte keeps only the low 8 bits, so 300 becomes 44.
            targetChannel.SerialPort = (Rs485SerialPort)(byte)port;
            // Assigns the raw value. A missing key gives null, and an empty string stays empty
            // here. For serial channels, both SerialPort and SlaveAddress are set again in
            // SetValuesFromPropertiesToChannel.
            targetChannel.SlaveAddress = properties.FirstOrDefault(k => k.Key == "SlaveAddress").Value;

            return properties;
        }

        /// <summary>
        /// Fills a serial channel from the property dictionary. Device and measurand come from the
        /// shared sensor configuration factory. SerialPort, DataMode and DataType use TryParse with
        /// defaults. TemperatureThreshold, SelectedTempChannel and IsFanOn use Parse, which throws
        /// and leaves the remaining fields unset.
        /// </summary>
        internal static void SetValuesFromPropertiesToChannel(ChannelRates targetChannel, Dictionary<string, string> props)
        {
            var deviceFactory = SymProAppContext.Instance.SensorConfigurationFactory;
            // A missing or non-numeric DeviceId leaves dId at 0 before the factory lookup.
            int.TryParse(props.FirstOrDefault(k => k.Key == "DeviceId").Value, out var dId);

            var device = deviceFactory.GetSerialConfiguration(dId);

            // Device is assigned before the null check. So when the lookup returns null, the inner
            // check below always holds and a 9999 placeholder replaces it.
            targetChannel.Device = device;

            int.TryParse(props.FirstOrDefault(k => k.Key == "RegisterAddress").Value, out int rId);
            if (device == null)
            {
                if (targetChannel.Device == null)
                {
                    targetChannel.Device =
                        new SerialSensorConfiguration {
                            DeviceId = (ushort)9999
                        };
                }
            }
            else
            {
                // Picks the first sensor channel whose StartingRegister equals the stored register
                // address. If none matches, Measurand keeps whatever value it already had.
                if (rId > 0)
                {
                    var measurand = targetChannel.Device.SensorChannels;
                    foreach (var m in measurand)
                    {
                        if (m.StartingRegister == rId)
                        {
                            targetChannel.Measurand = m;
                            break;
                        }
                    }
                }
                else
                {
                    // A register address of 0, or a missing one, clears any measurand.
                    targetChannel.Measurand = null;
                }
            }
            // This overwrites the port that LoadPropertyDictionaryFromJson set. Enum.TryParse
            // accepts names or numbers, and on failure writes the enum default.
            Enum.TryParse(props.FirstOrDefault(k => k.Key == "SerialPort").Value, out Rs485SerialPort serialPort);
            targetChannel.SerialPort = serialPort;
            Enum.TryParse(props.FirstOrDefault(k => k.Key == "DataMode").Value, out SVDataMode dataMode);
            targetChannel.DataMode = dataMode;
            // A missing or unparseable DataType falls back to ModbusRTU. DataMode has no such
            // fallback and gets its default value.
            if (Enum.TryParse(props.FirstOrDefault(k => k.Key == "DataType").Value, out SVDataType dataType))
            {
                targetChannel.DataType = dataType;
            }
            else
            {
                targetChannel.DataType = SVDataType.ModbusRTU;
            }

            // These three fields turn empty strings into null. The display fields below keep empty
            // strings as they are.
            targetChannel.SlaveAddress = GetPropertyKeyValueNullIfEmpty(props, "SlaveAddress");
            targetChannel.Description = GetPropertyKeyValueNullIfEmpty(props, "Description");
            targetChannel.SerialNum = GetPropertyKeyValueNullIfEmpty(props, "SerialNum");

            targetChannel.HeightDisplay = props.FirstOrDefault(k => k.Key == "HeightDisplay").Value;
            targetChannel.BearingDisplay = props.FirstOrDefault(k => k.Key == "BearingDisplay").Value;
            targetChannel.SlopeDisplay = props.FirstOrDefault(k => k.Key == "SlopeDisplay").Value;
            targetChannel.OffsetDisplay = props.FirstOrDefault(k => k.Key == "OffsetDisplay").Value;

            // These Parse calls throw on a missing key (null value) or bad format. The exception
            // reaches the caller's catch, which reports the channel as unloadable.
            targetChannel.TemperatureThreshold = sbyte.Parse(props.FirstOrDefault(k => k.Key == "TemperatureThreshold").Value);
            targetChannel.SelectedTempChannel = int.Parse(props.FirstOrDefault(k => k.Key == "SelectedTempChannel").Value);
            targetChannel.IsFanOn = bool.Parse(props.FirstOrDefault(k => k.Key == "IsFanOn").Value);

            targetChannel.Units = props.FirstOrDefault(k => k.Key == "Units").Value;
        }

        /// <summary>
        /// Returns null both for an empty value and for a missing key, because a missing key yields
        /// a default pair with a null Value.
        /// </summary>
        public static string GetPropertyKeyValueNullIfEmpty(Dictionary<string, string> props, string key)
        {
            string value = props.FirstOrDefault(k => k.Key == key).Value;
            if (value == string.Empty) return null;
            else return value;
        }

        /// <summary>
        /// Fills a calculated channel. The four source channel keys are required, and int.Parse
        /// throws if any is missing. InputChannel is optional and stays unchanged when absent.
        /// </summary>
        internal static void SetCalculatedValuesFromPropertiesToChannel(ChannelRates targetChannel, Dictionary<string, string> props)
        {
            Enum.TryParse(props.FirstOrDefault(k => k.Key == "DataMode").Value, out SVDataMode dataMode);
            targetChannel.DataMode = dataMode;

            if (Enum.TryParse(props.FirstOrDefault(k => k.Key == "DataType").Value, out SVDataType dataType))
            {
                targetChannel.DataType = dataType;
            }
            else
            {
                // As in the serial path, a DataType that cannot be read defaults to ModbusRTU.
                targetChannel.DataType = SVDataType.ModbusRTU;
            }

            Enum.TryParse(props.FirstOrDefault(k => k.Key == "CalculationType").Value, out CalculatedMathFunction calculationType);
            targetChannel.CalculationType = calculationType;

            Enum.TryParse(props.FirstOrDefault(k => k.Key == "CalculatedDataType").Value, out CalculatedDataType calcDataType);
            targetChannel.CalculatedDataType = calcDataType;

            // Unlike the serial path, Description here is not converted from empty to null.
            targetChannel.Description = props.FirstOrDefault(k => k.Key == "Description").Value;
            targetChannel.Units = props.FirstOrDefault(k => k.Key == "Units").Value;

            targetChannel.NumeratorSourceChannel = int.Parse(props.FirstOrDefault(k => k.Key == "NumeratorSourceChannel").Value);
            targetChannel.DenominatorSourceChannel = int.Parse(props.FirstOrDefault(k => k.Key == "DenominatorSourceChannel").Value);
            targetChannel.GhiSourceChannel = int.Parse(props.FirstOrDefault(k => k.Key == "GhiSourceChannel").Value);
            targetChannel.DifSourceChannel = int.Parse(props.FirstOrDefault(k => k.Key == "DifSourceChannel").Value);
            // Checks for the key first so that older data without InputChannel does not make
            // int.Parse throw.
            if(props.Any(k=>k.Key == "InputChannel"))
            {
                targetChannel.InputChannel = int.Parse(props.FirstOrDefault(k => k.Key == "InputChannel").Value);
            }
        }
        /// <summary>
        /// Adds vane properties only for vane data types. Mounting angle and the NE/NW dead bands
        /// are written with one decimal. Reference voltage is added only when extended analog is
        /// supported.
        /// </summary>
        private static void AddVaneProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.DataType.IsAnyVane())
            {
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.VaneMountingAngle.Description(),
                    Value = channel.VaneMountingAngle.PrintWithDecimals(1u, true),
                    ValueType = typeof(double)
                });
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.VaneDeadBandNE.Description(),
                    Value = channel.VaneDeadBandEast.PrintWithDecimals(1u, true),
                    ValueType = typeof(double)
                });
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.VaneDeadBandNW.Description(),
                    Value = channel.VaneDeadBandWest.PrintWithDecimals(1u, true),
                    ValueType = typeof(double)
                });

                if (channel.IsExtendedAnalogSupported)
                {
                    channelSection.Properties.Add(new IniFileProperty()
                    {
                        Name = IniChannelPropsEnum.ReferenceVoltage.Description(),
                        Value = channel.ReferenceVoltage.ConvertFromChannelReferenceVoltage(),
                        ValueType = typeof(ChannelReferenceVoltage)
                    });
                }
            }
        }

        /// <summary>
        /// Only channels 13 through 19 inclusive get excitation properties. The voltage text
        /// depends on both the channel number and the excitation mode.
        /// </summary>
        private static void AddAnalogNonScmProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.ChannelNumber > 12 &&
                channel.ChannelNumber < 20)
            {
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.ExcitationMode.Description(),
                    Value = channel.ExcitationMode.ConvertFromSVChannelExcitationMode(),
                    ValueType = typeof(SVChannelExcitationMode)
                });
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.ExcitationVoltage.Description(),
                    Value = channel.Excitation.ConvertFromSVChannelExcitation(channel.ChannelNumber, channel.ExcitationMode),
                    ValueType = typeof(SVChannelExcitation)
                });
            }
        }
        /// <summary>
        /// Units are written for non-vane channels numbered 13 and above, except Temperature and
        /// Raw channel types.
        /// </summary>
        private static void AddUnitsProperty(ChannelRates channel, IniFileSection channelSection)
        {
            if (!channel.DataType.IsAnyVane() &&
                                channel.ChannelNumber >= 13 &&
                                channel.ChannelType != SVChannelType.Temperature &&
                                channel.ChannelType != SVChannelType.Raw)
            {
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.Units.Description(),
                    Value = channel.Units,
                    ValueType = typeof(string)
                });
            }
        }

        /// <summary>
        /// Channels 1 through 12 get signal type ("Coil" or "Pulsed") and pull-up state as text.
        /// </summary>
        private static void AddDigitalProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.ChannelNumber >= 1 &&
                                channel.ChannelNumber <= 12)
            {

                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.AnemSignalType.Description(),
                    Value = channel.Coil ? "Coil" : "Pulsed",
                    ValueType = typeof(string)
                });
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.AnemPullup.Description(),
                    Value = channel.Pullup ? "Enabled" : "Disabled",
                    ValueType = typeof(string)
                });

                // Only channels 8 and 9 get the high-speed setting, taken from FastFilter.
                if (channel.ChannelNumber == 8 ||
                                    channel.ChannelNumber == 9)
                {
                    channelSection.Properties.Add(new IniFileProperty()
                    {
                        Name = IniChannelPropsEnum.AnemHighSpeed.Description(),
                        Value = channel.FastFilter ? "Enabled" : "Disabled",
                        ValueType = typeof(string)
                    });
                }
            }
        }

        /// <summary>
        /// Adds the SCM type for channels 20 through 26 inclusive, except those of Temperature
        /// channel type.
        /// </summary>
        private static void AddScmProperties(ChannelRates channel, IniFileSection channelSection)
        {
            if (channel.ChannelNumber >= 20 &&
                    channel.ChannelNumber <= 26 &&
                    channel.ChannelType != SVChannelType.Temperature)
            {
                channelSection.Properties.Add(new IniFileProperty()
                {
                    Name = IniChannelPropsEnum.SCM.Description(),
                    Value = channel.SCMType.ConvertFromSVSCMTYPE(),
                    ValueType = typeof(SVSCMTYPE)
                });
            }
        }
    }
}
