/*
 * Names the configurable properties of a sensor channel as integers, covering logging mode,
 * identity, mounting, scaling, thermistor, analog, serial, calculated-input, excitation and date
 * settings.
 */
using System.ComponentModel;

namespace Belmeto.SymProCommon.Cloud
{
    public enum ChannelProperty
    {
        /// <summary>
        /// Only DataLoggingMode has an explicit value (0); every later member is one more than the
        /// previous, so inserting or reordering members shifts all later values.
        /// </summary>
        DataLoggingMode = 0,
        ChannelNumber,
        Description,
        SerialNum,
        VaneMountingAngle,
        Height,
        Bearing,
        Scale,
        Offset,
        Units,
        EastSide,
        WestSide,
        ThermistorA,
        ThermistorB,
        ThermistorC,
        AnalogScmType,
        AnalogVoltage,
        SerialMeasureand,
        SerialCommPort,
        SerialClientAddress,
        SerialRegisterAddress,
        SerialFanOn,
        SerialTempChannel,
        SerialTempChannelThreshold,
        CalculatedGhiChannel,
        CalculatedDifChannel,
        CalculatedNumeratorChannel,
        CalculatedDenominatorChannel,
        CalculatedAlbedoRhiChannel,
        CalculatedAlbedoGhiChannel,
        CalculatedInputChannel,
        PullUpEnabled,
        SignalType,
        ExcitationMode,
        ExcitationValue,
        FastFilterEnabled,
        AnalogMode,
        EffectiveDate,
        FromDate,
        ToDate
    }
}
