/*
 * Checks imported channel settings against per-range rules and copies an iPack network INI section
 * into an iPack view model. Each channel check tests only its own range of channel numbers: it
 * adds messages to errList and returns true when the data type or excitation breaks that range's
 * rules, and returns false for channels outside its range, so a caller can run every check on any
 * channel. SetAndValidateIPackNetwork refuses the import while the modem is connected. Otherwise
 * it runs the parsers in a fixed order, model first. Each parser reads one property, validates it
 * with IPackValidator and writes it to the view model; it logs errors instead on invalid input, or
 * a warning when the current model does not use the value.
 */
using Belmeto.Common;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// This class contains methods that are supportive of the controller logic used on the Instrumentation Configuration for programming of a Pro logger.
    /// </summary>
    public partial class InstrumentationConfigController
    {
        /// <summary>
        /// Check that channels 1 - 12 are an Anemometer or a Totalizer data type.
        /// </summary>
        /// <returns>True if an error otherwise false</returns>
        private bool Channel1to12Check(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList)
        {
            bool error = false;
            // Any channel outside 1–12 falls through and returns false. For example, channel 5
            // with a Generic data type adds one error and returns true, while channel 13 with the
            // same type returns false here.
            if (channelNum >= 1 && channelNum <= 12 && appChannel.DataType != SVDataType.Anem && appChannel.DataType != SVDataType.Totalizer)
            {
                error = true;
                errList.Add("Channel: " + channel.Name + " must be either an Anemometer or a Totalizer. The channel has not been imported.");
            }
            return error;
        }

        /// <summary>
        /// Check the correct excitation and data type for Channels 13-15
        /// </summary>
        /// <returns>True if an error otherwise false</returns>
        private bool Channel13to15Check(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList)
        {
            bool error = false;

            // Bounds are exclusive, so this covers 13, 14 and 15 only. Because the rules below
            // form an else-if chain, at most one message is added per channel. A channel with a
            // wrong data type and a wrong excitation reports only the data type.
            if (channelNum > 12 && channelNum < 16)
            {
                if (appChannel.DataType != SVDataType.Generic && appChannel.DataType != SVDataType.Simple && !appChannel.DataType.IsAnyVane())
                {
                    // Wind vane types are accepted here through IsAnyVane, so any vane variant
                    // passes, not only a single vane type.
                    error = true;
                    errList.Add("Channel: " + channel.Name + " must be an Analog, Wind Vane, or Analog Simple. The channel has not been imported.");
                }
                else if (appChannel.ExcitationMode == SVChannelExcitationMode.On && appChannel.Excitation != SVChannelExcitation.Exc_5V0)
                {
                    // The Constant On mode is tested before the general voltage rule. On with 2.5V
                    // therefore fails here with the 5V-only message and never reaches the next
                    // branch.
                    error = true;
                    errList.Add("Channel: " + channel.Name + " only supports 5V excitation for the Constant On excitation mode. The channel has not been imported.");
                }
                else if (appChannel.Excitation != SVChannelExcitation.Exc_5V0 && appChannel.Excitation != SVChannelExcitation.Exc_2V5)
                {
                    // Reached only when the mode is not On or the voltage is already 5V. Any
                    // non-On mode accepts either 5V or 2.5V; every other voltage is an error.
                    error = true;
                    errList.Add("Channel: " + channel.Name + " only supports 5V and 2.5V excitation. The channel has not been imported.");
                }
            }

            return error;
        }

        /// <summary>
        /// Ensure that excitation and data type meet the requirements for iPack channels 16-19
        /// </summary>
        /// <returns>True if an error otherwise false</returns>
        internal bool Channel16to19Check(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList)
        {
            bool error = false;

            // Unlike channels 13–15, the data-type rule and the excitation rule here are
            // independent ifs. A single channel can add two messages to errList, and error stays
            // true once either rule sets it.
            if (channelNum >= 16 && channelNum <= 19)
            {
                // verify that all Analog Simple Analog and iPack support of Wind Vane config
                if (appChannel.IsExtendedAnalogSupported)
                {
                    // With extended analog support, ExtendedWindVane is the only vane type
                    // accepted. Other vane types that IsAnyVane would match still fail this test.
                    if (appChannel.DataType != SVDataType.Generic && appChannel.DataType != SVDataType.Simple && appChannel.DataType != SVDataType.ExtendedWindVane)
                    {
                        error = true;
                        errList.Add("Channel: " + channel.Name + " must be an Analog or Analog Simple or Vane. The channel has not been imported.");
                    }
                }
                else // Extended analog are not supported
                {
                    // Without extended analog support only Generic and Simple pass, so
                    // ExtendedWindVane is rejected for these channels.
                    if (appChannel.DataType != SVDataType.Generic && appChannel.DataType != SVDataType.Simple)
                    {
                        error = true;
                        errList.Add("Channel: " + channel.Name + " must be an Analog or Analog Simple. The channel has not been imported.");
                    }
                }

                // Only 5 V and 12 V excitation supported for iPack Analog channels
                if (appChannel.Excitation != SVChannelExcitation.Exc_5V0 && appChannel.Excitation != SVChannelExcitation.ExcBatt)
                {
                    // ExcBatt is the setting reported to the user as 12V, so a channel set to 2.5V
                    // or 0V lands here whatever its data type.
                    error = true;
                    errList.Add("Channel: " + channel.Name + " only supports 5V and 12V excitation. The channel has not been imported.");
                }
            }

            return error;
        }

        /// <summary>
        /// Channels 20 - 26 must be an Analog, Analog Simple, Extended Analog or a Vane type.
        /// Channels 20 and greater have no excitation mode and no excitation voltage
        /// </summary>
        /// <returns>True if an error otherwise false</returns>
        private bool Channel20to26Check(IniFileSection channel, ChannelRates appChannel, int channelNum, List<string> errList, List<string> warningList)
        {
            bool error = false;
            // All three rules are independent, so a channel with a bad type, a non-Off mode and a
            // non-zero voltage adds three messages. The excitation fields must sit at Off and
            // Exc_0V0, or the import fails.
            if (channelNum >= 20 && channelNum <= 26)
            {
                // This range also accepts ExtendedAnalog, which channels 13–15 reject. The message
                // text does not mention extended analog.
                if (appChannel.DataType != SVDataType.Generic && appChannel.DataType != SVDataType.Simple && !appChannel.DataType.IsAnyVane() && appChannel.DataType != SVDataType.ExtendedAnalog)
                {
                    error = true;
                    errList.Add("Channel: " + channel.Name + " must be an Analog, Wind Vane, or Analog Simple. The channel has not been imported.");
                }

                if (appChannel.ExcitationMode != SVChannelExcitationMode.Off)
                {
                    error = true;
                    errList.Add("Channel: " + channel.Name + " does not use the Excitation Mode setting. The channel has not been imported.");
                }

                if (appChannel.Excitation != SVChannelExcitation.Exc_0V0)
                {
                    error = true;
                    errList.Add("Channel: " + channel.Name + " does not use the Excitation Voltage setting. The channel has not been imported.");
                }
            }

            return error;
        }

        /// <summary>
        /// Set the iPack Network section IniFileSection values to the corresponding view model attached to the iPack view.
        /// </summary>
        private void SetAndValidateIPackNetwork(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            // All three conditions must hold to block the import: modem connected, advanced mode
            // off, and a primary connection type other than None. When blocked, nothing in the
            // section is read and the view model is left as it was.
            if (iPackVM.IPack.IsModemConnected() && !iPackVM.IPackAdvancedMode && iPackVM.SymPROSite.ConnectedDevices.PrimaryConnectionType != ConnectionProtocol.None)
            {
                errList.Add("Cannot import iPack values while the iPack modem is in a connected state.");
                return;
            }

            // We are making sure to import in a certain order .. Settings Model before other settings
            ParseIPackNetworkModel(iPackNetwork, iPackVM, errList, warningList);
            // The parsers return nothing and only append to the shared lists, so an invalid value
            // in one property does not stop the ones after it. Later parsers branch on
            // iPackVM.IPack.Model to decide whether each value applies.
            ParseIPackNetworkIspUserName(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkIspPassword(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkGsmApn(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkPin(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkDialString(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkEnableDhcp(iPackNetwork, iPackVM, errList, warningList);
            ParseIPackNetworkBgan(iPackNetwork, iPackVM, errList, warningList);

            // EnableDHCP was just set from the file at this point if the file's value passed
            // validation. The static address fields are parsed only when DHCP is off, or when the
            // view model is neither an IPackAccess nor an IPackAccessWithModem. An ACCESS unit
            // with DHCP on therefore skips them silently, with no warnings even if they are
            // present.
            if ((bool)iPackVM.EnableDHCP.CurrentValue == false || (!iPackVM.IsIPackAccess && !iPackVM.IsIPackAccessWithModem))
            {
                ParseIPackNetworkIpAddress(iPackNetwork, iPackVM, errList, warningList);
                ParseIPackNetworkPrimaryDns(iPackNetwork, iPackVM, errList, warningList);
                ParseIPackNetworkSecondaryDns(iPackNetwork, iPackVM, errList, warningList);
                ParseIPackNetworkGateway(iPackNetwork, iPackVM, errList, warningList);
                ParseIPackNetworkSubnet(iPackNetwork, iPackVM, errList, warningList);
            }            
        }

        internal void ParseIPackNetworkModel(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            // Verify that the Model is always used and valid
            var modelProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.iPackModel.Description());
            // When the property is absent, the model selection is reset to the None entry instead
            // of being left unchanged.
            if (modelProp != null)
            {
                // The raw value is validated as written. Only after it passes is it trimmed and
                // converted, so the conversion below sees a value the validator accepted.
                var errors = IPackValidator.Validator.ValidateModelString(modelProp.Value);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    // On any model error the previous selection is kept and no fallback to None
                    // happens.
                    return;
                }

                // First throws if no list entry matches the converted model. This relies on every
                // model the validator accepts having an entry in IPackModelList.
                iPackVM.SelectedIPackModel.CurrentValue = iPackVM.IPackModelList.First(m => (IPackModel)m.Value == modelProp.Value.Trim().ConvertToIPackModel());
            }
            else
            {
                // Missing the Required Model
                iPackVM.SelectedIPackModel.CurrentValue = iPackVM.IPackModelList.First(m => (IPackModel)m.Value == IPackModel.None);
            }
        }

        internal void ParseIPackNetworkIspUserName(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var userNameProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.IspUserName.Description());
            // The user name applies to every model except iPackACCESS. For iPackACCESS a present
            // value is ignored with a warning, and an absent value adds nothing.
            if (userNameProp != null && iPackVM.IPack.Model != IPackModel.iPackACCESS)
            {
                // The value is passed to the validator and stored exactly as read, without
                // trimming.
                var userName = userNameProp.Value;
                var errors = IPackValidator.Validator.ValidateIspUserName(userName);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Written only after validation succeeds, so a rejected value leaves the previous
                // user name in place.
                iPackVM.IspUsername.CurrentValue = userName;
            }
            else if (userNameProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.IspUserName.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkIspPassword(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var passwordProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.IspPassword.Description());
            // Same rule as the user name: every model except iPackACCESS uses the password, and a
            // value supplied for ACCESS only produces a warning.
            if (passwordProp != null && iPackVM.IPack.Model != IPackModel.iPackACCESS)
            {
                var password = passwordProp.Value;
                var errors = IPackValidator.Validator.ValidateIspPassword(password);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // A failed validation returns before this line, so the old password stays in the
                // view model.
                iPackVM.IspPassword.CurrentValue = password;
            }
            else if (passwordProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.IspPassword.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkGsmApn(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var internetPathProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.GsmApn.Description());
            // The APN is skipped for four models: iPackACCESS, iPackGPSIridium, iPackGPSCDMA and
            // BaseStationIsat. For any of these, a present value yields a warning naming the
            // model's UI string.
            if (internetPathProp != null && iPackVM.IPack.Model != IPackModel.iPackACCESS && iPackVM.IPack.Model != IPackModel.iPackGPSIridium && iPackVM.IPack.Model != IPackModel.iPackGPSCDMA && iPackVM.IPack.Model != IPackModel.BaseStationIsat)
            {
                var internetPath = internetPathProp.Value;
                var errors = IPackValidator.Validator.ValidateGsmApn(internetPath);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Stored unchanged after validation. An invalid APN leaves the previous value.
                iPackVM.GsmApn.CurrentValue = internetPath;
            }
            else if (internetPathProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.GsmApn.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkPin(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var pinNumberProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.Pin.Description());
            // The PIN excludes the same models as the APN except BaseStationIsat. A
            // BaseStationIsat unit therefore accepts a PIN but not an APN.
            if (pinNumberProp != null && iPackVM.IPack.Model != IPackModel.iPackACCESS && iPackVM.IPack.Model != IPackModel.iPackGPSIridium && iPackVM.IPack.Model != IPackModel.iPackGPSCDMA)
            {
                var pinNumber = pinNumberProp.Value;
                var errors = IPackValidator.Validator.ValidatePin(pinNumber);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Assigned only when ValidatePin returned no errors.
                iPackVM.Pin.CurrentValue = pinNumber;
            }
            else if (pinNumberProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.Pin.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkDialString(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var dialStringProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.DialString.Description());
            // The dial string is excluded only for iPackACCESS, like the ISP credentials.
            if (dialStringProp != null && iPackVM.IPack.Model != IPackModel.iPackACCESS)
            {
                var dialString = dialStringProp.Value;
                var errors = IPackValidator.Validator.ValidateDialString(dialString);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Assigned only when ValidateDialString returned no errors; otherwise the old
                // value remains.
                iPackVM.DialString.CurrentValue = dialString;
            }
            else if (dialStringProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.DialString.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkIpAddress(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var ipAddressProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.IPAddress.Description());
            // The model test here is reversed from the modem fields: the address applies only when
            // IsModelAccess is true for the unit's model. For any other model, a present value
            // becomes a warning.
            if (ipAddressProp != null && BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                var ipAddress = ipAddressProp.Value;
                var errors = IPackValidator.Validator.ValidateIpAddress(ipAddress, false);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Reached only for access models with a value that passed validation.
                iPackVM.IPAddress.CurrentValue = ipAddress;
            }
            else if (ipAddressProp != null)
            {
                // This warning is reachable only when the caller got past its DHCP test, for
                // example a non-access model, whose view model is not an access type.
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.IPAddress.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkPrimaryDns(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var primaryDnsProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.PrimaryDNS.Description());
            // There is no model test, so the primary DNS is taken for any model and never produces
            // a "not used" warning.
            if (primaryDnsProp != null)
            {
                var primaryDns = primaryDnsProp.Value;
                var errors = IPackValidator.Validator.ValidatePrimaryDns(primaryDns);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Assigned only when ValidatePrimaryDns returned no errors.
                iPackVM.PrimaryDNSServer.CurrentValue = primaryDns;
            }
        }

        internal void ParseIPackNetworkSecondaryDns(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var secondaryDnsProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.SecondaryDNS.Description());
            // Like the primary DNS, this applies to every model and is rejected only by its own
            // validator.
            if (secondaryDnsProp != null)
            {
                var secondaryDns = secondaryDnsProp.Value;
                var errors = IPackValidator.Validator.ValidateSecondaryDns(secondaryDns);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Assigned only when ValidateSecondaryDns returned no errors.
                iPackVM.SecondaryDNSServer.CurrentValue = secondaryDns;
            }
        }

        internal void ParseIPackNetworkGateway(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var gatewayProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.Gateway.Description());
            // The gateway follows the IP address rule: it is applied only for models that
            // IsModelAccess accepts, and is reported as unused otherwise.
            if (gatewayProp != null && BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                var gateway = gatewayProp.Value;
                var errors = IPackValidator.Validator.ValidateGateway(gateway);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Reached only for an access model with a gateway that passed validation.
                iPackVM.Gateway.CurrentValue = gateway;
            }
            else if (gatewayProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.Gateway.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }

        internal void ParseIPackNetworkSubnet(IniFileSection iPackNetwork, BaseIPackViewModel iPackVM, List<String> errList, List<String> warningList)
        {
            var subnetProp = iPackNetwork.Properties.GetProperty(IniIPackNetworkPropsEnum.Subnet.Description());
            // The subnet mask uses the same access-model rule as the IP address and gateway.
            if (subnetProp != null && BaseIPackViewModel.IsModelAccess(iPackVM.IPack.Model))
            {
                var subnet = subnetProp.Value;
                var errors = IPackValidator.Validator.ValidateSubnet(subnet);
                if (errors.Count > 0)
                {
                    // Add in the Section and Error Description and add to the errList
                    errList.AddRange(errors.Select(error => $"The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {error} The value has not been imported."));
                    return;
                }

                // Written only after ValidateSubnet returns no errors, so a bad mask leaves the
                // previous one in the view model.
                iPackVM.SubnetMask.CurrentValue = subnet;
            }
            else if (subnetProp != null)
            {
                // Not used in this case
                warningList.Add($"Warning: The value in Section: {IniSectionEnum.IPackNetwork.Description()}, {IniIPackNetworkPropsEnum.Subnet.Description()}, is not used for {App.GetUIString(iPackVM.IPack.Model.GetResourceKeyID(), false)} models. The value has not been imported.");
            }
        }
    }
}
