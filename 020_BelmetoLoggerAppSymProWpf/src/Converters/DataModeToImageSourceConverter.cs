/*
 * Maps a channel data mode to the pack URI string of its icon in this assembly's Images folder.
 * Unlisted modes and failed conversions give an empty string.
 */
using System;
using System.Windows.Data;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts a data mode to an image source
	/// </summary>
	public class DataModeToImageSourceConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			string returnValue = string.Empty;

			try
			{
				// The value is unboxed straight to `SVDataMode`. A boxed value of an incompatible
				// type throws, is logged, and leaves the empty string.
				switch ((SVDataMode)value)
				{
					case SVDataMode.Disabled:
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/channelmode_disabled.png";
						break;

					case (SVDataMode.Statistical):
						returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/channelmode_stats.png";
						break;

					// Raw mode uses the stats-and-raw icon.
					case SVDataMode.Raw:
                        returnValue = "/Belmeto.LoggerApp.SymPro.Wpf;component/Images/channelmode_statsandraw.png";
						break;
				}
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
			}

			return returnValue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
