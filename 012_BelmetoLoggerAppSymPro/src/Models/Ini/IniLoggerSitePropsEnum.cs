/*
 * Keys of the logger site section: number, description, project, units, reporting period and
 * wiring panel type.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniLoggerSitePropsEnum
    { 
        [Description("Number")]
        Number,
        [Description("Description")]
        Description,
        [Description("Project")]
        Project,
        [Description("Units")]
        Units,
        [Description("ReportingPeriod")]
        ReportingPeriod,
        [Description("WiringPanelType")]
        WiringPanelType
    }
}
