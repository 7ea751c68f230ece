using System.IO;

namespace Belmeto.LoggerApp.SymPro
{
    /// <summary>
    /// Path checks that answer false instead of throwing for a missing or malformed path.
    /// </summary>
    public static class SafePath
    {
        public static bool FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }
    }
}
