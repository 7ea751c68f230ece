/*
 * Turns a channel group label into a brush by comparing the bound string with the localized labels
 * of five channel groups. Each group has its own fixed hex colour. Any other value, including a
 * non-string, yields a white brush. An exception is logged and yields null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts a channel group label to a brush color
	/// </summary>
	public class ChannelTypeToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			try
			{
				var fLabelValue = value as string;
				SolidColorBrush fBrush = null;
				Color fColor = Colors.White;

				// The comparison is against the localized UI string, so a match depends on the
				// label text of the current UI language. The checks are separate `if`s, not `else
				// if`s. If two group labels resolved to the same text, the last matching block
				// would decide the colour.
				if (fLabelValue == App.GetUIString(EnumExtensions.GetResourceKeyID(SVChannelGroup.Pressure)))
				{
					// `ColorConverter.ConvertFromString` parses the hex text into a boxed `Color`.
					// White stays in place if it yields null.
					Object convertedColor = ColorConverter.ConvertFromString("#5CA1BE");
					if (convertedColor != null)
						fColor = (Color)convertedColor;

					fBrush = new SolidColorBrush(fColor);
				}

				if (fLabelValue == App.GetUIString(EnumExtensions.GetResourceKeyID(SVChannelGroup.Logic)))
				{
					object convertedColor = ColorConverter.ConvertFromString("#A2A2A2");
					if (convertedColor != null)
						fColor = (Color)convertedColor;

					fBrush = new SolidColorBrush(fColor);
				}

				if (fLabelValue == App.GetUIString(EnumExtensions.GetResourceKeyID(SVChannelGroup.Power)))
				{
					object convertedColor = ColorConverter.ConvertFromString("#81821F");
					if (convertedColor != null)
						fColor = (Color)convertedColor;

					fBrush = new SolidColorBrush(fColor);
				}

				if (fLabelValue == App.GetUIString(EnumExtensions.GetResourceKeyID(SVChannelGroup.Temperature)))
				{
					object convertedColor = ColorConverter.ConvertFromString("#E0AF3C");
					if (convertedColor != null)
						fColor = (Color)convertedColor;

					fBrush = new SolidColorBrush(fColor);
				}

				if (fLabelValue == App.GetUIString(EnumExtensions.GetResourceKeyID(SVChannelGroup.Voltage)))
				{
					object convertedColor = ColorConverter.ConvertFromString("#5A5C66");
					if (convertedColor != null)
						fColor = (Color)convertedColor;

					fBrush = new SolidColorBrush(fColor);
				}

				// The matched colour is copied into a fresh brush with opacity forced to 1.0.
				if (fBrush != null)
				{
					SolidColorBrush swbColor = new SolidColorBrush();
					swbColor.Color = fBrush.Color;
					swbColor.Opacity = 1.0;

					return swbColor;
				}

				// No group matched, so a white, fully opaque brush is returned instead of null.
				return new SolidColorBrush { Color = Colors.White, Opacity = 1.0 };
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
				return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter,
								  System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
