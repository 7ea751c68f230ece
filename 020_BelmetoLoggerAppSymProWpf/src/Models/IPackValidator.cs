using System;
using System.Collections.Generic;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    ///     Class IPackValidator - methods for validation of iPack input fields
    /// </summary>
    public sealed class IPackValidator
    {        
        // ReSharper disable once MemberCanBePrivate.Global
        /// <summary>
        /// Validates the specified i pack.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <param name="validateDnsFields">if set to <c>true</c> [validate DNS fields].</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        public IList<string> Validate(IPackDescriptor iPack, bool validateDnsFields) 
        {
            // Every check runs and all messages are collected rather than stopping at the first.
            // An empty list means the descriptor is valid.
            var aggregation = new List<string>();
            aggregation.AddRange(ValidatePin(iPack));

            // IP-based modules are checked on their network addressing; all other models are
            // checked on dial-up and APN fields. The DNS servers are checked in both branches, but
            // only when requested.
            if (iPack.Model == IPackModel.IP_BASED)
            {
                if (validateDnsFields)
                { 
                    aggregation.AddRange(ValidateIpAddress(iPack));
                    aggregation.AddRange(ValidateGateway(iPack));
                    aggregation.AddRange(ValidateSubnet(iPack));
                    aggregation.AddRange(ValidatePrimaryDns(iPack));
                    aggregation.AddRange(ValidateSecondaryDns(iPack));
                }
            }
            else
            {
                aggregation.AddRange(ValidateDialString(iPack));
                aggregation.AddRange(ValidateIspUserName(iPack));
                aggregation.AddRange(ValidateIspPassword(iPack));
                aggregation.AddRange(ValidateGsmApn(iPack));

                if (validateDnsFields)
                {
                    aggregation.AddRange(ValidatePrimaryDns(iPack));
                    aggregation.AddRange(ValidateSecondaryDns(iPack));
                }
            }
                 
            return aggregation;
        }

        /// <summary>
        /// Validates the model string.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateModelString(String model)
        {
            IList<string> aggregation = new List<string>();

            try
            {
                // Only whether the conversion throws matters; the converted value is thrown away.
                // A null model also fails here, because Trim throws inside the try.
                model.Trim().ConvertToIPackModel();
            }
            catch
            {
                aggregation.Add(
                    "Property: " + IniIPackNetworkPropsEnum.iPackModel.Description()
                    + ", Value: \"" + model + "\" is in the wrong format.");
            }
                     
            return aggregation;
        }

        // Validates the ISP user name.
        /// <summary>
        /// Validates the ISP user name.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateIspUserName(IPackDescriptor iPack) 
        {
            return ValidateIspUserName(iPack.IspUsername);
        }
 
        /// <summary>
        /// Validates the ISP user name.
        /// </summary>
        /// <param name="ispUserName">Name of the ISP user.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateIspUserName(String ispUserName)
        {
            IList<string> aggregation = new List<string>();
            if (!String.IsNullOrWhiteSpace(ispUserName))
            {
                // Null or blank is accepted as not set. The length is measured after trimming,
                // while the message quotes the untrimmed input.
                if (ispUserName.Trim().Length > 64)
                {
                    aggregation.Add(
                        "Property: " + IniIPackNetworkPropsEnum.IspUserName.Description() + ", Value: \"" + ispUserName +
                        "\" must be " + 64 + " characters or less.");
                }
            }
            return aggregation;
        }

        // Validates the ISP password.
        /// <summary>
        /// Validates the ISP password.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateIspPassword(IPackDescriptor iPack)
        {
            return ValidateIspPassword(iPack.IspPassword);
        }

        /// <summary>
        /// Validates the ISP password.
        /// </summary>
        /// <param name="ispPassword">The ISP password.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateIspPassword(String ispPassword)
        {
            IList<string> aggregation = new List<string>();
            if (!String.IsNullOrWhiteSpace(ispPassword))
            {
                if (ispPassword.Trim().Length > 64)
                {
                    aggregation.Add(
                        "Property: " + IniIPackNetworkPropsEnum.IspPassword.Description() + ", Value: \"" + ispPassword +
                        "\" must be " + 64 + " characters or less.");
                }
            }
            return aggregation;
        }

        // Validates the GSM apn.
        /// <summary>
        /// Validates the GSM apn.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateGsmApn(IPackDescriptor iPack)
        {
            return ValidateGsmApn(iPack.GsmApn);
        }

        /// <summary>
        /// Validates the GSM apn.
        /// </summary>
        /// <param name="gsmApn">The GSM apn.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateGsmApn(String gsmApn)
        {
            IList<string> aggregation = new List<string>();
            if (!String.IsNullOrWhiteSpace(gsmApn))
            {
                if (gsmApn.Trim().Length > 64)
                {
                    aggregation.Add(
                        "Property: " + IniIPackNetworkPropsEnum.GsmApn.Description() + ", Value: \"" + gsmApn + "\" must be " +
                        64 + " characters or less.");
                }
            }
            return aggregation;
        }

        // Validates the pin.
        /// <summary>
        /// Validates the pin.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidatePin(IPackDescriptor iPack)
        {
            return ValidatePin(iPack.Pin);
        }

        /// <summary>
        /// Validates the pin.
        /// </summary>
        /// <param name="pin">The pin.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidatePin(String pin)
        {
            IList<string> aggregation = new List<string>();
            if (!String.IsNullOrWhiteSpace(pin))
            {
                // The PIN limit is 16 characters, shorter than the 64 allowed for the other
                // credential fields.
                if (pin.Trim().Length > 16)
                {
                    aggregation.Add(
                        "Property: " + IniIPackNetworkPropsEnum.Pin.Description() + ", Value: \"" + pin + "\" must be " +
                        16 + " characters or less.");
                }
            }
            return aggregation;
        }

        // Validates the dial string.
        /// <summary>
        /// Validates the dial string.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateDialString(IPackDescriptor iPack)
        {
            return ValidateDialString(iPack.DialString);
        }

        // Validates the dial string.
        /// <summary>
        /// Validates the dial string.
        /// </summary>
        /// <param name="dialString">The dial string.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateDialString(String dialString)
        {
            IList<string> aggregation = new List<string>();

            // An empty or null dial string is an error, but a whitespace-only string passes both
            // branches and yields no message.
            if (String.IsNullOrEmpty(dialString))
            {
                aggregation.Add(
                    "Property: " + IniIPackNetworkPropsEnum.DialString.Description() + ", Value: \"" + dialString +
                    "\" cannot be empty.");
            }
            else if (!String.IsNullOrWhiteSpace(dialString))
            {
                if (dialString.Trim().Length > 96)
                {
                    aggregation.Add(
                        "Property: " + IniIPackNetworkPropsEnum.DialString.Description() + ", Value: \"" + dialString +
                        "\" must be " + 96 + " characters or less.");
                }
            }
            return aggregation;
        }

        // Validates the ip address.
        /// <summary>
        /// Validates the ip address.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        private IList<string> ValidateIpAddress(IPackDescriptor iPack)
        {
            return ValidateIpAddress(iPack.IPAddress);
        }

        /// <summary>
        /// Validates the ip address.
        /// </summary>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="isWhitespaceValid">if set to <c>true</c> [is whitespace valid].</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateIpAddress(String ipAddress, Boolean isWhitespaceValid = false)
        {
            IList<string> aggregation = new List<string>();

            // A blank address is accepted only when the caller sets this flag. Otherwise a blank
            // address is an error.
            if (isWhitespaceValid && String.IsNullOrWhiteSpace(ipAddress))
            {
                return aggregation;
            }

            if ((String.IsNullOrWhiteSpace(ipAddress) || ipAddress.Trim().Length > 16 || !ipAddress.IsValidIPAddress()))
            {
                aggregation.Add("Property: " + IniIPackNetworkPropsEnum.IPAddress.Description() + ", Value: \"" +
                                ipAddress + "\" must be a valid IP Address.");
            }

            return aggregation;

        }

        // Validates the primary DNS.
        /// <summary>
        /// Validates the primary DNS.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidatePrimaryDns(IPackDescriptor iPack) 
        {
            return ValidatePrimaryDns(iPack.PrimaryDNSServer);
        }
 
        /// <summary>
        /// Validates the primary DNS.
        /// </summary>
        /// <param name="primaryDns">The primary DNS.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidatePrimaryDns(String primaryDns)
        {
            IList<string> aggregation = new List<string>();

            // Either an IP address or a URL is accepted, but the 16-character cap applies to URLs
            // too, so longer host names fail.
            if (String.IsNullOrWhiteSpace(primaryDns) || primaryDns.Trim().Length > 16 || (!primaryDns.Trim().IsValidIPAddress() && !primaryDns.Trim().IsValidURL()))
            {
                aggregation.Add("Property: " + IniIPackNetworkPropsEnum.PrimaryDNS.Description() + ", Value: \"" +
                                primaryDns + "\" must be a valid IP Address or URL and  " + 16 + " characters or less.");
            }

            return aggregation;
        }

        // Validates the secondary DNS.
        /// <summary>
        /// Validates the secondary DNS.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateSecondaryDns(IPackDescriptor iPack)
        {
            return ValidateSecondaryDns(iPack.SecondaryDNSServer);
        }
 
        /// <summary>
        /// Validates the secondary DNS.
        /// </summary>
        /// <param name="secondaryDns">The secondary DNS.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateSecondaryDns(String secondaryDns)
        {
            IList<string> aggregation = new List<string>();

            if (String.IsNullOrWhiteSpace(secondaryDns) || secondaryDns.Trim().Length > 16 || (!secondaryDns.Trim().IsValidIPAddress() && !secondaryDns.Trim().IsValidURL()))
            {
                aggregation.Add("Property: " + IniIPackNetworkPropsEnum.SecondaryDNS.Description() + ", Value: \"" +
                                secondaryDns + "\" must be a valid IP Address or URL and  " + 16 + " characters or less.");
            }

            return aggregation;
        }

        // Validates the gateway.
        /// <summary>
        /// Validates the gateway.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateGateway(IPackDescriptor iPack)
        {
            return ValidateGateway(iPack.Gateway);
        }
 
        /// <summary>
        /// Validates the gateway.
        /// </summary>
        /// <param name="gateway">The gateway.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateGateway(String gateway)
        {
            IList<string> aggregation = new List<string>();

            // The length check runs only on non-blank input, but the address check always runs, so
            // a blank gateway is reported as invalid.
            if ((!String.IsNullOrWhiteSpace(gateway) && gateway.Trim().Length > 16) || !gateway.IsValidIPAddress())
            {
                aggregation.Add("Property: " + IniIPackNetworkPropsEnum.Gateway.Description() + ", Value: \"" + gateway +
                                "\" must be a valid IP Address.");
            }

            return aggregation;
        }

        // Validates the subnet.
        /// <summary>
        /// Validates the subnet.
        /// </summary>
        /// <param name="iPack">The i pack.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        // ReSharper disable once MemberCanBePrivate.Global
        private IList<string> ValidateSubnet(IPackDescriptor iPack)
        {
            return ValidateSubnet(iPack.SubnetMask);
        }
 
        /// <summary>
        /// Validates the subnet.
        /// </summary>
        /// <param name="subnet">The subnet.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateSubnet(String subnet)
        {
            IList<string> aggregation = new List<string>();

            if ((!String.IsNullOrWhiteSpace(subnet) && subnet.Trim().Length > 16) || !subnet.IsValidIPAddress())
            {
                aggregation.Add("Property: " + IniIPackNetworkPropsEnum.Subnet.Description() + ", Value: \"" + subnet +
                                "\" must be a valid IP Address.");
            }

            return aggregation;
        }

        /// <summary>
        /// Validates the enable DHCP.
        /// </summary>
        /// <param name="enableDns">The enable DNS.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateEnableDhcp(String enableDns)
        {
            IList<string> aggregation = new List<string>();

            // The comparison is case-sensitive, so "on" fails. Blank input is accepted as not set.
            if (!String.IsNullOrWhiteSpace(enableDns) && enableDns.Trim() != "On" && enableDns.Trim() != "Off")
            {
                aggregation.Add(
                    "Property: " + IniIPackNetworkPropsEnum.EnableDHCP.Description() + ", Value: \"" + enableDns +
                    "\". Valid values are \"On\" or \"Off\".");
            }

            return aggregation;
        }

        /// <summary>
        /// Validates the bgan.
        /// </summary>
        /// <param name="bgan">The bgan.</param>
        /// <returns>IList&lt;System.String&gt;.</returns>
        public IList<string> ValidateBgan(String bgan)
        {
            IList<string> aggregation = new List<string>();

            if (!String.IsNullOrWhiteSpace(bgan) && bgan.Trim() != "On" && bgan.Trim() != "Off")
            {
                aggregation.Add(
                    "Property: " + IniIPackNetworkPropsEnum.BGAN.Description() + ", Value: \"" + bgan +
                    "\". Valid values are \"On\" or \"Off\".");
            }

            return aggregation;
        }

        #region Singleton Pattern
        /// <summary>
        /// The constructor is private; use Validator. The Lazy instance is created on first access
        /// in a thread-safe way.
        /// </summary>
        private IPackValidator() { }
        static readonly Lazy<IPackValidator> Instance = new Lazy<IPackValidator>(() => new IPackValidator());
        // ReSharper disable once ConvertPropertyToExpressionBody
        // ReSharper disable once MemberCanBePrivate.Global
        /// <summary>
        /// Gets the validator.
        /// </summary>
        /// <value>The validator.</value>
        public static IPackValidator Validator { get { return Instance.Value; } }
        #endregion Singleton Pattern


    }
}
