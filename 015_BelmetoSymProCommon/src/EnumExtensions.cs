/*
 * Reflection helpers over enum members. They read ResourceKey or Description attributes from the
 * field behind a value, and list the distinct values or names of a type's public static fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Belmeto.SymProCommon
{
    public static class EnumExtensions
    {
        public static string GetResourceKeyID(this Enum enumValue)
        {
            if (enumValue == null)
                return string.Empty;

            // Using Get type because we can't make this method generic

            FieldInfo fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

            ResourceKeyAttribute[] attributes;

            try
            {
                // A combined flags value or an undefined number has no field of that name, so
                // fieldInfo is null; the resulting exception ends in an empty string.
                attributes = (ResourceKeyAttribute[])fieldInfo.GetCustomAttributes(typeof(ResourceKeyAttribute), false);
            }
            catch (Exception)
            {
                return string.Empty;
            }

            // Without the attribute, the member name itself serves as the key.
            if (attributes == null || attributes.Length == 0)
                return enumValue.ToString();

            return attributes[0].ResourceKey;
        }

        public static string Description(this Enum value)
        {


            FieldInfo field = value.GetType().GetField(value.ToString());
            // Here a missing field falls back to the text from ToString instead of throwing.
            object[] attributes = field == null ? new object[0] : field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);

            if (attributes.Length == 0)
                return value.ToString();
            else
                return ((System.ComponentModel.DescriptionAttribute)attributes[0]).Description;
        }

        public static List<T> GetEnumValues<T>() where T : new()
        {
            T myClass = new T();

            // An enum's public static fields are its members, and Distinct drops aliases that
            // share a value. GetValue ignores the new T instance for static fields.
            return typeof(T)
                   .GetFields(BindingFlags.Public | BindingFlags.Static)
                   .Select(f => (T)f.GetValue(myClass))
                   .Distinct()
                   .ToList<T>();
        }

        public static List<string> GetEnumNames<T>()
        {
            return typeof(T)
                .GetFields(BindingFlags.Public | BindingFlags.Static)
                .Select(f => f.Name)
                .Distinct()
                .ToList<string>();
        }
    }
}
