/*
 * Lists calculation property keys; each member's Description attribute text is exactly the
 * member's own name.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniCalcPropsEnum
    {
        [Description("Mode")] Mode,
        [Description("CalcType")] CalcType,
        [Description("Description")] Description,
        [Description("Source1")] Source1,
        [Description("Source2")] Source2,
        [Description("Source3")] Source3,
        [Description("Source4")] Source4,
        [Description("Units")] Units
    }
}
