using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace Belmeto.LoggerApp.SymPro
{
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal sealed class StringResources
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;

        internal StringResources()
        {
        }

        internal static ResourceManager GetResourceManager()
        {
            if (resourceMan == null)
            {
                resourceMan = new ResourceManager(StringTable.Get(-391284317), typeof(StringResources).Assembly);
            }
            return resourceMan;
        }

        internal static CultureInfo GetCulture()
        {
            return resourceCulture;
        }

        internal static void SetCulture(CultureInfo value)
        {
            resourceCulture = value;
        }

        internal static string GetText()
        {
            return GetResourceManager().GetString(StringTable.Get(-391284300), resourceCulture);
        }
    }
}
