using System.Globalization;
using System.Resources;

namespace Belmeto.PortalStrings.Resources
{
    /// <summary>
    /// Strings of Strings.resx that 012's timeline items read.
    /// </summary>
    public static class Strings
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager => resourceManager ?? (resourceManager = new ResourceManager("Belmeto.PortalStrings.Resources.Strings", typeof(Strings).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string SlaveAddress => ResourceManager.GetString("SlaveAddress", Culture);
    }
}
