/*
 * Checks channel settings and returns a list of readable error messages, where an empty list means
 * the value passed. Each field has a public check on a raw value, and the fields of ChannelRates
 * also have an internal overload that pulls that field out; Validate runs eight of those and joins
 * their results. Numeric checks accept null and test inclusive bounds, text checks compare trimmed
 * length to a maximum, and an enumerated string passes when its conversion method does not throw.
 * The Trim methods report overlong text and shorten it through a ref argument instead of only
 * rejecting it.
 */
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.SymProCommon;
using System;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// validator class that validates all channel rate fields
    /// </summary>
    public sealed class ChannelRatesValidator
    {
        /// <summary>
        /// Internal, so code outside this assembly reaches the class only through the shared
        /// Validator instance; the class has no instance fields, so any two instances behave the
        /// same.
        /// </summary>
        internal ChannelRatesValidator() {}
        
        /// <summary>
        /// Lazy&lt;T&gt; builds the instance on the first read of Validator, and its default mode
        /// lets only one thread run the factory when several threads read it at once.
        /// </summary>
        private static readonly Lazy<ChannelRatesValidator> lazy = new Lazy<ChannelRatesValidator>(() => new ChannelRatesValidator());
        
        public static ChannelRatesValidator Validator
        {
            get { return lazy.Value; }
        }

        /// <summary>
        /// validates everything is fine with the channel rates before sending
        /// to the logger to save.
        /// </summary>
        internal IList<string> Validate(ChannelRates e)
        {
            // Messages are appended in the order of these calls, so bearing errors come first and
            // mounting-angle errors last. Every check runs even after an earlier one fails, so the
            // caller gets all problems at once.
            var errors = new List<string>();
            errors.AddRange(ValidateBoomBearing(e));
            errors.AddRange(ValidateDescription(e));
            errors.AddRange(ValidateHeight(e));
            errors.AddRange(ValidateSerialNumber(e));
            errors.AddRange(ValidateUnits(e));
            errors.AddRange(ValidateVaneDeadBandNE(e));
            errors.AddRange(ValidateVaneDeadBandNW(e));
            errors.AddRange(ValidateVaneMountingAngle(e));
            return errors;
        }

        public IList<string> ValidateModeString(string mode)
        {
            IList<string> errors = new List<string>();
            try
            {
                // The converted value is thrown away; the call only tests whether the trimmed text
                // is a recognised mode. Any exception becomes one fixed message that quotes the
                // input as given, untrimmed.
                mode.Trim().ConvertToSVDataMode();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Mode.Description() + Localization.ValidateException_MustBe + mode + Localization.ValidateException_For6RateChannelsMustBeRealNoSignDisplayEngSigned);
            }
            return errors;
        }

        public IList<string> ValidateTypeString(string type, bool supportsExtendedAnalog)
        {
            IList<string> errors = new List<string>();
            try
            {
                type.Trim().ConvertToSVDataType(supportsExtendedAnalog);
            }
            catch (Exception e)
            {
                // Unlike the other string checks, this reports the exception's own message, so the
                // wording comes from the conversion method and can depend on
                // supportsExtendedAnalog.
                errors.Add(e.Message);
            }
            return errors;
        }

        internal IList<string> ValidateDescription(ChannelRates e)
        {
            // Each ChannelRates overload forwards one field to the public check of the same name,
            // so Validate and callers holding a raw value share one set of limits.
            return ValidateDescription(e.Description);
        }

        public IList<string> ValidateDescription(string desc)
        {
            IList<string> errors = new List<string>();
            // Length is counted after trimming, so outer spaces are free: "  Tower A  " counts as
            // 7 characters and passes, while 21 non-space characters fail.
            if (desc.Trim().Length > 20)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Description.Description() + Localization.ValidateException_MustBe + desc + Localization.ValidateException_ExceedMaxLength + 20 + Localization.ValidateException_CharactersInLength);
            }
            return errors;
        }

        public IList<string> TrimDescription(ref string desc)
        {
            IList<string> errors = new List<string>();
            // Null or whitespace-only text reports nothing and is left as is, and text within the
            // limit is also left unchanged and untrimmed; only overlong text is both reported and
            // rewritten.
            if (!string.IsNullOrWhiteSpace(desc) && desc.Trim().Length > 20)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Description.Description() + Localization.ValidateException_MustBe + desc + Localization.ValidateException_ExceedMaxLength + 20 + Localization.ValidateException_CharactersInLength_SymPro);
                // Keeps the first 20 characters of the trimmed text: two spaces followed by 23
                // letters become the first 20 of those letters, so the caller gets a shortened
                // value together with the message.
                desc = desc.Trim().Substring(0, 20);
            }
            return errors;
        }

        internal IList<string> ValidateSerialNumber(ChannelRates e)
        {
            return ValidateSerialNumber(e.SerialNum);
        }

        public IList<string> ValidateSerialNumber(string serialNum)
        {
            IList<string> errors = new List<string>();
            // Uses the same trimmed-length rule as the description, with a 15-character limit.
            if (serialNum.Trim().Length > 15)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.SerialNumber.Description() + Localization.ValidateException_MustBe + serialNum + Localization.ValidateException_ExceedMaxLength + 15 + Localization.ValidateException_CharactersInLength);
            }
            return errors;
        }

        public IList<string> TrimSerialNumber(ref string serialNum)
        {
            IList<string> errors = new List<string>();
            if (!string.IsNullOrWhiteSpace(serialNum) && serialNum.Trim().Length > 15)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.SerialNumber.Description() + Localization.ValidateException_MustBe + serialNum + Localization.ValidateException_ExceedMaxLength + 15 + Localization.ValidateException_CharactersInLength_SymPro);
                // Shortens to the first 15 trimmed characters, in the same way as TrimDescription.
                serialNum = serialNum.Trim().Substring(0, 15);
            }
            return errors;
        }

        internal IList<string> ValidateHeight(ChannelRates e)
        {
            return ValidateHeight(e.Height);
        }

        public IList<string> ValidateHeight(double? height)
        {
            IList<string> errors = new List<string>();
            // A null height counts as not given, so nothing is reported for it.
            if (height.HasValue)
            {
                // Both ends are accepted: 0 and 500 pass, while -0.1 and 500.1 fail.
                if (height.Value < 0 || height.Value > 500)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Height.Description() + Localization.ValidateException_MustBe + height + Localization.ValidateException_BeInRange);
                }
            }
            return errors;
        }

        internal IList<string> ValidateBoomBearing(ChannelRates e)
        {
            return ValidateBoomBearing(e.Bearing);
        }

        public IList<string> ValidateBoomBearing(double? bearing)
        {
            IList<string> errors = new List<string>();
            if (bearing.HasValue)
            {
                // The upper bound is 359.9, not 360, so 0 and 359.9 pass while 359.95 and 360 are
                // reported.
                if (bearing.Value < 0 || bearing.Value > 359.9)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.BoomBearing.Description() + Localization.ValidateException_MustBe + bearing + Localization.ValidateException_BeInRange_DecimalSeparator);
                }
            }
            return errors;
        }

        internal IList<string> ValidateUnits(ChannelRates e)
        {
            return ValidateUnits(e.Units);
        }

        public IList<string> ValidateUnits(string units)
        {
            IList<string> errors = new List<string>();
            // Limit of 10 characters, counted after trimming.
            if (units.Trim().Length > 10)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Units.Description() + Localization.ValidateException_MustBe + units + Localization.ValidateException_ExceedMaxLength + 10 + Localization.ValidateException_CharactersInLength);
            }
            return errors;
        }

        public IList<string> TrimUnits(ref string units)
        {
            IList<string> errors = new List<string>();
            // Blank text and text of 10 trimmed characters or fewer are left untouched; longer
            // text is reported and cut to its first 10 trimmed characters.
            if (!string.IsNullOrWhiteSpace(units) && units.Trim().Length > 10)
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Units.Description() + Localization.ValidateException_MustBe + units + Localization.ValidateException_ExceedMaxLength + 10 + Localization.ValidateException_CharactersInLength_SymPro);
                units = units.Trim().Substring(0, 10);
            }
            return errors;
        }

        public IList<string> ValidateSCMTypeString(string scmType)
        {
            IList<string> errors = new List<string>();
            try
            {
                // Acceptance depends only on whether the conversion throws, and any exception
                // gives the same message quoting the input.
                scmType.Trim().ConvertToSVSCMTYPE();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.SCM.Description() + Localization.ValidateException_MustBe + scmType + Localization.ValidateException_CaseSensitiveMustBe_0_2_3_4);
            }
            return errors;
        }

        internal IList<string> ValidateVaneMountingAngle(ChannelRates e)
        {
            return ValidateVaneMountingAngle(e.VaneMountingAngle);
        }

        public IList<string> ValidateVaneMountingAngle(double? vmAngle)
        {
            IList<string> errors = new List<string>();
            if (vmAngle.HasValue)
            {
                // Uses the same inclusive bounds of 0 to 359.9 as the boom bearing.
                if (vmAngle.Value < 0 || vmAngle.Value > 359.9)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.VaneMountingAngle.Description() + Localization.ValidateException_MustBe + vmAngle + Localization.ValidateException_BeInRange_DecimalSeparator);
                }
            }
            return errors;
        }

        internal IList<string> ValidateVaneDeadBandNE(ChannelRates e)
        {
            return ValidateVaneDeadBandNE(e.VaneDeadBandEast);
        }

        public IList<string> ValidateVaneDeadBandNE(double? vmDBNEAngle)
        {
            IList<string> errors = new List<string>();
            if (vmDBNEAngle.HasValue)
            {
                // Dead band values run from 0 to 25.5 inclusive, so 25.6 is reported; the NW check
                // further down uses the same bounds.
                if (vmDBNEAngle.Value < 0 || vmDBNEAngle.Value > 25.5)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.VaneDeadBandNE.Description() + Localization.ValidateException_MustBe + vmDBNEAngle + Localization.ValidateException_BeInRange_FormattedDecimalSeparator_SymPro);
                }
            }
            return errors;
        }

        internal IList<string> ValidateVaneDeadBandNW(ChannelRates e)
        {
            return ValidateVaneDeadBandNW(e.VaneDeadBandWest);
        }

        public IList<string> ValidateVaneOffset(double? offset)
        {
            IList<string> errors = new List<string>();
            // IsInRange treats null as in range, so offset.Value in the message is read only for a
            // non-null value outside -3.2768 to 3.2767.
            if (!IsInRange(offset, -3.2768, 3.2767))
            {
                // Unlike the concatenated messages elsewhere, this one fills a format string with
                // the property name, the value and both bounds.
                errors.Add(string.Format(Localization.ValidateException_MustBeValueOrInRange, EnumExtensions.Description(IniChannelPropsEnum.VaneOffset), offset.Value, -3.2768, 3.2767));
            }
            return errors;
        }

        /// <summary>
        /// Validate the thermister coefficient if it is between -1 and 1
        /// <see cref="decimal"/>here to prevent rounding error like -0.000000999999999964946(Thermistor Badness)
        /// https://docs.microsoft.com/en-us/dotnet/csharp/language-reference/builtin-types/floating-point-numeric-types#decimal-floating-point-type
        /// Why is decimal "more precise" than double? Because of greater range. 
        /// The decimal type has 96 bits of range in the significand. The double type has 52 bits. 
        /// The decimal type therefore has bits to spare; two of those bits are used to increase the 
        /// exponent range; the rest are simply thrown away. This means that the decimal type has a smaller 
        /// range of legal exponents; -28 to +28 as compared to double's -1023 to +1024 range. 
        /// Therefore the decimal type is "less precise"; it represents fewer numbers. 
        /// But the numbers that it does represent it can represent accurately, because of its high fidelity 
        /// in the significand.
        /// </summary>
        public IList<string> ValidateThermisterCoefficient(decimal coefficient, IniChannelPropsEnum property)
        {
            IList<string> errors = new List<string>();
            // The bounds are inclusive, so exactly -1 and 1 pass while -1.0001 fails. The
            // comparison is done in decimal, as the summary above explains.
            if (!IsInRange(coefficient, -1, 1))
            {
                // The caller passes the property, so one method serves every coefficient and the
                // message names the field that failed.
                errors.Add(string.Format(Localization.ValidateException_ThermistorBadnessIsNotInRange, EnumExtensions.Description(property), coefficient));
            }
            return errors;
        }

        internal bool IsInRange(double? item, double minValue, double maxValue)
        {
            // A missing value counts as in range, so an optional field fails only when it is set.
            if (!item.HasValue)
                return true;
            return item >= minValue && item <= maxValue;
        }
        /// <summary>
        /// This decimal overload has no null case because its parameter is not nullable.
        /// </summary>
        internal bool IsInRange(decimal item, decimal minValue, decimal maxValue)
        {
            return item >= minValue && item <= maxValue;
        }
        
        public IList<string> ValidateVaneDeadBandNW(double? vmDBNWAngle)
        {
            IList<string> errors = new List<string>();
            if (vmDBNWAngle.HasValue)
            {
                if (vmDBNWAngle.Value < 0 || vmDBNWAngle.Value > 25.5)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.VaneDeadBandNW.Description() + Localization.ValidateException_MustBe + vmDBNWAngle + Localization.ValidateException_BeInRange_FormattedDecimalSeparator_SymPro);
                }
            }
            return errors;
        }

        public IList<string> ValidateScaleFactor(double? scaleFactor)
        {
            IList<string> errors = new List<string>();
            if (scaleFactor.HasValue)
            {
                // Accepts values from -900000 to 900000 inclusive; 900000.5 is reported.
                if (scaleFactor.Value < -900000 || scaleFactor.Value > 900000)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.ScaleFactor.Description() + Localization.ValidateException_MustBe + scaleFactor + Localization.ValidateException_BeInRangeOf900000);
                }
            }
            return errors;
        }

        public IList<string> ValidateOffset(double? offset)
        {
            IList<string> errors = new List<string>();
            if (offset.HasValue)
            {
                // Uses the same ±900000 bounds and message suffix as the scale factor.
                if (offset.Value < -900000 || offset.Value > 900000)
                {
                    errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.Offset.Description() + Localization.ValidateException_MustBe + offset + Localization.ValidateException_BeInRangeOf900000);
                }
            }
            return errors;
        }

        public IList<string> ValidateExcitationString(string excitation)
        {
            IList<string> errors = new List<string>();
            try
            {
                // As with the other string checks, the text passes when it converts without an
                // exception, and the result is discarded.
                excitation.Trim().ConvertToSVChannelExcitation();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.ExcitationVoltage.Description() + Localization.ValidateException_MustBe + excitation + Localization.ValidateException_CaseSensitiveMustBe_0_12_25_33);
            }
            return errors;
        }

        public IList<string> ValidateExcitationModeString(string excitationMode)
        {
            IList<string> errors = new List<string>();
            try
            {
                // Any exception from the conversion gives this one message, whatever the cause.
                excitationMode.Trim().ConvertToSVChannelExcitationMode();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.ExcitationMode.Description() + Localization.ValidateException_MustBe + excitationMode + Localization.ValidateException_CaseSensitiveMustBeAlwaysSampleReset);
            }
            return errors;
        }

        public IList<string> ValidateMathTypeString(string mathType)
        {
            IList<string> errors = new List<string>();
            try
            {
                mathType.Trim().ConvertToChannelMathType();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.MathType.Description() + Localization.ValidateException_MustBe + mathType + Localization.ValidateException_CaseSensitiveMustBe_None_Temp_Wetbulb_DwptTmpK_DwptTmpC_DeltaT_RhFromWbTmpK_RhFromWbTmpC);
            }
            return errors;
        }

        public IList<string> ValidateReferenceVoltageString(string referenceVoltage)
        {
            IList<string> errors = new List<string>();
            try
            {
                // Reports with the same suffix resource as the excitation voltage check.
                referenceVoltage.Trim().ConvertToChannelReferenceVoltage();
            }
            catch
            {
                errors.Add(Localization.ValidateException_Invalid + IniChannelPropsEnum.ReferenceVoltage.Description() + Localization.ValidateException_MustBe + referenceVoltage + Localization.ValidateException_CaseSensitiveMustBe_0_12_25_33);
            }
            return errors;
        }
    }
}
