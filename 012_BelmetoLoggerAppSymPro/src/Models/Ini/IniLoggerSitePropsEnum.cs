using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Units and ReportingPeriod here apply to the whole site, while Channel has its own Units key.
    /// </summary>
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
        WiringPanelType,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("Project")] ProjectDescription = Project,
        [Description("Project")] ProjectDescriptor = Project,
        [Description("Description")] SiteDescription = Description,
        [Description("Description")] SiteDescriptor = Description,
        [Description("Number")] SiteNumber = Number,
        [Description("Units")] SiteSvUnits = Units,
        [Description("WiringPanelType")] WiringPanel = WiringPanelType,
    }
}
