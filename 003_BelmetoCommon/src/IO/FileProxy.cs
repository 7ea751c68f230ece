using System.Collections.Generic;
using System.IO;

namespace Belmeto.Common.IO
{
    /// <summary>
    /// Forwards to the static File methods behind IFileProxy so file-system access can be
    /// substituted in tests.
    /// </summary>
    public class FileProxy : IFileProxy
    {
        public bool Exists(string path)
        {
            return File.Exists(path);
        }

        public void WriteAllText(string path, string contents)
        {
            File.WriteAllText(path, contents);
        }

        public void WriteAllBytes(string path, byte[] bytes)
        {
            File.WriteAllBytes(path, bytes);
        }

        public void AppendAllLines(string path, IEnumerable<string> contents)
        {
            File.AppendAllLines(path, contents);
        }

        public void Copy(string sourceFileName, string destFileName, bool overwrite)
        {
            File.Copy(sourceFileName, destFileName, overwrite);
        }

        public void Delete(string path)
        {
            File.Delete(path);
        }
    }
}
