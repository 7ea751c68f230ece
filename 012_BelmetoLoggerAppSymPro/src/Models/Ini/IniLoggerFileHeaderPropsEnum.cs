/*
 * Single key of the file header section: the format version.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniLoggerFileHeaderPropsEnum
    {
        [Description("FormatVersion")]
        FormatVersion
    }
}
