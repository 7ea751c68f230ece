/*
 * Holds a file name for IFileInfoProxy; Name returns it as given, and Length reads the size from
 * disk on each access.
 */
using System.IO;

namespace Belmeto.Common.IO
{
    public class FileInfoProxy : IFileInfoProxy
    {
        internal string _fileName;

        public FileInfoProxy(string fileName)
        {
            _fileName = fileName;
        }

        public long Length
        {
            get
            {
                // FileInfo.Length throws FileNotFoundException if the file is absent.
                var fileInfo = new FileInfo(_fileName);

                return fileInfo.Length;
            }
        }

        public string Name
        {
            get
            {
                return _fileName;
            }
        }
    }
}
