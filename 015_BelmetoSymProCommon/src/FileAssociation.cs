/*
 * Registers, checks and removes per-user file type associations under
 * HKEY_CURRENT_USER\Software\Classes. Associate first writes the extension key so it points at a
 * progID. It then writes that progID's description, icon and open command, with the icon and
 * command built from the application's short path. IsAssociated only tests whether the extension
 * key exists, and RemoveAssociation deletes that key but leaves the progID key in place.
 */
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace Belmeto.SymProCommon
{
    public class FileAssociation
    {
        [DllImport("Kernel32.dll")]
        private static extern uint GetShortPathName(string lpszLongPath, [Out] StringBuilder lpszShortPath, uint cchBuffer);

        // Associate file extension with progID, description, icon and application
        public static void Associate(string extension, string progID, string description, int iconIndex, string application)
        {
            var key = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + extension);
            // The extension key is written before the progID check, so an empty or null progID
            // still sets the extension's default value.
            key?.SetValue(string.Empty, progID);

            if (string.IsNullOrEmpty(progID)) return;
            using var subKey = Registry.CurrentUser.CreateSubKey("Software\\Classes\\" + progID);
            if (description != null && subKey != null)
                subKey.SetValue(string.Empty, description);

            if (subKey == null) return;
            var defaultIconValueKey = subKey.CreateSubKey("DefaultIcon");
            defaultIconValueKey?.SetValue(string.Empty, GetShortPath(application) + ",\"" + iconIndex);

            // A null application stops here, after the icon entry; otherwise the open command
            // passes the opened file as the quoted %1 argument.
            if (application == null) return;
            var defaultOpenValueKey =  subKey.CreateSubKey("shell\\open\\command");
            defaultOpenValueKey?.SetValue(string.Empty, GetShortPath(application) + " \"%1\"");
        }

        public static bool IsAssociated(string extension)
        {
            var subKey = Registry.CurrentUser.OpenSubKey("Software\\Classes\\" + extension, false);
            return subKey != null;
        }

        public static void RemoveAssociation(string extension)
        {
            if (IsAssociated(extension))
            {
                Registry.CurrentUser.DeleteSubKey("Software\\Classes\\" + extension, false);
            }
        }

        private static string GetShortPath(string path)
        {
            // The buffer holds up to 1000 characters, and the returned string is whatever
            // GetShortPathName wrote into it.
            var shortPath = new StringBuilder(1000);
            var result = (uint)shortPath.Capacity;

            GetShortPathName(path, shortPath, result);

            return shortPath.ToString();
        }

    }
}
