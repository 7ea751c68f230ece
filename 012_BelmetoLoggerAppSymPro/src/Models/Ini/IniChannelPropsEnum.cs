using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// Each Description text is the key name used in the configuration file, and it may differ from
    /// the member name.
    /// </summary>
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
        /// This key is "P-SCM" in the file while the member is SCM, so match on the description,
        /// not the member name.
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
        /// Serial and calculated channel values are held under single keys rather than one key per
        /// value.
        /// </summary>
        [Description("SerialChannelValues")]
        SerialChannelValues,
        [Description("CalculatedChannelValues")]
        CalculatedChannelValues,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("BoomBearing")] Bearing = BoomBearing,
        [Description("CalculatedChannelValues")] CalcChannelProperties = CalculatedChannelValues,
        [Description("CalculatedChannelValues")] Calculation = CalculatedChannelValues,
        [Description("ExcitationVoltage")] ChannelExcitation = ExcitationVoltage,
        [Description("ExcitationMode")] ChannelExcitationMode = ExcitationMode,
        [Description("AnemHighSpeed")] ChannelFastFilter = AnemHighSpeed,
        [Description("AnemPullup")] ChannelPullup = AnemPullup,
        [Description("AnemSignalType")] ChannelPulseMode = AnemSignalType,
        [Description("P-SCM")] ChannelSCM = SCM,
        [Description("VaneDeadBandNE")] ChannelVaneDeadBandNE = VaneDeadBandNE,
        [Description("VaneDeadBandNW")] ChannelVaneDeadBandNW = VaneDeadBandNW,
        [Description("VaneMountingAngle")] ChannelVaneMountingAngle = VaneMountingAngle,
        [Description("VaneOffset")] ChannelVaneOffset = VaneOffset,
        [Description("Mode")] DataMode = Mode,
        [Description("Type")] DataType = Type,
        [Description("Description")] Descript = Description,
        [Description("ExcitationVoltage")] Excitation = ExcitationVoltage,
        [Description("AnemHighSpeed")] FastFilter = AnemHighSpeed,
        [Description("Height")] MountHeight = Height,
        [Description("MathType")] Output = MathType,
        [Description("AnemPullup")] Pullup = AnemPullup,
        [Description("ReferenceVoltage")] Reference = ReferenceVoltage,
        [Description("P-SCM")] SensorType = SCM,
        [Description("SerialChannelValues")] SerialChannelProperties = SerialChannelValues,
        [Description("SerialChannelValues")] SerialModbus = SerialChannelValues,
        [Description("SerialNumber")] SerialNum = SerialNumber,
        [Description("AnemSignalType")] SignalType = AnemSignalType,
        [Description("ScaleFactor")] Slope = ScaleFactor,
        [Description("MathType")] ThermistorType = MathType,
        [Description("VaneDeadBandNE")] VaneDeadBandNorth = VaneDeadBandNE,
        [Description("VaneDeadBandNW")] VaneDeadBandSouth = VaneDeadBandNW,
    }
}
