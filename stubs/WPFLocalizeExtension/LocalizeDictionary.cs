// Stands in for the localization library: it keeps the current UI culture and looks a key of the
// form "Assembly:Dictionary:Key" up in that assembly's embedded resources (Dictionary.resources).
// No markup extension and no WPF binding: only the members the program calls.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace WPFLocalizeExtension.Engine
{
    public sealed class LocalizeDictionary
    {
        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentUICulture;
    }
}

namespace WPFLocalizeExtension.Extensions
{
    public class LocExtension
    {
        public LocExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        /// <summary>Finds the key's value for the culture; false (and default) when none is found.</summary>
        public bool ResolveLocalizedValue<TValue>(out TValue resolvedValue, CultureInfo targetCulture)
        {
            resolvedValue = default(TValue);
            string[] parts = (Key ?? string.Empty).Split(':');
            if (parts.Length != 3)
                return false;
            Assembly assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == parts[0]);
            string baseName = assembly?.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith("." + parts[1] + ".resources"));
            if (baseName == null)
                return false;
            object value = new ResourceManager(baseName.Substring(0, baseName.Length - ".resources".Length), assembly).GetObject(parts[2], targetCulture);
            if (!(value is TValue))
                return false;
            resolvedValue = (TValue)value;
            return true;
        }
    }
}
