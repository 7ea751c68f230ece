/*
 * Maps a channel number to a solid brush whose colour comes from a Telerik chart palette, so each
 * channel gets a colour by its position. It is a plain class with one `Convert` method rather than
 * a WPF binding converter.
 */
using System;
using System.Windows.Media;
using Telerik.Windows.Controls.ChartView;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	public class ChannelToBrushConverter
	{
		public SolidColorBrush Convert(int value)
		{
			try
			{
				SolidColorBrush fBrush;
				// Channels 0 to 7 use the Windows8 palette. From 8 upward, the Arctic palette is
				// used, indexed by the value minus 8, 16 or 24. For example, 19 takes Arctic entry
				// 3. A negative value throws, which is logged, and null is returned.
				if (value < 8)
				{
					fBrush = ChartPalettes.Windows8.GlobalEntries[value].Fill as SolidColorBrush;
				}
				else if (value < 16)
				{
					fBrush = ChartPalettes.Arctic.GlobalEntries[value - 8].Fill as SolidColorBrush;
				}
				else if (value < 24)
				{
					fBrush = ChartPalettes.Arctic.GlobalEntries[value - 16].Fill as SolidColorBrush;
				}
				else
				{
					fBrush = ChartPalettes.Arctic.GlobalEntries[value - 24].Fill as SolidColorBrush;
				}

				if (fBrush != null)
				{
					// Only the palette colour is copied into a new brush with full opacity, so the
					// returned brush is a separate object from the palette's.
					SolidColorBrush swbColor = new SolidColorBrush();
					swbColor.Color = fBrush.Color;
					swbColor.Opacity = 1.0;

					return swbColor;
				}
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
			}

			return null;
		}
	}
}
