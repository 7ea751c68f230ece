/*
 * Turns an enum value into localized UI text by passing its GetResourceKeyID key to the app's
 * string lookup. Null, unset or empty-text values give an empty string. ConvertBack does not parse
 * text back; it always returns an empty string.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Data;

using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.Converters {
    public class EnumToDescriptionConverter : IValueConverter {
        private string GetEnumDescription(Enum enumObj) {
            var fieldInfo = enumObj.GetType().GetField(enumObj.ToString());
            object[] attribArray = fieldInfo.GetCustomAttributes(false);
            if (attribArray.Length == 0) {
                return enumObj.ToString();
            }
            var attrib = attribArray[0] as System.ComponentModel.DescriptionAttribute;
            return attrib.Description;
        }
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string retVal = string.Empty;

            if (value != null && value != DependencyProperty.UnsetValue && value.ToString() != string.Empty) {
                // There is no catch in this method, so a value that is not an enum throws an
                // InvalidCastException out of Convert.
                retVal = App.GetUIString(((Enum) value).GetResourceKeyID(), false);
            }

            return retVal;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Empty;
        }

        #endregion
    }
}
