using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;

namespace Belmeto.LoggerApp.SymPro.AppCode
{

    /// <summary>
    /// The required if channel is on validation rule.
    /// </summary>
    public class RequiredIfChannelIsOnValidationRule : ValidationRule
    {
        #region Variables

        /// <summary>
        /// Container form channel data mode
        /// </summary>
        private SVDataMode _dataMode;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="dataMode">How data is output</param>
        public RequiredIfChannelIsOnValidationRule(SVDataMode dataMode)
        {
            DataMode = dataMode;
        }

        #region Public Properties

        /// <summary>
        /// Data mode of the channel.
        /// </summary>
        public SVDataMode DataMode
        {
            get
            {
                return this._dataMode;
            }
            set
            {
                this._dataMode = value;
            }
        }

        #endregion

        /// <summary>
        /// Validate Channel is Off or data type is set
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value,CultureInfo cultureInfo)
        {
            // An inactive channel needs no value, so any input passes.
            if(this.DataMode == SVDataMode.Disabled)
            {
                return new ValidationResult(true,null);
            }

            var boundValue = ValidationHelper.GetBoundValue(value);

            // Empty strings fail; whitespace-only strings pass here.
            if ((boundValue is string) && string.IsNullOrEmpty(boundValue as string))
            {
                return new ValidationResult(false, App.GetUIString("ErrorRequired",false)); 
            }

            // A sensor configuration counts as set only when DeviceId is not 0.
            if (boundValue is SerialSensorConfiguration)
            {
                if ((boundValue as SerialSensorConfiguration).DeviceId == 0)
                {
                    return new ValidationResult(false, App.GetUIString("ErrorRequired", false));
                }
                  
            }
            else if (boundValue == null)
            {
                return new ValidationResult(false, App.GetUIString("ErrorRequired",false));
            }

            return new ValidationResult(true,null);
        }
    }
}
