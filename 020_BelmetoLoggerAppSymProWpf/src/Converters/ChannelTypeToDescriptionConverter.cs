/*
 * Builds a localized description for a channel's data type from two bound values. `values[0]` is
 * the data type as a number, and `values[1]` is a number read only for the vane types. That number
 * either adds a not-supported note or is formatted into a max-gust text. Unlisted types give an
 * empty string, and any exception is logged and gives null.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters
{
	/// <summary>
	/// Converts a channel type to a description
	/// </summary>
	public class ChannelTypeToDescriptionConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				// `Convert.ToInt32` accepts boxed numbers and numeric strings before the cast to
				// the enum.
				Belmeto.SymProCommon.Enums.SVDataType chanType = (Belmeto.SymProCommon.Enums.SVDataType)System.Convert.ToInt32(values[0]);

				switch (chanType)
				{
					case Belmeto.SymProCommon.Enums.SVDataType.Anem:
						return App.GetUIString("SVDataTypeAnem");

					case Belmeto.SymProCommon.Enums.SVDataType.Totalizer:
						return App.GetUIString("SVDataTypeTotalizer");

					case Belmeto.SymProCommon.Enums.SVDataType.Vane:
					case Belmeto.SymProCommon.Enums.SVDataType.SymprovaneWithWipersNoAnalogOutput:
						// `values[1]` is read only in the vane branches. If it is missing or not
						// convertible, the exception is caught and null is returned.
						int mg = System.Convert.ToInt32(values[1]);
						string retVal = App.GetUIString("SVDataTypeVane");
						// The values 25 and 26 get the not-supported text. Any other value is
						// formatted with itself and itself minus 12. For example, 30 fills the
						// placeholders with 30 and 18.
						if (mg == 25 || mg == 26)
						{
							return retVal + App.GetUIString("SVDataTypeVaneNotSupported");
						}
						return retVal + String.Format(App.GetUIString("SVDataTypeVaneMaxGust"), mg, (mg - 12));

					case Belmeto.SymProCommon.Enums.SVDataType.VaneWithOffset:
						// This applies the same 25/26 rule for `VaneWithOffset`. In the
						// not-supported case the text ends with a line break because `AppendLine`
						// is used.
						StringBuilder stringBuilder = new StringBuilder();
						mg = System.Convert.ToInt32(values[1]);
						stringBuilder.Append(App.GetUIString("SVDataTypeVaneWithOffset"));
						if (!mg.Equals(25) && !mg.Equals(26))
						{
							stringBuilder.AppendFormat(App.GetUIString("SVDataTypeVaneMaxGust"), mg, (mg - 12));
						}
						else
						{
							stringBuilder.AppendLine(App.GetUIString("SVDataTypeVaneNotSupported"));
						}
						return stringBuilder.ToString();

					case Belmeto.SymProCommon.Enums.SVDataType.Generic:
						return App.GetUIString("SVDataTypeGeneric");

					case Belmeto.SymProCommon.Enums.SVDataType.Simple:
						return App.GetUIString("SVDataTypeSimple");

					default:
						return String.Empty;
				}
			}
			catch (Exception ex)
			{
				App.AnalyticsMonitor.TrackException(ex);
				return null;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
