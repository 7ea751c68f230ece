/*
 * Passes directory lookups and creation straight to the static System.IO.Directory methods behind
 * IDirectoryProxy. It holds no state, so any exception from Directory reaches the caller
 * unchanged.
 */
using System.IO;

namespace Belmeto.Common.IO
{
    public class DirectoryProxy : IDirectoryProxy
    {
        public string[] GetFilePaths(string directoryPath)
        {
            return Directory.GetFiles(directoryPath);

        }

        public string[] GetFilePaths(string directoryPath, string searchPattern)
        {
            return Directory.GetFiles(directoryPath, searchPattern);

        }

        public string[] GetFilePaths(string directoryPath, string searchPattern, SearchOption searchOption)
        {
            return Directory.GetFiles(directoryPath, searchPattern, searchOption);
        }

        public string GetCurrentDirectory()
        {
            return Directory.GetCurrentDirectory();
        }

        /// <summary>
        /// Directory.CreateDirectory does not fail when the directory already exists; it returns
        /// that directory's info.
        /// </summary>
        public DirectoryInfo CreateDirectory(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public bool Exists(string path)
        {
            return Directory.Exists(path);
        }
    }
}
