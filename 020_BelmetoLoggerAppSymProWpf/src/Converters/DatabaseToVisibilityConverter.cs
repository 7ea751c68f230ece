/*
 * Shows an element when the bound `IDataStore` has a descriptor with a non-blank
 * `SiteFileIdentifier`. It hides the element otherwise, including for null. `IsReversed` inverts
 * the decision and `UseHidden` chooses between `Hidden` and `Collapsed`. An exception, such as a
 * value that is not an `IDataStore`, is logged and gives null.
 */
using System;
using System.Windows;
using System.Windows.Data;
using Belmeto.Logger.Repository.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts database connection to visibility
	/// </summary>
	[ValueConversion(typeof(IDataStore), typeof(Visibility))]
	public class DatabaseToVisibilityConverter : IValueConverter
	{
		/// <summary>
		/// When true, the reveal decision is inverted, so a null or empty store becomes Visible.
		/// </summary>
		public bool IsReversed { get; set; }
		/// <summary>
		/// When true, the not-revealed result is `Hidden`, which keeps layout space, instead of
		/// `Collapsed`.
		/// </summary>
		public bool UseHidden { get; set; }

		public object Convert(object value, Type targetType, object parameter,
								  System.Globalization.CultureInfo culture)
		{
			try
			{
				bool fShouldBeRevealed = false;

				if (value != null)
				{
					var fIDataStore = (IDataStore)value;
					// `IsNullOrWhiteSpace` makes an identifier that is only spaces count as
					// absent.
					if (fIDataStore.Descriptor != null && !string.IsNullOrWhiteSpace(fIDataStore.Descriptor.SiteFileIdentifier))
					{
						fShouldBeRevealed = true;
					}
				}

				if (IsReversed)
				{
					fShouldBeRevealed = !fShouldBeRevealed;
				}

				if (fShouldBeRevealed)
				{
					return Visibility.Visible;
				}

				return UseHidden ? Visibility.Hidden : Visibility.Collapsed;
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
