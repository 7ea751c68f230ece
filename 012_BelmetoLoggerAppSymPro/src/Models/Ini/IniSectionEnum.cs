/*
 * Names the INI section headers, with each Description holding the header text as written in the
 * file. The last member, InstrumentSettings, has no Description attribute, unlike all the others.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniSectionEnum
    {
        [Description("FileHeader")]
        FileHeader,
        [Description("LoggerLocation")]
        LoggerLocation,
        [Description("LoggerSite")]
        LoggerSite,
        /// <summary>
        /// Header text starts with a lower-case "i", unlike the member name; the same holds for
        /// both Modbus sections.
        /// </summary>
        [Description("iPackNetwork")]
        IPackNetwork,
        [Description("Channel")]
        Channel,
        [Description("EmailSchedule")]
        EmailSchedule,
        [Description("LoggerInitiatedSchedule")]
        LoggerInitiatedSchedule,
        [Description("LoggerListeningSchedule")]
        LoggerListeningSchedule,
        [Description("TimeService")]
        TimeService,
        [Description("iPackModbus")]
        IPackModbus,
        [Description("iPackModbusSecurity")]
        IPackModbusSecurity,

        // Names the main program (020) uses.
        InstrumentSettings,
    }
}
