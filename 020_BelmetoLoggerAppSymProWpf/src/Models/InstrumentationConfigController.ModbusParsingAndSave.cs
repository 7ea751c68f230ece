/*
 * Reads the Modbus settings of an ini section into a Modbus view model, and writes the instrument
 * configuration out to a file. Each Parse method looks up one property by its enum description
 * and, if the property is absent, does nothing. Otherwise it either sets the matching view model
 * CurrentValue or appends a message to errList. After a rejected value, the view model keeps
 * whatever value it held before. SaveSettingsFile runs under the invariant culture: it first
 * pushes the descriptor and channel data into InstrumentConfig, then saves it, then restores the
 * caller's culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using static Belmeto.SymProCommon.Enums;

using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using System.Reflection;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Newtonsoft.Json;
using Belmeto.LoggerApp.SymPro.Interfaces;
using System.Windows.Interop;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	public partial class InstrumentationConfigController
	{
        /// <summary>
        /// Accepts "On" or "Off" case-insensitively, with whitespace removed, so " ON " becomes
        /// "on" and sets true; an empty value counts as Off.
        /// </summary>
        private void ParseEnableModbus(IniFileSection iPackModbus, BaseModbusViewModel modbusVM, List<string> errList, List<string> warningList)
        {
            var enableModbusProp = iPackModbus.Properties.GetProperty(IniIPackModbusPropsEnum.EnableModbus.Description());
            if (enableModbusProp != null)
            {
                // Comparison runs on the stripped, lowered text, but the error message below
                // quotes the raw Value so the user sees what they actually typed.
                var val = enableModbusProp.Value.StripAllWhiteSpace().ToLowerInvariant();
                if (val == "on")
                {
                    modbusVM.EnableModbus.CurrentValue = true;
                }
                else if (val == "off" || string.IsNullOrEmpty(val))
                {
                    modbusVM.EnableModbus.CurrentValue = false;
                }
                else
                {
                    // An unrecognised value such as "yes" leaves EnableModbus unchanged and is
                    // reported as an error rather than guessed.
                    errList.Add("The value in Section: " + IniSectionEnum.IPackModbus.Description() +
                        ", Property: " + IniIPackModbusPropsEnum.EnableModbus.Description() + " Value: \"" + enableModbusProp.Value +
                        "\" must be \"On\" or \"Off\". The value has not been imported.");
                }
            }
        }

        /// <summary>
        /// An empty value is skipped silently, while a present value must parse and fall in 0 to
        /// 255 inclusive.
        /// </summary>
        private void ParseModbusSlaveAddress(IniFileSection iPackModbus, BaseModbusViewModel modbusVM, List<string> errList, List<string> warningList)
        {
            var slaveAddressProp = iPackModbus.Properties.GetProperty(IniIPackModbusPropsEnum.ModbusSlaveAddress.Description());
            if (slaveAddressProp != null)
            {
                if (!string.IsNullOrEmpty(slaveAddressProp.Value))
                {
                    int slaveAddress = 0;
                    // TryParse leaves the value at 0 on failure, so a non-numeric entry such as
                    // "abc" is rejected by checking its result together with the range.
                    bool slaveAddressParsed = Int32.TryParse(slaveAddressProp.Value, out slaveAddress);

                    // A number such as "300" parses but fails the range test, so it is reported
                    // and not imported.
                    if (slaveAddressParsed && slaveAddress >= 0 && slaveAddress <= 255)
                    {
                        modbusVM.ModbusSlaveAddress.CurrentValue = slaveAddress;
                    }
                    else
                    {
                        errList.Add("The value in Section: " + IniSectionEnum.IPackModbus.Description() +
                        ", Property: " + IniIPackModbusPropsEnum.ModbusSlaveAddress.Description() + " Value: \"" + slaveAddressProp.Value +
                        "\" must be between \"0\" and \"255\". The value has not been imported.");
                    }
                }
            }
        }
        /// <summary>
        /// Same pattern as the slave address, with an inclusive range of 0 to 65535.
        /// </summary>
        private void ParseModbusPort(IniFileSection iPackModbus, BaseModbusViewModel modbusVM, List<string> errList, List<string> warningList)
        {
            var modbusPortProp = iPackModbus.Properties.GetProperty(IniIPackModbusPropsEnum.ModbusPort.Description());
            if (modbusPortProp != null)
            {
                if (!string.IsNullOrEmpty(modbusPortProp.Value))
                {
                    int modbusPort = 0;
                    // TryParse leaves the value at 0 on failure, so unparsable text such as "80x"
                    // is rejected by checking its result together with the range.
                    bool modbusPortParsed = Int32.TryParse(modbusPortProp.Value, out modbusPort);

                    // "70000" parses but fails the upper bound, and "-1" fails the lower bound;
                    // both end in the error branch.
                    if (modbusPortParsed && modbusPort >= 0 && modbusPort <= 65535)
                    {
                        modbusVM.ModbusPort.CurrentValue = modbusPort;
                    }
                    else
                    {
                        errList.Add("The value in Section: " + IniSectionEnum.IPackModbus.Description() +
                        ", Property: " + IniIPackModbusPropsEnum.ModbusPort.Description() + " Value: \"" + modbusPortProp.Value +
                        "\" must be between \"0\" and \"65535\". The value has not been imported.");
                    }
                }
            }
        }

        /// <summary>
        /// Same On/Off rules as ParseEnableModbus, but the key comes from
        /// IniIPackModbusSecurityPropsEnum and the result goes to UseSecureIP.
        /// </summary>
        private void ParseEnableModbusSecurity(IniFileSection iPackModbus, BaseModbusViewModel modbusVM, List<string> errList, List<string> warningList)
        {
            var useSecurityIpProp = iPackModbus.Properties.GetProperty(IniIPackModbusSecurityPropsEnum.EnableModbusSecurity.Description());
            if (useSecurityIpProp != null)
            {
                var val = useSecurityIpProp.Value.StripAllWhiteSpace().ToLowerInvariant();
                if (val == "on")
                {
                    modbusVM.UseSecureIP.CurrentValue = true;
                }
                else if (val == "off" || string.IsNullOrEmpty(val))
                {
                    modbusVM.UseSecureIP.CurrentValue = false;
                }
                else
                {
                    errList.Add("The value in Section: " + IniSectionEnum.IPackModbus.Description() +
                        ", Property: " + IniIPackModbusSecurityPropsEnum.EnableModbusSecurity.Description() + " Value: \"" + useSecurityIpProp.Value +
                        "\" must be \"On\" or \"Off\". The value has not been imported.");
                }
            }
        }

        /// <summary>
        /// Returns the address only when the validator reports no errors, and otherwise returns an
        /// empty string. When the property exists, the out parameter holds its raw text even if
        /// that text was rejected. This lets a caller tell a missing entry from an invalid one.
        /// </summary>
        private string ParseIpAddress(IniFileSection iPackModbus, BaseModbusViewModel modbusVM, IniIPackModbusSecurityPropsEnum addressNum, out string newParseIpAddressValue, List<string> errList, List<string> warningList)
        {
            var ipAddressProp = iPackModbus.Properties.GetProperty(addressNum.Description());

            // The out parameter must be assigned on every path, so it starts empty for the case
            // where the property is absent.
            newParseIpAddressValue = String.Empty;
            if (ipAddressProp != null)
            {
                newParseIpAddressValue = ipAddressProp.Value;

                IList<string> ipErrs = IPackValidator.Validator.ValidateIpAddress(newParseIpAddressValue, true);
                if (ipErrs.Count > 0)
                {
                    // Adds one message per validator error, and labels each with the address
                    // property's own name, not the section name.
                    errList.AddRange(ipErrs.Select(error => "The value in Section: " + addressNum.Description() +
                        ", " + error + " The value has not been imported."));
                }
                else
                {
                    return newParseIpAddressValue;
                }
            }
            return string.Empty;
        }
        public void SaveSettingsFile(CommonDescriptor loggerDescriptor, CommSettingsDescriptor commSettingsDesc, ChannelRatesCollection channels,
                    IPackDescriptor iPackDescriptor, SVReportingPeriod? reportingPeriod, WiringPanelTypeExtended? wiringPanel, string outputFilePath, bool loggerLoaded,
                    bool commSettingsLoaded, bool channelsLoaded, bool iPackLoaded, IEnumerable<SectionViewModel> sections, ISymPROSite symPROSite)
        {
            // Saves the thread culture so it can be restored. Switching to the invariant culture
            // makes any culture-sensitive formatting during the update and save use invariant
            // rules, for example 1.5 rather than 1,5.
            var oldCi = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;

            try
            {
                // The flag is true if any channel supports extended analog; an empty channel
                // collection gives false.
                var isExtendedAnalogSupported = channels.Any(c => c.IsExtendedAnalogSupported);
                UpdateFileValueFromInstrumentSettings(loggerDescriptor, commSettingsDesc, channels, iPackDescriptor, reportingPeriod, wiringPanel,
                    loggerLoaded, commSettingsLoaded, 
                    channelsLoaded, iPackLoaded, sections, symPROSite, isExtendedAnalogSupported
                    );
                // Save comes after the update so that the written file reflects the values just
                // copied from the descriptors.
                InstrumentConfig.Save(outputFilePath);
            }
            finally
            {
                // Runs in finally so the caller's culture is restored even when the update or the
                // save throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCi;
            }
        }
    }
}
