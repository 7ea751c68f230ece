/*
 * Gathers the program's shared enumerations as types nested in one static class, so callers write
 * Enums.Activity, Enums.SVDataType and so on, plus two extension methods that sort SVDataType
 * values into vane groups. Many members carry a ResourceKey attribute holding a key string, some a
 * Description text, and SVReportingPeriod also carries XmlEnum names for XML serialization.
 * Several members are aliases that reuse an earlier value, and a member declared after an alias
 * counts on from the alias's value, which is why a few later members restart at an explicit
 * number. Most numbering is positional, so inserting a member shifts every later value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Belmeto.SymProCommon
{
    /// <summary>
    /// Must be a static, non-nested class to host the extension methods IsOldVane and IsAnyVane;
    /// every enum sits inside it, so outside code always qualifies them as Enums.X.
    /// </summary>
    public static class Enums
    {
        /// <summary>
        /// Byte-backed and numbered by position, Offline 0 to UpgradingFirmware 3, so
        /// default(Activity) reads as Offline.
        /// </summary>
        public enum Activity : byte
        {
            [ResourceKey("EnumActivityOffline")]
            Offline,
            [ResourceKey("EnumActivityIdle")]
            Idle,
            [ResourceKey("EnumActivityDownloadData")]
            DownloadingData,
            [ResourceKey("EnumActivityUpgradeFW")]
            UpgradingFirmware
        }

        /// <summary>
        /// None is 0, so a field of this type that was never set reads as None rather than Fixed or
        /// Auto.
        /// </summary>
        public enum XAxisScaleMode
        {
            None,

            Fixed,

            Auto
        }

        /// <summary>
        /// Each value is the interval length in seconds, so a member can be used directly as a
        /// second count: TenMinutes is 600 and SixtyMinutes 3600, while None is 0.
        /// </summary>
        public enum AveragingInterval : Int32
        {
            None = 0,

            [ResourceKey("EnumAvgInterval1Min")]
            OneMinute = 60,

            [ResourceKey("EnumAvgInterval2Min")]
            TwoMinutes = 120,

            [ResourceKey("EnumAvgInterval5Min")]
            FiveMinutes = 300,

            [ResourceKey("EnumAvgInterval10Min")]
            TenMinutes = 600,

            [ResourceKey("EnumAvgInterval15Min")]
            FifteenMinutes = 900,

            [ResourceKey("EnumAvgInterval30Min")]
            ThirtyMinutes = 1800,

            [ResourceKey("EnumAvgInterval60Min")]
            SixtyMinutes = 3600,

            /// <summary>
            /// 60 × 60 × 24 = 86,400 seconds in one day.
            /// </summary>
            [ResourceKey("EnumAvgIntervalDaily")]
            Daily = 60 * 60 * 24,

            /// <summary>
            /// Counts a month as exactly 30 days: 60 × 60 × 24 × 30 = 2,592,000 seconds, which fits
            /// easily in Int32; months of 28, 29 or 31 days do not match this length.
            /// </summary>
            [ResourceKey("EnumAvgIntervalMonthly")]
            Monthly = 60 * 60 * 24 * 30,
        }

        /// <summary>
        /// The uppercase members are aliases, not new values: BOOLEAN equals NoScaling (0),
        /// INTEGER_10x is 1 and INTEGER_100x is 2, so a switch cannot have case labels for both a
        /// member and its alias, since the compiler rejects duplicate case values.
        /// </summary>
        public enum CalculatedDataType : byte
        {
            NoScaling = 0,
            UInt16DivideBy10 = 1,
            UInt16DivideBy100 = 2,
            // Names 007's calculated channel scaling uses for the values above.
            BOOLEAN = NoScaling,
            INTEGER_10x = UInt16DivideBy10,
            INTEGER_100x = UInt16DivideBy100
        }

        /// <summary>
        /// Average to RMS are explicit 0 to 4; Entire has no initializer and so becomes 5.
        /// </summary>
        public enum ChannelDataType : int
        {
            [ResourceKey("DataTypeAve")]
            Average = 0,
            [ResourceKey("DataTypeMin")]
            Min = 1,
            [ResourceKey("DataTypeMax")]
            Max = 2,
            [ResourceKey("DataTypeSD")]
            StandardDeviation = 3,
            // Used by 011's time series report.
            RMS = 4,

            // Names the main program (020) uses.
            Entire,
        }

        /// <summary>
        /// Numeric values are period lengths in seconds, while XmlEnum sets the text written to and
        /// read from XML as the minute count, so _5Minutes has the value 300 but appears as "5";
        /// renaming a member with an XmlEnum keeps its XML form, while changing the XmlEnum string
        /// changes it.
        /// </summary>
        [Serializable]
        public enum SVReportingPeriod
        {
            /// <summary>
            /// Default, InstrumentOriginal and RawData all hold 0, so ToString or Enum.GetName on 0
            /// may return any of the three names; only Default carries the XmlEnum "0".
            /// </summary>
            [XmlEnum("0")]
            [ResourceKey("EnumSVRptPeriodDefault")]
            Default = 0,

            // Names the export (002) uses for the period as logged: no averaging.
            [XmlIgnore]
            InstrumentOriginal = Default,
            [XmlIgnore]
            RawData = Default,

            /// <summary>
            /// The leading underscore is there because a C# identifier cannot start with a digit.
            /// </summary>
            [XmlEnum("1")]
            [ResourceKey("EnumSVRptPeriod1Min")]
            _1Minute = 60,

            [ResourceKey("EnumSVRptPeriod2Mins")]
            [XmlEnum("2")]
            _2Minutes = 120,

            [ResourceKey("EnumSVRptPeriod5Mins")]
            [XmlEnum("5")]
            _5Minutes = 300,

            [ResourceKey("EnumSVRptPeriod10Mins")]
            [XmlEnum("10")]
            _10Minutes = 600,

            [ResourceKey("EnumSVRptPeriod15Mins")]
            [XmlEnum("15")]
            _15Minutes = 900,

            [XmlEnum("30")]
            [ResourceKey("EnumSVRptPeriod30Mins")]
            _30Minutes = 1800,

            [ResourceKey("EnumSVRptPeriod60Mins")]
            [XmlEnum("60")]
            _60Minutes = 3600,

            // Names the main program (020) uses.
            None,
            /// <summary>
            /// None follows _60Minutes and therefore takes 3601, Priority 3602; neither has an
            /// XmlEnum, so XmlSerializer writes them under their member names.
            /// </summary>
            Priority,
        }

        /// <summary>
        /// Byte values are explicit and skip 1 and 5; WINDSENSOR counts on from UnipolarGnd (7) as
        /// 8, then Voltage 9, SVAutoRange 10 and Unknown 11.
        /// </summary>
        [Serializable]
        public enum SVAnalogMode : byte
        {
            [ResourceKey("EnumSVAnalogModeBiPolarDiff")]
            BipolarDiffPairs = 0,
            [ResourceKey("EnumSVAnalogModeBiPolarCommRef")]
            BipolarCommRef = 0x2,
            [ResourceKey("EnumSVAnalogModeTemp")]
            Temperature = 0x3,
            [ResourceKey("EnumSVAnalogModeUniPolarDiff")]
            UnipolarDiffPairs = 0x4,
            [ResourceKey("EnumSVAnalogModeUniPolarCommGround")]
            UnipolarComGnd = 0x6,
            [ResourceKey("EnumSVAnalogModeUniPolarGround")]
            UnipolarGnd = 0x7,
            // Names 012 uses that the list above lacks.
            WINDSENSOR,
            Voltage,
            SVAutoRange,

            // Names the main program (020) uses.
            Unknown,
        }

        /// <summary>
        /// Analog is pinned at 0 and the rest count up by position: Calculation is 4,
        /// AccumulatedPulse 5 and WaveSpectralDensity 9.
        /// </summary>
        [Serializable]
        public enum SVChannelType
        {
            [ResourceKey("EnumSVChannTypeAnalog")]
            Analog = 0,
            [ResourceKey("EnumSVChannTypeDigital")]
            Digital,
            [ResourceKey("EnumSVChannTypeRS485")]
            RS485,
            [ResourceKey("EnumSVChannTypeDiag")]
            Diagnostic,
            [ResourceKey("EnumSVChannTypeCalculation")]
            Calculation,
            // Names the main program (020) uses.
            AccumulatedPulse,
            Battery,
            Raw,
            Temperature,
            WaveSpectralDensity,
        }

        /// <summary>
        /// Values follow declaration order, not the channel numbers in the names: Analog13To15 is
        /// 0, Analog16To19 1, Counters 2, Analog20To26 3, and so on up to Wind at 12.
        /// </summary>
        [Serializable]
        public enum SVChannelGroup
        {
            [ResourceKey("EnumSVChannGroupAnalog2v5vExcit")]
            Analog13To15 = 0,
            [ResourceKey("EnumSVChannGroupAnalog5v12vExcit")]
            Analog16To19,
            [ResourceKey("EnumSVChannGroupCount")]
            Counters,
            [ResourceKey("EnumSVChannGroupAnalog")]
            Analog20To26,
            [ResourceKey("EnumSVChannGroupRS485")]
            RS485,
            [ResourceKey("EnumSVChannGroupDiag")]
            Diagnostic,
            [ResourceKey("EnumSVChannGroupCalculated")]
            Calculated,

            // Names the main program (020) uses.
            Data,
            Direction,
            Humidity,
            Pressure,
            Temperature,
            Wind,
        }

        /// <summary>
        /// The voltage in a name is not its value: Exc_0V0 is 0, Exc_2V5 1, Exc_5V0 2 and ExcBatt
        /// 3; the later names continue up to VrefAndRs485 at 12.
        /// </summary>
        [Serializable]
        public enum SVChannelExcitation
        {
            [ResourceKey("EnumSVChannExcit0V")]
            Exc_0V0,
            [ResourceKey("EnumSVChannExcit2V")]
            Exc_2V5,
            [ResourceKey("EnumSVChannExcit5V")]
            Exc_5V0,
            [ResourceKey("EnumSVChannExcit12V")]
            ExcBatt,
            // Names 012 uses that the list above lacks.
            SVEXCITATION_SWITCHED,
            SVEXCITATION_EXTERNAL,
            Excitation15mV,

            // Names the main program (020) uses.
            ExcitationA,
            NA,
            NexusBarometricPressure,
            Rs485,
            Vref,
            VrefAndRs485,
        }

        /// <summary>
        /// Off 0, On 1, Pulsed 2; the uppercase SWITCHED (3) and MIXED (4) are separate values, not
        /// aliases of On or Pulsed.
        /// </summary>
        [Serializable]
        public enum SVChannelExcitationMode
        {
            [ResourceKey("EnumSVChannExcitModeOff")]
            Off,
            [ResourceKey("EnumSVChannExcitModeConstOn")]
            On,
            [ResourceKey("EnumSVChannExcitModePulseOn")]
            Pulsed,
            // Names 012 uses that the list above lacks.
            SWITCHED,
            MIXED,
            ANALOG_OUTPUT,

            // Names the main program (020) uses.
            Excitation_PerReportingPeriod_Sampling_SingleEnded,
        }

        /// <summary>
        /// Vane is 0, so a default value reads as Vane; NoSCM is 2.
        /// </summary>
        [Serializable]
        public enum SVSCMStatus
        {
            Vane,
            Linear,
            NoSCM
        }

        /// <summary>
        /// Byte-backed: Anem to ModbusRTU are 0 to 12, 13 to 98 have no name, Unknown is 99 and
        /// StatusResponse 100, and the remaining members count on by position up to
        /// SpectralPulseDaily at 181, leaving room for 74 more before the byte limit of 255 makes
        /// the compiler reject the enum.
        /// </summary>
        [Serializable]
        public enum SVDataType : byte
        {
            /// <summary>
            /// Anem and Totalizer are the only types that ImperialMetricConvert.Convert and
            /// MetricToImperial.Convert change; every other type passes through both unchanged.
            /// </summary>
            [ResourceKey("EnumSVDataTypeAnem")]
            Anem,
            [ResourceKey("EnumSVDataTypeAnalog")]
            Generic,
            [ResourceKey("EnumSVDataTypeVane")]
            VaneWithNoOffset,
            [ResourceKey("EnumSVDataTypeTot")]
            Totalizer,
            [ResourceKey("EnumSVDataTypeAnalogSimple")]
            Simple,
            [ResourceKey("EnumSVDataTypeInput")]
            Input,
            [ResourceKey("EnumSVDataTypeDiag")]
            Diagnostic,
            [ResourceKey("EnumSVDataTypeCalculated")]
            Calculated,
            [ResourceKey("EnumSVDataTypeVaneWithOffset")]
            VaneWithOffset,
            /// <summary>
            /// Vane (9) counts for IsAnyVane but not for IsOldVane, which covers only
            /// VaneWithNoOffset (2) and VaneWithOffset (8).
            /// </summary>
            [ResourceKey("EnumSVDataTypeVane")]
            Vane,
            [ResourceKey("EnumSVDataTypeThermistor")]
            Thermistor,
            [ResourceKey("EnumSVDataTypeExtendedAnalog")]
            ExtendedAnalog,
            [ResourceKey("EnumSVDataTypeModbus")]
            ModbusRTU,

            /// <summary>
            /// Explicit, so it stays 99 whatever is inserted before it; a member inserted after it
            /// pushes every later value up by one.
            /// </summary>
            Unknown = 99,

            // Types of 007's SensorHistory (older data type list) that the list above lacks.
            StatusResponse = 100,
            RangeCheckStatus,
            Temperature,
            Humidity,
            Pressure,
            HeaterStatus,
            Intensity,
            Other,
            // Names 012 uses that the list above lacks.
            eSVDTSD3DMinimum,
            eSVDTRMS3DMinimum,
            eSVDTTypeMaximum,
            NORMAL,
            VECTOR,
            VECTORCLEARED,
            VOLTAGE,
            TC_CELCIUS,
            VECTOREXTENDED,
            /// <summary>
            /// VaneSlope1440, VaneSlope144, AdvWindMaxVane, VaneV5 and the other vane-named members
            /// below count for neither IsOldVane nor IsAnyVane.
            /// </summary>
            VaneSlope1440,
            VaneSlope144,
            Event,
            /// <summary>
            /// Voltage (120) and VOLTAGE (114) differ only in case, yet they are distinct members
            /// with distinct values, since C# names are case-sensitive.
            /// </summary>
            Voltage,
            LogicalChange,
            WattHours,
            Transition,
            BinaryWave,
            WattHourHr,
            Accumulation,
            AnalogPlusBinaryWave,
            Counter,
            Frequency,
            THIRD_PARTY,
            AdvWindMaxVane,
            VaneV5,

            // Types of 011's time series report (a newer data type list) that the lists above lack.
            SonicVertWind,
            SonicWindDirection,
            Precipitation,
            ExternalVoltage,
            ExternalCurrent,
            Logger,

            // Names the main program (020) uses.
            ANALOG_MATH,
            AnalogCurrentEngineering,
            AnalogRaw,
            AnalogVoltageDC,
            AnalogWindDirection,
            Communication,
            DISPLACEMENT,
            EventAccumulation,
            ExtendedWindVane,
            IEPE,
            Isolation,
            MODBUS_REGISTER,
            MaxGust,
            Modem,
            PeakDirVane,
            Polarity,
            PulseDirection,
            PulseFast,
            PulseGeneric,
            PulseGeneric_RateOfChange,
            RelativeHumidityRate,
            SCMAnalog,
            SCMVaneToneADC,
            STRAIN,
            SVDigital,
            SerialSensorRead,
            SingleScalar,
            SingleScalarPacket,
            SingleScalarTilt,
            SingleVane,
            SymprovaneWithWipersNoAnalogOutput,
            TILT,
            TemperatureRate,
            Tls,
            UINT_32,
            UIntADCounts,
            UIntAmpsMilli,
            VELOCITY,
            VW_CRACK,
            VW_FREQUENCY,
            VW_INCLINATION,

            // Names the main program (020) uses.
            SpectralPulseSingle,
            SpectralPulseDaily,
        }

        /// <summary>
        /// Extension method, callable as dataType.IsOldVane(): true only for VaneWithNoOffset and
        /// VaneWithOffset, so Enums.SVDataType.Vane.IsOldVane() is false while Vane.IsAnyVane() is
        /// true.
        /// </summary>
        public static bool IsOldVane(this SVDataType dataType)
        {
            return dataType == SVDataType.VaneWithNoOffset || dataType == SVDataType.VaneWithOffset;
        }

        /// <summary>
        /// Adds Vane to the two types of IsOldVane; any other member, or an undefined byte cast
        /// into the enum, gives false.
        /// </summary>
        public static bool IsAnyVane(this SVDataType dataType)
        {
            return dataType == SVDataType.VaneWithNoOffset 
                || dataType == SVDataType.VaneWithOffset
                || dataType == SVDataType.Vane;
        }

        /// <summary>
        /// Byte-backed and numbered on from the alias NONE: because NONE is 0, Thermopile9128 takes
        /// 1 and Thermistor9420 12, SCM200P_VOLTAGE_TEMP continues at 13 and WindSentry2 ends at
        /// 52. Each Description holds a text with the part number, signal range, input kind and
        /// excitation.
        /// </summary>
        [Serializable]
        public enum SVSCMTYPE : byte
        {
            /// <summary>
            /// None and NONE are one value, 0, so a test against either name matches the same
            /// value.
            /// </summary>
            [Description("No Sensor")]
            [ResourceKey("EnumSVSCMTypeNone")]
            None = 0x00,
            // Name used by 007's data point scaling.
            NONE = None,
            [Description("P-SCM #9128, (-6 to 58) mV, Diff Input, No EXC")]
            [ResourceKey("EnumSVSCMTypeThermo")]
            Thermopile9128,
            [Description("P-SCM #9129, (0 to 160) uA, SE Input, No EXC")]
            [ResourceKey("EnumSVSCMTypeLicor")]
            LicorPyra9129,
            [Description("P-SCM #9134, (-2.5 to 2.5) V, SE Input, No EXC")]
            [ResourceKey("EnumSVSCMTypeRMYProp")]
            RmyVerticalProp9134,
            [Description("P-SCM #9136, (0 to 5) V, Diff Input, Const 15uA No EXC")]
            [ResourceKey("EnumSVSCMTypeThermistor")]
            Thermistor9136,
            [Description("P-SCM #9137, (0 to 20) mA, SE Input, Constant 12V EXC")]
            [ResourceKey("EnumSVSCMType020MA")]
            _0_20MA_9137,
            [Description("P-SCM #9130, (0 to 5) V, SE Input, Pulsed 5V EXC")]
            [ResourceKey("EnumSVSCMType5VPulsed")]
            Pulsed5_0_5V_9130,
            [Description("P-SCM #9131, (0 to 5) V, SE Input, Pulsed 12V EXC")]
            [ResourceKey("EnumSVSCMType12VPulsed")]
            Pulsed12_0_5V_9131,
            [Description("P-SCM #9132, (0 to 5) V, SE Input, Constant 12V EXC")]
            [ResourceKey("EnumSVSCMType12VConst")]
            Constant12_0_5V_9132,
            [Description("P-SCM #9133, (0 to 5) V, SE Input, Pulsed 2.5V EXC")]
            [ResourceKey("EnumSVSCMType2VPulsed")]
            Pulsed25_0_5V_9133,
            [Description("P-SCM #9135, (0 to 30) V, SE Input, Constant 12V EXC")]
            [ResourceKey("EnumSVSCMType28V12VConst")]
            Constant12_0_28V_9135,
            [Description("P-SCM #9410, (0 to 5) V, SE Input, Constant 5V EXC")]
            [ResourceKey("EnumSVSCMType5VConstant")]
            Constant5_0_5V_9410,
            [Description("P-SCM #9420 (0-5)V, Diff Input, Const 15uA No Exc, 2/4w")]
            [ResourceKey("EnumSVSCMTypeThermistor9420")]
            Thermistor9420,
            // Names 012 uses that the list above lacks.
            SCM200P_VOLTAGE_TEMP,
            SCM200P_WINDDIR,
            SCM200P_ANALOG_5V,
            SCM200P_ANALOG_EXT,
            SCM200P_ANALOG_THM,
            SCM200P_ANALOG_MIXED2,
            SCM200P_FREQMETEREXT,
            SCM200P_FREQMETEREXT2,
            SVSCM200PPULSECOUNTER3,
            SV2C,
            SV2F,
            Pyranometer,
            Pyrgeometer,
            WP2,
            Undefined,
            ISCMVersion1xUnknown,
            ISCMVersion2xStarter,
            ISCMVersion2xStandard,
            ISCMVersion2xWithNic,
            ISCMVersion3xStandard,
            ISCMVersion3xExtended,
            ISCMVersion3xStandardWithNic,
            ISCMVersion3xExtendedWithNic,
            XLREVersion1xNic,
            ISPVersion1x,
            ISPVersion2x,
            ISPVersion2xWithNic,

            // Names the main program (020) uses.
            BELMETO200P,
            BELMETO200PCanada,
            BELMETO200PChina,
            CUP_ANEMOMETER,
            Current4to20mA,
            Current4to20mAPlus200msDelay,
            DIRECT,
            HYBVANE024A,
            Resistance,
            VECMET_2D024A,
            WN75,
            WindSentry1,
            WindSentry2,
        }

        /// <summary>
        /// Volts is 0 and therefore the default; Amps is 1 and MicroAmps 2.
        /// </summary>
        [Serializable]
        public enum SVSCMUnits
        {
            [ResourceKey("EnumSVSCMUnitsVolt")]
            Volts = 0,
            [ResourceKey("EnumSVSCMUnitsAmp")]
            Amps,
            [ResourceKey("EnumSVSCMUnitsMicroAmp")]
            MicroAmps
        }

        /// <summary>
        /// None (0) and Unknown (1) are separate values that share the ResourceKey string
        /// "Unknown"; Channel16 is 2 and Channel26 3, so the count in a name is not the value.
        /// Regular continues at 4 and SingleEnded ends at 12.
        /// </summary>
        [Serializable]
        public enum WiringPanelTypeExtended : byte
        {
            [ResourceKey("Unknown")]
            None = 0,
            [ResourceKey("Unknown")]
            Unknown = 1,
            [ResourceKey("EnumWiringPanelType16Channel")]
            Channel16 = 2,
            [ResourceKey("EnumWiringPanelType26Channel")]
            Channel26 = 3,
            // Name(s) used by 005 (logger protocol).
            Regular,
            // Names 012 uses that the list above lacks.
            Swept,
            WagonMountInternal,
            WagonMountExternal05V,
            StandAloneInternal,
            StandAloneExternal05V,

            // Names the main program (020) uses.
            Diff,
            FourWire,
            SingleEnded,
        }


        /// <summary>
        /// Byte values run in declared order from None (0) to SwingingCumulative (12); RATIO is an
        /// alias of Ratio (5).
        /// </summary>
        [Serializable]
        public enum CalculatedMathFunction : byte
        {
            [ResourceKey("EnumCalculatedMathFunctionNone")]
            None,
            [ResourceKey("EnumCalculatedMathFunctionDni")]
            Dni,
            [ResourceKey("EnumCalculatedMathFunctionZenithAngle")]
            ZenithAngle,
            [ResourceKey("EnumCalculatedMathFunctionAzimuthAngle")]
            AzimuthAngle,
            [ResourceKey("EnumCalculatedMathFunctionAlbedo")]
            Albedo,
            [ResourceKey("EnumCalculatedMathFunctionRatio")]
            Ratio,
            [ResourceKey("EnumCalculatedMathFunctionDailyInsolation")]
            DailyInsolation,
            [ResourceKey("EnumCalculatedMathFunctionDailySum")]
            DailySum,
            GHIBasedCalc,
            RatioBased,
            PlaneOfArrayTransposition,
            RunningAvg,
            SwingingCumulative,
            // Name used by 007's calculated channel scaling.
            RATIO = Ratio,
            // Functions the export's sensor history block (002) names.
            EffectiveWind = SwingingCumulative + 1,
            SpecificEnthalpy,
            PositionScaler,
            IsoSuite,
            IceProb,
            Sum,
            // Names 012 uses that the list above lacks.
            PP,
            SE,
            GHI,
            DIF,
            DILChannelDerivation,

            // Names the main program (020) uses.
            Isolation,
        }

        /// <summary>
        /// Imperial is 0, SI 1 with Metric as its alias, and Kpa 2, counted on from the alias.
        /// </summary>
        [Serializable]
        public enum SvUnits : byte
        {
            [ResourceKey("EnumSVUnitsImp")]
            Imperial,            
            [ResourceKey("EnumSVUnitsIntSys")]
            SI,
            // Name used by the import (013).
            Metric = SI,

            // Names the main program (020) uses.
            Kpa,
        }

        /// <summary>
        /// Unknown is 0, so a default value reads as Unknown; None is a separate member with value
        /// 8, so a test against None does not match a zero value.
        /// </summary>
        [Serializable]
        public enum ChannelMathType : byte
        {
            [ResourceKey("EnumChannelMathTypeUnknown")]
            Unknown,
            // linear or vane channel scaling
            [ResourceKey("EnumChannelMathTypeLinear")]
            Linear,            
            [ResourceKey("EnumChannelMathTypeVane")]
            Vane,
            // thermistor processing (Steinhart-Hart equation)                        
            [Description("Steinhart-Hart Equation")]
            [ResourceKey("EnumChannelMathTypeThermistorSH")]
            SteinhartHartThermistor,
            [ResourceKey("EnumChannelMathTypeTotalSH")]
            Total,
            Wind,
            Temperature,
            // Name(s) used by 005 (logger protocol).
            Calculated,
            // Names 012 uses that the list above lacks.
            None,
            CommonMode,
            CumulativeStairStep
        }


        /// <summary>
        /// Scheduled is 0 and the default, Retry 1, UserInitiated 2.
        /// </summary>
        [Serializable]
        public enum CallReason
        {
            [ResourceKey("EnumCallReasonScheduled")]
            Scheduled,

            [ResourceKey("EnumCallReasonRetry")]
            Retry,

            [ResourceKey("EnumCallReasonUserInit")]
            UserInitiated,
        }

        /// <summary>
        /// Scaled through Transparent_RawCount are 0 to 11; the aliases that follow reuse 1, 2 and
        /// 3, so Raw (1) and RAW (3) differ only in case yet are different values.
        /// </summary>
        public enum ExportMode
        {
            [Description("Scaled")]
            [ResourceKey("EnumExpModeScaled")]
            Scaled,

            [Description("Sensor")]
            [ResourceKey("EnumExpModeSensor")]
            SensorSignal,

            [Description("P-SCM")]
            [ResourceKey("EnumExpModePSCM")]
            SCMSignal,

            [Description("Unscaled")]
            [ResourceKey("EnumExpModeUnscaled")]
            Unscaled,

            [Description("Normal")]
            [ResourceKey("EnumExpModeNormal")]
            Normal,

            [Description("Full")]
            [ResourceKey("EnumExpModeFull")]
            Full,

            // Modes named by the transparent export (002).
            Default,
            NotConfigurable,
            Archive,
            Engineering_Standard,
            Transparent_Volts,
            Transparent_RawCount,

            // Names 007's data point export uses for the modes above: LEVEL/Raw stop at
            // the sensor signal, EU/Scm add the P-SCM scaling, RAW/Xml keep the stored value.
            LEVEL = SensorSignal,
            Raw = SensorSignal,
            EU = SCMSignal,
            Scm = SCMSignal,
            RAW = Unscaled,
            Xml = Unscaled,
            /// <summary>
            /// Set explicitly to 12: counting on from Xml (3), an implicit value would be 4 and
            /// equal Normal. Universal then takes 13, and Alarms through XO2 take 14 to 20.
            /// </summary>
            LOGGER = Transparent_RawCount + 1,
            // Mode named by 010's stored generic data point (no scaling at all).
            Universal,

            // Names the main program (020) uses.
            Alarms,
            All,
            DailySummary,
            Minute1,
            NovaONE,
            TimeHistory,
            XO2,
        }

        /// <summary>
        /// Component type byte of a package header: 0 when unknown, 0x0C for the logger.
        /// </summary>
        public enum SVComponentType : byte
        {
            Unknown = 0,
            VBelmeto2 = 0x0C
        }

        /// <summary>
        /// Fault 0 to Error 3, with Persistent aliasing Error; Alarm and FailSafe count on from the
        /// alias as 4 and 5.
        /// </summary>
        [Serializable]
        public enum EventClass{

            Fault,
            Action,
            Info,            
            Error,
            // Name used by the export (002): the class whose first parameter carries an error code.
            Persistent = Error,

            // Names the main program (020) uses.
            Alarm,
            FailSafe,
        }
        
        /// <summary>
        /// These enums define file format that package should be in. For instance if we want to create and upload raw package,
        /// it should set to RAW. Other packages are compressed, encrypted or combination of both (order is: encrypt than compress)
        /// </summary>
        [Serializable]
        public enum PackageFileFormat : byte
        {            
            /// <summary>
            /// RAW is 0 and COMPRESSED_AND_ENCRYPTED 3, after the two single steps; GoldenWord
            /// continues as 4.
            /// </summary>
            RAW,
            ENCRYPTED,
            COMPRESSED,
            COMPRESSED_AND_ENCRYPTED,
            // Name(s) used by 005 (logger protocol).
            GoldenWord
        }


        /// <summary>
        /// Types of card formats (reflects firmware edition)
        /// </summary>
        [Serializable]
        public enum CardFormats : byte
        {
            /// <summary>
            /// Numbered 0 to 3 in declared order with Unknown at 4, so a zero byte reads as
            /// GSSD_FORMAT_FAT_UNM.
            /// </summary>
            GSSD_FORMAT_FAT_UNM,
            GSSD_FORMAT_FAT_12,
            GSSD_FORMAT_FAT_16,
            GSSD_FORMAT_FAT_32,
            Unknown
        }

        /// <summary>
        /// Types of cards supported by the system (reflects firmware edition)
        /// </summary>
        [Serializable]
        public enum CardTypes : byte
        {
            /// <summary>
            /// Starts at 1, so 0, the default of a field of this type, matches no member; Unknown
            /// follows MMC as 3.
            /// </summary>
            GSSD_CARD_TYPE_SD = 0x1,
            GSSD_CARD_TYPE_MMC = 0x2,
            Unknown
        }

        /// <summary>
        /// Voltage reference values - may be different for different sensor products
        /// </summary>
        public enum ChannelReferenceVoltage : byte
        {
            /// <summary>
            /// 0 stands for an unknown reference; Low and High alias 1 and 2, and
            /// ADREFERENCE_EXTERNAL counts on from High as 3, Voltage10V as 4.
            /// </summary>
            [ResourceKey("EnumChannelReferenceVoltageUnknown")]
            VoltageValueUnknown = 0x00,
            [ResourceKey("EnumChannelReferenceVoltage2V5")]
            VoltageValue2V5 = 0x01,
            [ResourceKey("EnumChannelReferenceVoltage5V")]
            VoltageValue5V0 = 0x02,
            // Names used by the export (002).
            Low = VoltageValue2V5,
            High = VoltageValue5V0,
            // Names 012 uses that the list above lacks.
            ADREFERENCE_EXTERNAL,
            Voltage10V
        }


        /// <summary>
        /// Explicit 0 to 3 for the four named report kinds; AccelRmsVsTime follows as 4.
        /// </summary>
        [Serializable]
        public enum ReportType : Int32
        {
            [ResourceKey("ReportTypeSummary")]
            Summary = 0,

            [ResourceKey("ReportTypeTimeSeries")]
            TimeSeries = 1,

            [ResourceKey("ReportTypeFrequencyDistribution")]
            FrequencyDistribution = 2,

            [ResourceKey("ReportTypeWindRose")]
            WindRose = 3,

            // Names the main program (020) uses.
            AccelRmsVsTime,
        }

        /// <summary>
        /// Values are list positions, not day counts: LastSeven is 2 and LastThirty 3; Other
        /// becomes 6 and Period6S 7.
        /// </summary>
        public enum ReportPeriod : int
        {
            [ResourceKey("ReportPeriodCustom")]
            Custom = 0,
            [ResourceKey("ReportPeriodLastDay")]
            LastDay = 1,
            [ResourceKey("ReportPeriodSeven")]
            LastSeven = 2,
            [ResourceKey("ReportPeriodThirty")]
            LastThirty = 3,
            [ResourceKey("ReportPeriodMonthly")]
            Monthly = 4,
            [ResourceKey("ReportPeriodLastYear")]
            LastYear = 5,

            // Names the main program (020) uses.
            Other,
            Period6S,
        }

        /// <summary>
        /// The value picks a layout rather than counting sectors: None is 0, SixteenSectors 1 and
        /// ThirtyTwoSectors 2.
        /// </summary>
        public enum WindRoseSectors
        {
            None = 0,

            SixteenSectors = 1,

            ThirtyTwoSectors = 2
        }

        //  <summary>
        ///  Mobile network type
        //  </summary>
        public enum MobileAccessType : byte
        {
            /// <summary>
            /// Gsm 0, Auto 1, Umts 2, so a zero byte reads as Gsm.
            /// </summary>
            Gsm = 0,
            Auto = 1,
            Umts = 2
        }

        //  <summary>
        ///  Enum IPackModel
        /// 
        ///  description: IPack model 
        //  </summary>
        public enum IPackModel : int
        {
            /// <summary>
            /// Positional int values from iPackACCESS (0) to None (16); the explicit 17 on Unknown
            /// equals what it would get anyway, and I2 onward continue from 18.
            /// </summary>
            [ResourceKey("EnumIPackModelAccess")] iPackACCESS,
            [ResourceKey("EnumIPackModelGSM")] iPackGPSGSM,
            /// <summary>
            /// Obsolete makes the compiler warn wherever the two CDMA members are used, while they
            /// keep their values 2 and 3 so every later member keeps its number.
            /// </summary>
            [Obsolete("Code related to CDMA is expected to be safely removed after 2019")]
            [ResourceKey("EnumIPackModelCDMA")] iPackGPSCDMA,
            [Obsolete("Code related to CDMA is expected to be safely removed after 2019")]
            [ResourceKey("EnumIPackModelCDMAC1")] iPackGPSCDMAC1,
            [ResourceKey("EnumIPackModelDirect")] iPackGPSDirect,
            [ResourceKey("EnumIPackModelDoCoMo")] iPackGPSDoCoMo,
            [ResourceKey("EnumIPackModelIridium")] iPackGPSIridium,
            [ResourceKey("EnumIPackModelGSMR1")] iPackGPSGSMR1,
            [ResourceKey("EnumIPackModelGSM3G")] iPackGPSGSM3G,
            [ResourceKey("EnumIPackModelLteTdd")] iPackGpsLteTdd,
            [ResourceKey("EnumIPackModelLteAtt")] iPackGpsLteAtt,
            [ResourceKey("EnumIPackModelLteVzw")] iPackGpsLteVzw,
            [ResourceKey("EnumIPackModelAccessTdd")] iPackAccessTdd,
            [ResourceKey("EnumIPackModelDoCoMoLte")] iPackGPSDoCoMoLte,
            [ResourceKey("EnumIPackModelAccessLteG")] iPackAccessLteG,
            [ResourceKey("EnumIPackModelLteG")] iPackGpsLteG,
            [ResourceKey("EnumIPackModelNone")] None,
            [ResourceKey("EnumIPackModelUnknown")] Unknown = 17,
            // Names 012 uses that the list above lacks.
            I2,
            I3,
            NoneNone,
            WagonMountNone,
            WagonMountThermistor,
            WagonMountCurrent,
            WagonMountAcDc,
            WagonMountDcRemote,
            WagonMountAnalog,
            WagonMountUltrasonic,
            WagonMountRainGuage,
            WagonMountTippingBucket,
            ReLDR,
            StandAlone,
            DetachableVer2x,
            DetachableVer3x,
            DetachableTristar,
            HydrogenWagMountAnalog,
            WagonMountInternal,
            WagonMountExternal,
            ICDMA,
            CDV,
            TimeModem,
            VaiSala,
            ILink,
            IPack,
            BgX2,
            Rockblock,
            ISAT,
            BgFx,
            BgX1,

            // Names the main program (020) uses.
            BaseStationIsat,
            C6,
            C6z,
            CF2,
            CR1000,
            CR300_LOGGER_BASE_MODEM,
            CR300_LOGGER_WITH_INTERNAL_MODEM,
            CR300_LOGGER_WITH_MODEM,
            CR300_MODBUSRTU_SLAVE_WITH_INTERNAL_MODEM,
            EM6D1,
            Edge3G,
            Flex,
            IPACK2_GSM,
            IPACK2_GSMIP_TELIT,
            IPACK2_SV,
            IPACK_CELLULAR_CDMA_EVDO,
            IPACK_GSM_CDMA,
            IPACK_GSM_CELLULAR,
            IPACK_GSM_EVDO,
            IPACK_GSM_TELIT,
            IPACK_GSM_WAVECOM,
            IP_BASED,
            IPack100G,
            IPack200G,
            IPack300,
            IPackA201Rev0,
            IPackGpsLte3GCat1Cdc,
            IPackGpsLteDual,
            IPackNano,
            IPackProA202Rev0,
            IPackProA202Rev1,
            IpAccessCdma,
            IpAccessLs300,
            IpAccessPro,
            LS300P1,
            LS300P3G,
            LS300P4G,
            LS300T3G,
            LS300T4G,
            LVCDMA,
            LVLTE,
            LVLTEB2,
            LegacyVeriteq,
            ManagedRTU,
            NOTECARD,
            NonModem,
            SPIDERModem,
            SRS100,
            Satellite,
            cairclipseCellModem,
            iPackEthernet,
            iPackWiFiGsm,
        }

        //  <summary>
        ///  Enum IPackModemBand
        /// 
        ///  description: Modem Band values
        //  </summary>	
        public enum IPackModemBand : int
        {
            /// <summary>
            /// All values are positional: NRGCOMNoBand 0, NRGCOMAutoBand 1, the GSM bands 2 to 9,
            /// the 3G bands 10 to 17, the LTE bands 18 to 25, CDMA 26 to 28, Invalid 29, Unknown
            /// 30, and Cat1B13 onward from 31 to TddB48Atl2v1 at 57, so inserting a member anywhere
            /// renumbers everything after it.
            /// </summary>
            [ResourceKey("EnumIPackModemBandNone")]
            NRGCOMNoBand = 0,
            [ResourceKey("EnumIPackModemBandAuto")]
            NRGCOMAutoBand,
            [ResourceKey("EnumIPackModemBandGSM850")]
            NRGCOM_GSM_850,
            [ResourceKey("EnumIPackModemBandGSM900")]
            NRGCOM_GSM_900,
            [ResourceKey("EnumIPackModemBandGSM1800")]
            NRGCOM_GSM_1800,
            [ResourceKey("EnumIPackModemBandGSM1900")]
            NRGCOM_GSM_1900,
            [ResourceKey("EnumIPackModemBandGSM8501800")]
            NRGCOM_GSM_850_1800,
            [ResourceKey("EnumIPackModemBandGSM8501900")]
            NRGCOM_GSM_850_1900,
            [ResourceKey("EnumIPackModemBandGSM9001800")]
            NRGCOM_GSM_900_1800,
            [ResourceKey("EnumIPackModemBandGSM9001900")]
            NRGCOM_GSM_900_1900,
            [ResourceKey("EnumIPackModemBand3G2100")]
            NRGCOM_3G_2100_I,
            [ResourceKey("EnumIPackModemBand3G1900")]
            NRGCOM_3G_1900,
            [ResourceKey("EnumIPackModemBand3G850")]
            NRGCOM_3G_850,
            [ResourceKey("EnumIPackModemBand3G85019002100")]
            NRGCOM_3G_850_1900_2100,
            [ResourceKey("EnumIPackModemBand3G8501900")]
            NRGCOM_3G_850_1900,
            [ResourceKey("EnumIPackModemBand3G900")]
            NRGCOM_3G_900,
            [ResourceKey("EnumIPackModemBand3G9002100")]
            NRGCOM_3G_900_2100,
            [ResourceKey("EnumIPackModemBand3G2100IV")]
            NRGCOM_3G_2100_IV,
            [ResourceKey("EnumIPackModemBand4GLteTdd2600")]
            LteTdd4G2600,
            [ResourceKey("EnumIPackModemBand4GLteTdd1900")]
            LteTdd4G1900,
            [ResourceKey("EnumIPackModemBand4GLteTdd2300")]
            LteTdd4G2300,
            [ResourceKey("EnumIPackModemBand4GLteAtt2100")]
            LteAtt4G2100,
            [ResourceKey("EnumIPackModemBand4GLteAtt1900")]
            LteAtt4G1900,
            [ResourceKey("EnumIPackModemBand4GLteAtt1800")]
            LteAtt4G1800,
            [ResourceKey("EnumIPackModemBand4GLteAtt2600")]
            LteAtt4G2600,
            [ResourceKey("EnumIPackModemBand4GLteAtt900")]
            LteAtt4G900,
            [ResourceKey("EnumIPackModemBand3Cdma2020")]
            Cdma3G2020,
            [ResourceKey("EnumIPackModemBand3Cdma1900")]
            Cdma3G1900,
            [ResourceKey("EnumIPackModemBand3Cdma1800")]
            Cdma3G1800,
            // Name(s) used by 005 (logger protocol).
            Invalid,
            // Names 012 uses that the list above lacks.
            Unknown,

            // Names the main program (020) uses.
            Cat1B13,
            Cat1B14,
            Cat1B18,
            Cat1B24,
            Cat1B25,
            Cat1B26,
            Cat1B27,
            Cat1B28,
            Cat1B29,
            Cat1B3,
            Cat1B30,
            Cat1B4,
            LteB12,
            LteB13,
            LteB17,
            LteB2,
            LteB3,
            LteB30,
            LteB4,
            LteB5,
            LteB66GSync,
            LteB8,
            LteBcaorBB,
            LteBorB,
            TddB42,
            TddB46,
            TddB48Atl2v1,
        }

        /// <summary>
        /// Values are explicit, so reordering the members keeps their numbers.
        /// </summary>
        public enum IPackModemInfoType : int
        {
            // DI response Version:
            ModemVersion = 0,
            // DI response IMEI:
            ModemIdent1 = 1,
            // ND response
            ModemPhoneNum = 2,
            // DI response ICCID:
            ModemIdent2 = 3
        }

        /// <summary>
        /// Explicit byte values 0 to 7; NotRegistered counts on from Num as 8.
        /// </summary>
        public enum IPackModemRegState : byte
        {
            None = 0,
            Home = 1,
            Searching = 2,
            Denied = 3,
            Unknown = 4,
            Roaming = 5,
            Direct = 6,
            Num = 7,

            // Names the main program (020) uses.
            NotRegistered,
        }

        /// <summary>
        /// Values 0 to 11 run in order; Idle jumps to 0x50 (80) and GetTime to 0x9A (154), so the
        /// members after GetTime continue from PPP at 155 up to UpdateFirmware at 163.
        /// </summary>
        public enum IPackModemRunMode : int
        {
            [ResourceKey("EnumIPackModemRunModeShutdown")]
            NRGCOMShutdownMode = 0,

            [ResourceKey("EnumIPackModemRunModeDisconn")]
            NRGCOMDisconnectMode = 1,

            [ResourceKey("EnumIPackModemRunModeListen")]
            NRGCOMListenCSDMode = 2,
            [ResourceKey("EnumIPackModemRunModeListenRCP")]
            NRGCOMListenRCPMode = 3,
            [ResourceKey("EnumIPackModemRunModeTalkRCP")]
            NRGCOMTalkRCPMode = 4,
            [ResourceKey("EnumIPackModemRunModeTalkSMTP")]
            NRGCOMTalkSMTPMode = 5,
            [ResourceKey("EnumIPackModemRunModeTalkFTP")]
            NRGCOMTalkFTPMode = 6,
            [ResourceKey("EnumIPackModemRunModeCloseRCP")]
            NRGCOMCloseRCPMode = 7,
            [ResourceKey("EnumIPackModemRunModeCloseCSD")]
            NRGCOMCloseCSDMode = 8,
            [ResourceKey("EnumIPackModemRunModeGetTime")]
            NRGCOMGetTime = 9,
            [ResourceKey("EnumIPackModemRunModeUnknown")]
            NRGCOMUnknown = 0xA,
            [ResourceKey("EnumIPackModemRunModeInit")]
            NRGCOMInitialization = 11,

            [ResourceKey("EnumIPackModemRunModeIdle")]
            Idle = 0x50,
            /// <summary>
            /// Shares the ResourceKey string of NRGCOMGetTime but holds a different value, 154
            /// against 9.
            /// </summary>
            [ResourceKey("EnumIPackModemRunModeGetTime")]
            GetTime = 0x9A,
            // Names 012 uses that the list above lacks.
            PPP,
            PPP_TCP,
            PPP_MODBUS_TCP,
            TCP,
            MODBUS_TCP,

            // Names the main program (020) uses.
            Active,
            Inactive,
            NotInstalled,
            UpdateFirmware,
        }

        /// <summary>
        /// Starts at 7, so 0 to 6, including the default 0, match no member. Counting runs 7 to 18,
        /// jumps to 25 for NRGCOMSendMailState and to 31 for NRGCOMManualDialState, continues to
        /// HoldingForReset at 41, then Found is fixed at 43 with Responded to Unknown at 44 to 47.
        /// </summary>
        public enum IPackModemRunState : int
        {
            [ResourceKey("EnumIPackModemRunStateWake")]
            NRGCOMWakeupState = 7,

            [ResourceKey("EnumIPackModemRunStateIdle")]
            NRGCOMIdleState,
            [ResourceKey("EnumIPackModemRunStateWarm")]
            NRGCOMWarmupState,
            [ResourceKey("EnumIPackModemRunStateCall")]
            NRGCOMStartCallState,
            [ResourceKey("EnumIPackModemRunStateInit")]
            NRGCOMMdmInitState,
            [ResourceKey("EnumIPackModemRunStateDetect")]
            NRGCOMMdmSignalDetectState,
            [ResourceKey("EnumIPackModemRunStateWaitReg")]
            NRGCOMMdmWaitRegState,
            [ResourceKey("EnumIPackModemRunStateDialScript")]
            NRGCOMMdmDialScriptState,
            [ResourceKey("EnumIPackModemRunStateDial")]
            NRGCOMMdmDialingState,
            [ResourceKey("EnumIPackModemRunStateConn")]
            NRGCOMMdmConnectedState,
            [ResourceKey("EnumIPackModemRunStatePPPWait")]
            NRGCOMPPPWaitState,
            [ResourceKey("EnumIPackModemRunStatePPPActive")]
            NRGCOMPPPActiveState,
            [ResourceKey("EnumIPackModemRunStateSend")]
            NRGCOMSendMailState = 25,
            [ResourceKey("EnumIPackModemRunStateRecieve")]
            NRGCOMRecvMailState,
            [ResourceKey("EnumIPackModemRunStateWait")]
            NRGCOMWaitMailState,
            [ResourceKey("EnumIPackModemRunStateFinish")]
            NRGCOMFinishCallState,
            [ResourceKey("EnumIPackModemRunStateCheck")]
            NRGCOMCheckGPSState,
            [ResourceKey("EnumIPackModemRunStateUnknown")]
            NRGCOMManualDialState = 31,
            [ResourceKey("EnumIPackModemRunStateManDial")]
            NRGCOMManualConnectingState,
            [ResourceKey("EnumIPackModemRunStateManConn")]
            NRGCOMManualConnectedState,
            [ResourceKey("EnumIPackModemRunStateManNoConn")]
            NRGCOMManualNotConnectedState,
            [ResourceKey("EnumIPackModemRunStateHangup")]
            NRGCOMHangupState,
            [ResourceKey("EnumIPackModemRunStateStart")]
            NRGCOMStartModemState,
            [ResourceKey("EnumIPackModemRunStateReboot")]
            NRGCOMRebootState,
            [ResourceKey("EnumIPackModemRunStateStartGPS")]
            NRGCOMStartGPSState,
            [ResourceKey("EnumIPackModemRunStateShutdown")]
            NRGCOMShutdownState,
            // Names 012 uses that the list above lacks.
            ModemOff,
            HoldingForReset,

            // Names the main program (020) uses.
            Found = 43,
            Responded,
            Success,
            SystemStarting,
            Unknown,
        }

        /// <summary>
        /// Unknown is 7 and both ServerUnknown and InvalidState alias it; Disabled_Off counts on
        /// from 7 as 8, EnabledNotRunning 9, Ok_Off 10.
        /// </summary>
        public enum ModbusServerState : byte
        {
            [ResourceKey("EnumModbusServerStopped")]
            Stopped = 0,
            [ResourceKey("EnumModbusServerStarting")]
            Starting = 1,
            [ResourceKey("EnumModbusServerListening")]
            Listening = 2,
            [ResourceKey("EnumModbusServerStopping")]
            Stopping = 3,
            // not using 4 to 6 for now
            Unknown = 0x07,
            // Name(s) used by 005 (logger protocol).
            ServerUnknown = Unknown,
            InvalidState = Unknown,

            // Names the main program (020) uses.
            Disabled_Off,
            EnabledNotRunning,
            Ok_Off,
        }

        /// <summary>
        /// Logger model number of the equipment info; None (0) when no logger answered.
        /// </summary>
        public enum LoggerModel : ushort
        {
            /// <summary>
            /// Only 0 is named; any other model number is held by casting a ushort, which an enum
            /// allows without a matching member.
            /// </summary>
            None = 0
        }

        /// <summary>
        /// None 0 through GenericConnectionCollection 9 are positional; Bluetooth is fixed at 11,
        /// leaving 10 unnamed, and the rest follow up to ViaTCP at 27.
        /// </summary>
        public enum ConnectionProtocol : byte
        {
            [ResourceKey("EnumSVConnProtoNoConn")]
            None = 0x00,
            /// <summary>
            /// Serial and CSD stay in the list, marked obsolete so that using them raises compiler
            /// warnings, which keeps every later value unchanged.
            /// </summary>
            [Obsolete("Not supported")]
            [ResourceKey("EnumSVConnProtoSerial")]
            Serial,
            [ResourceKey("EnumSVConnProtoUSB")]
            Usb,
            [ResourceKey("EnumSVConnProtoLogInit")]
            TcpIn,
            [ResourceKey("EnumSVConnProtoDesktopInit")]
            TcpOut,
            [Obsolete("Not supported")]
            [ResourceKey("EnumSVConnProtoCSDModem")]
            CSD,
            [ResourceKey("EnumSVConnProtoTunnel")]
            Tunnel,
            Unknown,
            NotConnected,
            GenericConnectionCollection,
            // Names 012 uses that the list above lacks.
            Bluetooth = 11,
            Inetra,
            RFMessageEngine,
            Wifi,
            BluetoothCE,
            MANUAL_LISTEN_STORE,
            MANUAL_CALL_STORE,
            ModbusTcp,

            // Names the main program (020) uses.
            ETHERNET,
            Network,
            Primary,
            TCP,
            /// <summary>
            /// TCP (22), TCPIP (23) and TcpIp (24) are three distinct values, even though the last
            /// two differ only in case.
            /// </summary>
            TCPIP,
            TcpIp,
            UdpIp,
            ViaHTTP,
            ViaTCP,
        }

        /// <summary>
        /// Starts at 1, so the default 0 is not a member.
        /// </summary>
        public enum ConnectionType : int
        {
            Remote = 1,
            Local = 2,
            Unknown = 3
        }

        /// <summary>
        /// Unknown is 0 and the default; ConnectedAuthenticationRequired counts on as 5 and
        /// Connecting as 6.
        /// </summary>
        public enum ConnectionStatus : byte
        {
            [ResourceKey("EnumConnStatUnknown")]
            Unknown = 0x00,
            [ResourceKey("EnumConnStatActive")]
            Active = 0x01,
            [ResourceKey("EnumConnStatAvailable")]
            Available = 0x02,
            [ResourceKey("EnumConnStatInUse")]
            InUse = 0x03,
            [ResourceKey("EnumConnStatDisconnected")]
            Disconnected = 0x04,
            // Names the main program (020) uses.
            ConnectedAuthenticationRequired,
            Connecting,
        }

        /// <summary>
        /// Pulsed 0 and the default, Coil 1.
        /// </summary>
        public enum DigitalSignalType : int
        {
            [ResourceKey("Pulsed")]
            Pulsed = 0,
            [ResourceKey("Coil")]
            Coil = 1,
        }

        /// <summary>
        /// Default is 0 and is what an unset value reads as; ExplicitPath is 1, SourcePathSubFolder
        /// 2.
        /// </summary>
        public enum ExportOutputDirMode
        {
            Default,
            
            ExplicitPath,

            SourcePathSubFolder
        }

        /// <summary>
        /// SkipColumnNames is 3, after SkipDescriptionsAndColumnNames (2), so the values do not
        /// rise with how much is skipped.
        /// </summary>
        public enum ExportHeaderMode
        {
            Default,

            SkipDescriptions,

            SkipDescriptionsAndColumnNames,

            // Names the main program (020) uses.
            SkipColumnNames,
        }
    }
}
