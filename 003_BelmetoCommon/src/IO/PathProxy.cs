using System.IO;

namespace Belmeto.Common.IO
{
    /// <summary>
    /// Forwards to the static Path methods behind IPathProxy so path handling can be substituted
    /// in tests.
    /// </summary>
    public class PathProxy : IPathProxy
    {
        public string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(path);
        }

        public string GetDirectoryName(string path)
        {
            return Path.GetDirectoryName(path);
        }

        public string Combine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }
    }
}
