/*
 * Builds a localized channel description from the data type code in values[0]. Each known
 * SVDataType maps to a UI resource string. Vane channels also append text built from the max-gust
 * index in values[1]. Unknown codes give an empty string, and any conversion failure is logged and
 * yields null.
 */
using static Belmeto.SymProCommon.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class ChannelTypeToDescriptionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // The incoming value is converted to int and narrowed to byte before the enum
                // cast, so boxed numeric types of any width are accepted.
                var dataType = (SVDataType)(byte)System.Convert.ToInt32(values[0]);
                switch (dataType)
                {

                    case SVDataType.Anem:
                        return App.GetUIString("SVDataTypeAnem");

                    case SVDataType.Totalizer:
                        return App.GetUIString("SVDataTypeTotalizer");

                    case SVDataType.Vane:
                        var maxGustIndex = System.Convert.ToInt32(values[1]);
                        var vaneString = App.GetUIString("SVDataTypeVane");
                        // Indices 25 and 26 get the not-supported suffix instead of the max-gust
                        // text.
                        if (maxGustIndex == 25 || maxGustIndex == 26)
                        {
                            return vaneString + App.GetUIString("SVDataTypeVaneNotSupported");
                        }
                        else
                        {
                            // The format receives the index and the index minus 12. For an index
                            // of 20, the two arguments are 20 and 8.
                            return vaneString + string.Format(App.GetUIString("SVDataTypeVaneMaxGust"), maxGustIndex, maxGustIndex - 12);
                        }

                    case SVDataType.Generic:
                        return App.GetUIString("SVDataTypeGeneric");

                    case SVDataType.Simple:
                        return App.GetUIString("SVDataTypeSimple");

                    default:
                        return string.Empty;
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
