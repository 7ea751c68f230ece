/*
 * Looks up localized UI text from the Strings resources, creating the shared ResourceManager on
 * first use, and returns the key itself when the lookup throws.
 */
using System;
using System.Globalization;
using System.Resources;
using Belmeto.SymProCommon.Resources;

namespace Belmeto.Logger.Export.SymphoniePro
{
    internal class App
    {
        private static ResourceManager _stringResourceManager;

        public static ResourceManager StringResourceManager
        {
            // A null value, including one assigned through the setter, makes the next read build a
            // new manager over Strings.
            get => _stringResourceManager ?? (_stringResourceManager = new ResourceManager(typeof(Strings)));
            set => _stringResourceManager = value;
        }

        public static string GetUIString(string key, bool? forceEnglish = false)
        {
            var retVal = key;
            var culture = CultureInfo.CurrentUICulture;
            // Only true forces en-US; false and null both keep the current UI culture.
            if (forceEnglish == true)
            {
                culture = new CultureInfo("en-US");
            }

            try
            {
                if (StringResourceManager == null)
                {
                    throw new Exception($"{StringResourceManager} property is null");
                }

                retVal = StringResourceManager.GetString(key, culture);
            }
            catch (Exception)
            {
                // ignored
            }

            return retVal;
        }
    }
}
