namespace Belmeto.Common.IO
{
    using System.Collections.Generic;

    public interface IFileProxy
    {
        bool Exists(string path);

        void WriteAllText(string path, string contents);

        void WriteAllBytes(string path, byte[] bytes);

        void AppendAllLines(string path, IEnumerable<string> contents);

        void Copy(string sourceFileName, string destFileName, bool overwrite);

        void Delete(string path);
    }
}
