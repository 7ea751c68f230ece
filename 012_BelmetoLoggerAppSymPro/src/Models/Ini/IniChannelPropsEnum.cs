/*
 * Names the keys of a channel entry in the INI settings. The Description text is the key string as
 * written in the file, and each member's numeric value follows its declaration order from 0.
 * Inserting a member therefore shifts the numbers of every member after it.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniChannelPropsEnum
    {
        [Description("Mode")] 
        Mode,      
        [Description("Type")]
        Type,
        [Description("Description")]
        Description,
        [Description("SerialNumber")]
        SerialNumber,
        [Description("Height")]
        Height,
        [Description("BoomBearing")]
        BoomBearing,
        [Description("ScaleFactor")]
        ScaleFactor,
        [Description("Offset")]
        Offset,
        [Description("AnemSignalType")]
        AnemSignalType,
        [Description("AnemPullup")]
        AnemPullup,
        [Description("AnemHighSpeed")]
        AnemHighSpeed,
        [Description("Units")]
        Units,
        /// <summary>
        /// The only member whose key differs from its name: the key is "P-SCM", not "SCM".
        /// </summary>
        [Description("P-SCM")]
        SCM,
        [Description("VaneMountingAngle")]
        VaneMountingAngle,
        [Description("VaneDeadBandNE")]
        VaneDeadBandNE,
        [Description("VaneDeadBandNW")]
        VaneDeadBandNW,
        [Description("ExcitationMode")]
        ExcitationMode,
        [Description("ExcitationVoltage")]
        ExcitationVoltage,
        [Description("VaneOffset")]
        VaneOffset,
        [Description("ThermistorA")]
        ThermistorA,
        [Description("ThermistorB")]
        ThermistorB,
        [Description("ThermistorC")]
        ThermistorC,
        [Description("ReferenceVoltage")]
        ReferenceVoltage,
        [Description("MathType")]
        MathType,
        /// <summary>
        /// Serial and calculated channel values are the last two keys.
        /// </summary>
        [Description("SerialChannelValues")]
        SerialChannelValues,
        [Description("CalculatedChannelValues")]
        CalculatedChannelValues
    }
}
