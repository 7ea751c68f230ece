/*
 * Finds a free file path by numbering the file name.
 */
using System.IO;

namespace Belmeto.Common.IO
{
    public class Utilities
    {
        public static string MakeUniqueFileName(string path)
        {
            string dir = Path.GetDirectoryName(path);
            string fileName = Path.GetFileNameWithoutExtension(path);
            string fileExt = Path.GetExtension(path);
            int n = 1;
            // If report.txt and report (1).txt both exist, the loop returns report (2).txt; a path
            // that is free is returned unchanged.
            while (File.Exists(path))
            {
                path = Path.Combine(dir, fileName + " (" + n + ")" + fileExt);
                n++;
            }

            return path;
        }
    }
}
