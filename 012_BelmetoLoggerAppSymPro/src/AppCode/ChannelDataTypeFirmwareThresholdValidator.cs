using System;
using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;
using Belmeto.PortalStrings;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The channel data type firmware threshold validator.
    /// </summary>
    public class ChannelDataTypeFirmwareThresholdValidator : ValidationRule
    {
        #region Variables

        /// <summary>
        /// The _firmware version.
        /// </summary>
        private readonly uint firmwareVersion;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelDataTypeFirmwareThresholdValidator"/> class.
        /// </summary>
        /// <param name="loggerFirmwareVersion">
        /// Logger firmware version.
        /// </param>
        public ChannelDataTypeFirmwareThresholdValidator(uint loggerFirmwareVersion)
        {
            firmwareVersion = loggerFirmwareVersion;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The validate.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="cultureInfo">
        /// The culture info.
        /// </param>
        /// <returns>
        /// The <see cref="ValidationResult"/>.
        /// </returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A null value or firmware version 0 skips every check and passes.
            if (value == null || firmwareVersion.Equals(0u))
            {
                return new ValidationResult(true, string.Empty);
            }

            SVDataType channelDataType;

            try
            {
                // Accepts either an SVDataType or its name or number as text; anything else throws
                // rather than failing validation.
                channelDataType = (SVDataType)Enum.Parse(typeof(SVDataType), value.ToString());
            }
            catch (Exception)
            {
                throw new ArgumentOutOfRangeException("value", "Passed in value should convert to type SVDataType.");
            }

            // Both firmware checks must pass; each one passes for data types it does not cover.
            if (!IsMaximumDataType(channelDataType) || !IsMinimum3DDataType(channelDataType))
            {
                return new ValidationResult(false, App.GetUIString("SVDataTypeIncompatWithLog", false));
            }

            return new ValidationResult(true, string.Empty);
        }

        /// <summary>
        /// The is maximum data type.
        /// </summary>
        /// <param name="channelDataType">
        /// The channel data type.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool IsMaximumDataType(SVDataType channelDataType)
        {
            // Only the Maximum type is limited by firmware; all other types pass here.
            if (!channelDataType.Equals(SVDataType.eSVDTTypeMaximum))
            {
                return true;
            }

            MeasurementTypeFirmwareThresholds measurementTypeThresholds = new MeasurementTypeFirmwareThresholds();

            // Valid when the firmware number is at or above the table's threshold for Maximum
            // measurements.
            return firmwareVersion >= measurementTypeThresholds[eMeasurementType.eMTMaximum];
        }

        /// <summary>
        /// The is minimum 3D data type.
        /// </summary>
        /// <param name="channelDataType">
        /// The channel data type.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        internal bool IsMinimum3DDataType(SVDataType channelDataType)
        {
            // Only the RMS and SD 3D minimum types are limited by firmware.
            if (!channelDataType.Equals(SVDataType.eSVDTRMS3DMinimum) && !channelDataType.Equals(SVDataType.eSVDTSD3DMinimum))
            {
                return true;
            }

            // Both numbers go through firmware names into Version objects, so the comparison is by
            // version parts, not raw integers.
            var version20600 = new Version(StringsManager.GetFirmwareName(20600));
            var ourVersion = new Version(StringsManager.GetFirmwareName(firmwareVersion));
            
            // Valid when our version is equal to or newer than 20600's.
            return 0 >= version20600.CompareTo(ourVersion);
        }

        #endregion
    }
}
