using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using System.Windows.Controls;
using System.Globalization;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.AppCode
    
{
    /// <summary>
    /// Check the measurand has a value selected if device id is set.
    /// </summary>
    public class MeasurandValidationRule : ValidationRule
    {

        #region Variables

        /// <summary>
        /// Container for SerialSensorConfiguration
        /// </summary>
        private SerialSensorConfiguration _sensorConfiguration;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="sensorConfiguration">Serial sensor configuration</param>
        public MeasurandValidationRule(SerialSensorConfiguration sensorConfiguration)
        {
            SensorConfiguration = sensorConfiguration;
        }

        #region Public Properties

        /// <summary>
        /// Serial sensor configuration whose device id is checked.
        /// </summary>
        public SerialSensorConfiguration SensorConfiguration
        {
            get
            {
                return this._sensorConfiguration;
            }
            set
            {
                this._sensorConfiguration = value;
            }
        }

        #endregion

        /// <summary>
        /// Validate measurand is selected if Device Id is set.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // A value that is not a SerialSensorChannelDefinition, or is null, counts as no
            // measurand.
            SerialSensorChannelDefinition measurand = (ValidationHelper.GetBoundValue(value) as SerialSensorChannelDefinition);

            // A measurand is required only when a configuration exists and its DeviceId is not 0.
            if(this.SensorConfiguration != null && this.SensorConfiguration .DeviceId != 0 && measurand == null)
            {
                return new ValidationResult(false, App.GetUIString("ErrorRequired",false));                           
            }                        

            return new ValidationResult(true, null);

        }

    }
}
