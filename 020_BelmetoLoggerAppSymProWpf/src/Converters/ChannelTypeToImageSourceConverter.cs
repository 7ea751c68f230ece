/*
 * Maps a channel data type to a pack URI string for an image embedded in this assembly. Binding
 * targets can then resolve the string as an image source. Types without an image, and any
 * conversion failure, give an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts a channel type to an image source
	/// </summary>
	public class ChannelTypeToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string returnValue = string.Empty;

			try
			{
				SVDataType chanType;
				// The value may arrive as a numeric string, which is parsed through
				// `Convert.ToInt32`, so "3" becomes enum value 3. A non-numeric string throws, is
				// logged, and leaves the empty string.
				if (value is string)
				{
					chanType = (SVDataType)System.Convert.ToInt32(value);
				}
				else
				{
					// A non-string value is unboxed straight to the enum. A boxed value of an
					// incompatible type throws and is logged.
					chanType = (SVDataType)value;
				}

				// Data types with no case here keep the empty string.
				switch (chanType)
				{
					case SVDataType.Anem:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/anemometer.png";
						break;

					case SVDataType.Totalizer:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/totalizer.png";
						break;

					// All three vane variants share one image.
					case SVDataType.Vane:
					case SVDataType.VaneWithOffset:
					case SVDataType.SymprovaneWithWipersNoAnalogOutput:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/vane.png";
						break;

					case SVDataType.Generic:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/analog.png";
						break;

					case SVDataType.Simple:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/analog-simple-transparent.png";
						break;

					case SVDataType.ModbusRTU:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/modbus.png";
						break;

					case SVDataType.Thermistor:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/thermistor.png";
						break;

					case SVDataType.Calculated:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/calculated.png";
						break;
				}
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
