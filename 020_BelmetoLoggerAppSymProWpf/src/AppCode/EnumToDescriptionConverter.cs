/*
 * Turns an enum value into localized display text using the resource key the value reports through
 * GetResourceKeyID. Null, unset or empty inputs give an empty string. Converting back always
 * yields an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public class EnumToDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// Returns the Description of the field's first custom attribute, treating that attribute
        /// as a DescriptionAttribute. If the field has no attributes, the enum name is returned.
        /// </summary>
        private string GetEnumDescription(Enum enumObj)
        {
            var fieldInfo = enumObj.GetType().GetField(enumObj.ToString());
            object[] attribArray = fieldInfo.GetCustomAttributes(false);
            if (attribArray.Length == 0)
            {
                return enumObj.ToString();
            }

            return (attribArray[0] as System.ComponentModel.DescriptionAttribute).Description;
        }

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string description = string.Empty;
            if (value != null && value != DependencyProperty.UnsetValue && value.ToString() != string.Empty)
            {
                description = App.GetUIString(((Enum)value).GetResourceKeyID());
            }

            return description;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Empty;
        }
    }
}
