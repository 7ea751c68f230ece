/*
 * Puts directory operations behind an interface: listing file paths with optional search pattern
 * and search option, reading the current directory, and creating or checking directories.
 */
namespace Belmeto.Common.IO
{
    using System.IO;

    public interface IDirectoryProxy
    {
        string[] GetFilePaths(string directoryPath);

        string[] GetFilePaths(string directoryPath, string searchPattern);

        string[] GetFilePaths(string directoryPath, string searchPattern, SearchOption searchOption);

        string GetCurrentDirectory();

        DirectoryInfo CreateDirectory(string path);

        bool Exists(string path);
    }
}
