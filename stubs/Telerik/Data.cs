// Stands in for Telerik.Windows.Data's EnumDataSource (an enum's members as view models, in
// declaration order, each shown by its name) and RadObservableCollection.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Telerik.Windows.Data
{
    public static class EnumDataSource
    {
        public static IEnumerable<EnumMemberViewModel> FromType(Type enumType)
        {
            return enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(field => new EnumMemberViewModel(field.GetValue(null), field.Name,
                    field.GetCustomAttribute<DescriptionAttribute>()?.Description))
                .ToList();
        }

        public static IEnumerable<EnumMemberViewModel> FromType<T>()
        {
            return FromType(typeof(T));
        }
    }

    public class EnumMemberViewModel
    {
        public EnumMemberViewModel(object value, string name, string description)
        {
            Value = value;
            Name = name;
            DisplayName = name;
            Description = description;
        }

        public object Value { get; }

        public string Name { get; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return DisplayName;
        }
    }

    public class RadObservableCollection<T> : ObservableCollection<T>
    {
    }
}
