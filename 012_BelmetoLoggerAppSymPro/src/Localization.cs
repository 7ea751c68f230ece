using System.Globalization;
using System.Resources;

namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// Strings of validation messages, time zone labels and connection notices, read from
    /// Localization.resx.
    /// </summary>
    public static class Localization
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("Belmeto.LoggerApp.SymPro.Localization", typeof(Localization).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string ExceptionLiteral_FilePath_MustNotBeNullOrEmpty => ResourceManager.GetString("ExceptionLiteral_FilePath_MustNotBeNullOrEmpty", Culture);

        public static string LblUTCOffset0 => ResourceManager.GetString("LblUTCOffset0", Culture);

        public static string LblUTCOffsetMinus095 => ResourceManager.GetString("LblUTCOffsetMinus095", Culture);

        public static string LblUTCOffsetMinus1 => ResourceManager.GetString("LblUTCOffsetMinus1", Culture);

        public static string LblUTCOffsetMinus10 => ResourceManager.GetString("LblUTCOffsetMinus10", Culture);

        public static string LblUTCOffsetMinus11 => ResourceManager.GetString("LblUTCOffsetMinus11", Culture);

        public static string LblUTCOffsetMinus12 => ResourceManager.GetString("LblUTCOffsetMinus12", Culture);

        public static string LblUTCOffsetMinus2 => ResourceManager.GetString("LblUTCOffsetMinus2", Culture);

        public static string LblUTCOffsetMinus3 => ResourceManager.GetString("LblUTCOffsetMinus3", Culture);

        public static string LblUTCOffsetMinus35 => ResourceManager.GetString("LblUTCOffsetMinus35", Culture);

        public static string LblUTCOffsetMinus4 => ResourceManager.GetString("LblUTCOffsetMinus4", Culture);

        public static string LblUTCOffsetMinus45 => ResourceManager.GetString("LblUTCOffsetMinus45", Culture);

        public static string LblUTCOffsetMinus5 => ResourceManager.GetString("LblUTCOffsetMinus5", Culture);

        public static string LblUTCOffsetMinus6 => ResourceManager.GetString("LblUTCOffsetMinus6", Culture);

        public static string LblUTCOffsetMinus7 => ResourceManager.GetString("LblUTCOffsetMinus7", Culture);

        public static string LblUTCOffsetMinus8 => ResourceManager.GetString("LblUTCOffsetMinus8", Culture);

        public static string LblUTCOffsetMinus9 => ResourceManager.GetString("LblUTCOffsetMinus9", Culture);

        public static string LblUTCOffsetPlus1 => ResourceManager.GetString("LblUTCOffsetPlus1", Culture);

        public static string LblUTCOffsetPlus10 => ResourceManager.GetString("LblUTCOffsetPlus10", Culture);

        public static string LblUTCOffsetPlus105 => ResourceManager.GetString("LblUTCOffsetPlus105", Culture);

        public static string LblUTCOffsetPlus11 => ResourceManager.GetString("LblUTCOffsetPlus11", Culture);

        public static string LblUTCOffsetPlus115 => ResourceManager.GetString("LblUTCOffsetPlus115", Culture);

        public static string LblUTCOffsetPlus12 => ResourceManager.GetString("LblUTCOffsetPlus12", Culture);

        public static string LblUTCOffsetPlus1275 => ResourceManager.GetString("LblUTCOffsetPlus1275", Culture);

        public static string LblUTCOffsetPlus13 => ResourceManager.GetString("LblUTCOffsetPlus13", Culture);

        public static string LblUTCOffsetPlus14 => ResourceManager.GetString("LblUTCOffsetPlus14", Culture);

        public static string LblUTCOffsetPlus2 => ResourceManager.GetString("LblUTCOffsetPlus2", Culture);

        public static string LblUTCOffsetPlus3 => ResourceManager.GetString("LblUTCOffsetPlus3", Culture);

        public static string LblUTCOffsetPlus35 => ResourceManager.GetString("LblUTCOffsetPlus35", Culture);

        public static string LblUTCOffsetPlus4 => ResourceManager.GetString("LblUTCOffsetPlus4", Culture);

        public static string LblUTCOffsetPlus45 => ResourceManager.GetString("LblUTCOffsetPlus45", Culture);

        public static string LblUTCOffsetPlus5 => ResourceManager.GetString("LblUTCOffsetPlus5", Culture);

        public static string LblUTCOffsetPlus55 => ResourceManager.GetString("LblUTCOffsetPlus55", Culture);

        public static string LblUTCOffsetPlus575 => ResourceManager.GetString("LblUTCOffsetPlus575", Culture);

        public static string LblUTCOffsetPlus6 => ResourceManager.GetString("LblUTCOffsetPlus6", Culture);

        public static string LblUTCOffsetPlus65 => ResourceManager.GetString("LblUTCOffsetPlus65", Culture);

        public static string LblUTCOffsetPlus7 => ResourceManager.GetString("LblUTCOffsetPlus7", Culture);

        public static string LblUTCOffsetPlus8 => ResourceManager.GetString("LblUTCOffsetPlus8", Culture);

        public static string LblUTCOffsetPlus875 => ResourceManager.GetString("LblUTCOffsetPlus875", Culture);

        public static string LblUTCOffsetPlus9 => ResourceManager.GetString("LblUTCOffsetPlus9", Culture);

        public static string LblUTCOffsetPlus95 => ResourceManager.GetString("LblUTCOffsetPlus95", Culture);

        public static string SymphoniePro_DeviceConnection_CommandRetryFailed => ResourceManager.GetString("SymphoniePro_DeviceConnection_CommandRetryFailed", Culture);

        public static string SymphoniePro_DeviceConnection_CommandRetrySucceeded => ResourceManager.GetString("SymphoniePro_DeviceConnection_CommandRetrySucceeded", Culture);

        public static string ValidateException_BeInRange => ResourceManager.GetString("ValidateException_BeInRange", Culture);

        public static string ValidateException_BeInRangeOf900000 => ResourceManager.GetString("ValidateException_BeInRangeOf900000", Culture);

        public static string ValidateException_BeInRange_DecimalSeparator => ResourceManager.GetString("ValidateException_BeInRange_DecimalSeparator", Culture);

        public static string ValidateException_BeInRange_FormattedDecimalSeparator_SymPro => ResourceManager.GetString("ValidateException_BeInRange_FormattedDecimalSeparator_SymPro", Culture);

        public static string ValidateException_CaseSensitiveMustBeAlwaysSampleReset => ResourceManager.GetString("ValidateException_CaseSensitiveMustBeAlwaysSampleReset", Culture);

        public static string ValidateException_CaseSensitiveMustBe_0_12_25_33 => ResourceManager.GetString("ValidateException_CaseSensitiveMustBe_0_12_25_33", Culture);

        public static string ValidateException_CaseSensitiveMustBe_0_2_3_4 => ResourceManager.GetString("ValidateException_CaseSensitiveMustBe_0_2_3_4", Culture);

        public static string ValidateException_CaseSensitiveMustBe_None_Temp_Wetbulb_DwptTmpK_DwptTmpC_DeltaT_RhFromWbTmpK_RhFromWbTmpC => ResourceManager.GetString("ValidateException_CaseSensitiveMustBe_None_Temp_Wetbulb_DwptTmpK_DwptTmpC_DeltaT_RhFromWbTmpK_RhFromWbTmpC", Culture);

        public static string ValidateException_CharactersInLength => ResourceManager.GetString("ValidateException_CharactersInLength", Culture);

        public static string ValidateException_CharactersInLength_SymPro => ResourceManager.GetString("ValidateException_CharactersInLength_SymPro", Culture);

        public static string ValidateException_ExceedMaxLength => ResourceManager.GetString("ValidateException_ExceedMaxLength", Culture);

        public static string ValidateException_For6RateChannelsMustBeRealNoSignDisplayEngSigned => ResourceManager.GetString("ValidateException_For6RateChannelsMustBeRealNoSignDisplayEngSigned", Culture);

        public static string ValidateException_Invalid => ResourceManager.GetString("ValidateException_Invalid", Culture);

        public static string ValidateException_MustBe => ResourceManager.GetString("ValidateException_MustBe", Culture);

        public static string ValidateException_MustBeValueOrInRange => ResourceManager.GetString("ValidateException_MustBeValueOrInRange", Culture);

        public static string ValidateException_ThermistorBadnessIsNotInRange => ResourceManager.GetString("ValidateException_ThermistorBadnessIsNotInRange", Culture);
    }
}
