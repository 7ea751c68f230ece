using System;
using System.ComponentModel;

using Belmeto.Common;

namespace Belmeto.SymProCommon
{
    public enum EquipmentStatusChange
    {
        NewConnection = 0,
        NewDisconnection = 1,
        EquipmentUpdated = 2,
        ClosedConnection = 3,
        NotSet = 4
    }

    // Below we use the exact same enum values used by SymphoniePRO. If you ever make changes to these values,
    // be sure to make the same name/value changes in SymphoniePRO's exportIntervalDefs.h file.
    // Make sure to also note the corresponding values are used in SymphoniePRO's piDataStructures.h file :WavgType_t typedef enum, and PiDataRequest_t :rPeriod.

    public enum FrequencyInterval
    {
        /// <summary>
        /// Values 0 to 14 are shared with the logger firmware and sent as numbers, so never
        /// renumber or insert between them.
        /// </summary>
        [Description("Disabled")]
        [ResourceKey("EnumFreqIntDisabled")]
        Disabled = 0,

        [Description("10 Minutes")]
        [ResourceKey("EnumFreqInt10mins")]
        Minutes10 = 1,

        [Description("30 Minutes")]
        [ResourceKey("EnumFreqInt30mins")]
        Minutes30 = 2,

        [Description("1 Hour")]
        [ResourceKey("EnumFreqInt1Hr")]
        Hour1 = 3,

        [Description("2 Hours")]
        [ResourceKey("EnumFreqInt2Hrs")]
        Hour2 = 4,

        [Description("4 Hours")]
        [ResourceKey("EnumFreqInt4Hrs")]
        Hour4 = 5,

        [Description("6 Hours")]
        [ResourceKey("EnumFreqInt6Hrs")]
        Hour6 = 6,

        [Description("12 Hours")]
        [ResourceKey("EnumFreqInt12Hrs")]
        Hour12 = 7,

        [Description("Daily")]
        [ResourceKey("EnumFreqIntDaily")]
        Daily = 8,

        [Description("2 Days")]
        [ResourceKey("EnumFreqInt2Days")]
        Day2 = 9,

        [Description("3 Days")]
        [ResourceKey("EnumFreqInt3Days")]
        Day3 = 10,

        [Description("4 Days")]
        [ResourceKey("EnumFreqInt4Days")]
        Day4 = 11,

        [Description("5 Days")]
        [ResourceKey("EnumFreqInt5Days")]
        Day5 = 12,

        [Description("6 Days")]
        [ResourceKey("EnumFreqInt6Days")]
        Day6 = 13,

        [Description("Weekly")]
        [ResourceKey("EnumFreqIntWeekly")]
        Weekly = 14,

        // Names the main program (020) uses.
        Point,
    }

    /// <summary>
    /// Numeric values are sent to the logger, so keep them fixed; Continuous is 8, not the end of a
    /// range.
    /// </summary>
    public enum Duration
    {
        [Description("1 Minute")]
        [ResourceKey("EnumDuration1Min")]
        Minute1 = 0,

        [Description("10 Minutes")]
        [ResourceKey("EnumDuration10Mins")]
        Minutes10 = 1,

        [Description("30 Minutes")]
        [ResourceKey("EnumDuration30Mins")]
        Minutes30 = 2,

        [Description("1 Hour")]
        [ResourceKey("EnumDuration1Hr")]
        Hour1 = 3,

        [Description("2 Hours")]
        [ResourceKey("EnumDuration2Hrs")]
        Hour2 = 4,

        [Description("4 Hours")]
        [ResourceKey("EnumDuration4Hrs")]
        Hour4 = 5,

        [Description("6 Hours")]
        [ResourceKey("EnumDuration6Hrs")]
        Hour6 = 6,

        [Description("12 Hours")]
        [ResourceKey("EnumDuration12Hrs")]
        Hour12 = 7,

        [Description("Continuous")]
        [ResourceKey("EnumDurationCont")]
        Continuous = 8,

        // Names the main program (020) uses.
        none,
    }

    public enum SVDataMode
    {
        /// <summary>
        /// Members after Disabled are numbered implicitly as 1, 2 and 3, so reordering them changes
        /// what is stored or sent.
        /// </summary>
        [ResourceKey("EnumSVDataModeOff")]
        Disabled = 0,
        [ResourceKey("EnumSVDataModeStats")]
        Statistical,
        [ResourceKey("EnumSVDataModeSmpl")]
        Raw,
        [ResourceKey("EnumSVDataModeStatSmpl")]
        StatisticalAndRaw,
        // Other names of the values above, as 007's SensorHistory.DataMode uses them.
        None = Disabled,
        Stat = Statistical,
        Both = StatisticalAndRaw,
        // Names 012 uses that the list above lacks.
        NOTAPPLICABLE,
        MILIVOLTS,
        RealTimeValueOnly,
        LogScheduled,
        RecordAll,
        EventTriggered,

        // Names the main program (020) uses.
        SDI12,
    }

    /// <summary>
    /// Members are numbered implicitly, so new kinds should go at the end if the numbers are ever
    /// stored.
    /// </summary>
    public enum MessengerType
    {
        AdvancedModeChange,
        DataRangeChanged,
        DeviceConnected,
        DeviceDisconnected,
        ExportDataComplete,
        HideShowMap,
        Loading,
        LoadingComplete,
        SiteDataChanged,
        SiteInfoOrLocationChanged,
        SiteInstrumentChange,
        SiteSensorChange,
        SiteSensorInvalid,
        SiteInfoChanged,
        IPackChange,
        CommSettingChange,
        PassPhraseChange,
        AutomationSettingsChanged,
        AutomationStatusChanged,
        LanguageChanged,
        // Names 012 uses that the list above lacks.
        ResetSingleImportButtonText,
        RemoteStatusChanged,

        // Names the main program (020) uses.
        BusyData,
        BusyDataCancel,
        BusyIndicator,
        BusyIndicatorDone,
        BusyIndicatorText,
        BusyIndicatorVisibility,
        BusyStatusComplete,
        BusyStatusUpdate,
        ChangedDevicesInSite,
        ClearOverlay,
        ClearProgressText,
        CloseOptions,
        CloseProgress,
        CloseStatusBarCommand,
        CollectCurrentInfoFromLog,
        CommunicationCompleted,
        CompletedAction,
        DisableLoadingControl,
        EnableLoadingControl,
        General_DoneProcessing,
        General_UpdateStatusPrg,
        GetLocalSiteDetails,
        HideBusy,
        HideGlobalLoading,
        HideLoading,
        InformationDisplay,
        InformationDisplayClear,
        IsControlBusyOff,
        IsControlBusyWithMessage,
        Overlay,
        ProgressBar,
        RefreshSiteCommand,
        ShellScreen,
        ShellScreenClose,
        ShowBusy,
        ShowGlobalLoading,
        ShowLoading,
        ShowProgress,
        ShowToast,
        SiteReload,
        SiteUpdated,
        SitesSelectedChanged,
        StatusBar,
        StatusBarCommand,
        TransferComplete = 67,
        TransferStart,
        URLInUse,
        UpdateProgressText = 71,
        UpdatingFirmwarePrompt,
        UpdatingIPackFirmware,
        Waiting,
    }

    public enum ExportFileTypes
    {
        [Description("PDF")]
        [ResourceKey("EnumFileTypePdf")]
        Pdf = 0,

        [Description("TIFF")]
        [ResourceKey("EnumFileTypeTiff")]
        Tiff,

        [Description("PNG")]
        [ResourceKey("EnumFileTypePng")]
        Png,
    }

    /// <summary>
    /// The value 2 is skipped, and Unknown is 99 so that it stays clear of future classes.
    /// </summary>
    public enum DataExportClass : byte
    {
        [Description("meas")]
        [ResourceKey("EnumDataExportClassMeasurements")]
        Measurements = 0,

        [Description("diag")]
        [ResourceKey("EnumDataExportClassDiagnostic")]
        Diagnostic = 1,

        [Description("comm")]
        [ResourceKey("EnumDataExportClassCommunication")]
        Communication = 3,
        [Description("events")]
        [ResourceKey("EnumDataExportClassEvents")]
        Events = 4,
        [Description("notes")]
        [ResourceKey("EnumDataExportClassNotes")]
        Notes = 5,
        [Description("sensor history")]
        [ResourceKey("EnumDataExportClassSensorHistory")]
        SensorHistory = 6,
        [Description("package metadata")]
        [ResourceKey("EnumDataExportClassPackageMetadata")]
        PackageMetadata = 7,
        [Description("samples")]
        [ResourceKey("EnumDataExportClassSamples")]
        Samples = 8,

        // Export kinds without filter and mode lines in the export header (002).
        SnapshotEvent = 9,
        IsysDetail = 10,

        [Description("unknown")]
        [ResourceKey("EnumDataExportClassUnknown")]
        Unknown = 99,

        // Names the main program (020) uses.
        Formatted,
        ParsedPackets,
        RawData,
        RawPackets,
    }

    /// <summary>
    /// Flags values are powers of two so they can be combined, for example 5 is UsePrimary with
    /// EnableBackup.
    /// </summary>
    [Flags]
    public enum SVCallTimeMode
    {
        UsePrimary = 1,
        UseSecondary = 2,
        EnableBackup = 4
    }

    /// <summary>
    /// identifies the hardware type
    /// current valid number range:
    ///                                    2671-9999
    /// </summary>
    [Serializable]
    public enum HardwareTargetT : ushort
    {
        /// <summary>
        /// Member values are not in numeric order; look up each code by value, not by position, and
        /// keep every value inside the 2671 to 9999 range.
        /// </summary>
        NRGHWTARG_SYMPHONIE = 2671,     // Classic (Starting with Maxie 3.0, this value is obsolete and should only be used for older, saved files)
        NRGHWTARG_IPACK1 = 2969,        // iPack
        NRGHWTARG_IPACK2 = 3515,        // iPackTU2/TU
        NRGHWTARG_HYBRID_SENSOR = 3731, // Hybrid module (Obsolete, no longer used)
        NRGHWTARG_HYBRID_PM = 3789,     // Hybrid module Pressure, RH/Temp (Obsolete, no longer used)
        NRGHWTARG_IPACK3 = 3849,        // iPack3
        /// <summary>
        /// Obsolete codes are kept so that older saved files still map to a member.
        /// </summary>
        NRGHWTARG_SYMPHONIE_PLUS3 = 4835,// Symphonie Plus 3 Master (obsolete, no longer used, use NRGHWTARG_SYMPHONIE_PRO instead)

        NRGHWTARG_HSM_CAL_STAND = 3878, // hybrid cal stand CT00268 (Obsolete, no longer used)
        NRGHWTARG_GS_LOGGER = 4192,     // Gemini Logger (Class 1000)
        NRGHWTARG_GS_POD = 4190,        // Gemini Pod
        NRGHWTARG_GS_CLASS1 = 4143,     // Gemini Anemometer, Wind speed sensor class 1000 (Classic Gemini Removable 2 Cup)
        NRGHWTARG_GS_VANE = 4188,       // Gemini Wind Direction Sensor
        NRGHWTARG_GS_TH = 4189,         // Gemini Temp RH
        NRGHWTARG_GS_ASIM = 4630,       // Gemini Adaptive Sensor Interface Module
        NRGHWTARG_GS_PAD = 4637,        // Gemini Parallel Analog Device
        NRGHWTARG_GS_GPACK = 4844,      // Gemini Product, GS Data Pack (GPack)
        NRGHWTARG_GS_WIND_SENSOR = 6957,// Gemini Wind Sensor
        NRGHWTARG_GS_BSIM = 7475,       // Gemini BACnet Sensor Interface Module
        NRGHWTARG_GS_PSIM = 7350,       // Gemini ZigBee (PaceMate) Sensor Interface Module

        NRGHWTARG_SYMPHONIE_PRO = 8129, // Current Symphonie Plus 3 Master (i.e., Symphonie Pro)
        NRGHWTARG_IPACK_GPS = 4386,     // iPack-GPS version
        NRGHWTARG_IPACK_ACCESS = 7115,  // iPack Access
        NRGHWTARG_IPACK_ACCESS_GPS = 9408, // iPack Access with GPS
        NRGHWTARG_HYBRID_4_20 = 5746,   // Hybrid 4-20 product
        NRGHWTARG_HYBRID_DUAL_CH = 7897,// Hybrid 4-20 dual channel product
        NRGHWTARG_THM_SENSOR = 5613,    // HSM Spectrum Thermal sensor product
        NRGHWTARG_THM_HSA = 5618,       // HSM Spectrum High Temp Solar Absorptance
        NRGHWTARG_THM_TACH = 5633,      // HSM Spectrum Tachometer (pyranometer)
        NRGHWTARG_THM_LSA = 5632,       // HSM Spectrum Low Temp Solar Absorptance
        NRGHWTARG_THM_LDC = 7255,       // HSM Spectrum Lightweight Data Collector
        NRGHWTARG_THM_CS = 7642,        // HSM Spectrum Production Calibration Stand
        NRGHWTARG_THM_OS = 7522,        // HSM Spectrum Optical Sensor
        NRGHWTARG_THM_ODS = 8144,       // HSM Spectrum Office Display Station II

        NRGHWTARG_AVENTKI = 8490,       // Symphonie Pro Express aka Aventki (and any Symphonie Pro device with a WiFi port)

    }

    public enum ScaleDataType : byte
    {
        UInt16 = 0x00,
        SInt16 = 0x01,
        UInt32 = 0x02,
        SInt32 = 0x03,
        Float = 0x04,
        /// <summary>
        /// 0x63 is 99, which marks an unused scale type outside the 0 to 4 range of real types.
        /// </summary>
        Unused = 0x63,
        // Names 007's data point scaling uses for the device values above.
        UNSIGNED_SHORT_WITH_SCALE = UInt16,
        SHORT_WITH_SCALE = SInt16,
        BOOLEAN_WITH_SCALE = 0x05,
        NONE = Unused,
        NotApplicable = Unused,
        Default = Unused,
        ScaleSpeed = Unused,
        // Names 012 uses that the list above lacks.
        AddressStartsForRegisterLookup
    }

    public enum ScaleDivisor : byte
    {
        /// <summary>
        /// Codes 1 to 3 multiply the raw value and codes 4 to 6 divide it, for example Divide100
        /// turns 2534 into 25.34.
        /// </summary>
        Factor1 = 0x00,
        Factor10 = 0x01,
        Factor100 = 0x02,
        Factor1000 = 0x03,
        Divide10 = 0x04,
        Divide100 = 0x05,
        Divide1000 = 0x06,
        // Names 007's data point scaling uses where no divisor applies.
        NotApplicable = 0xFF,
        Unknown = NotApplicable,
        ModbusSD = NotApplicable,
        // Names used by the export (002) for no divisor.
        NoScaleDivisor = Factor1,
        DIVIDE_BY_NONE = Factor1
    }

    /// <summary>
    /// These byte values are Modbus function codes sent as-is on the serial link.
    /// </summary>
    public enum ReadFunctionCodes : byte
    {
        ReadCoils = 0x01,
        ReadHoldingRegisters = 0x03,
        ReadInputRegister = 0x04
    }

    public enum WriteFunctionCodes : byte
    {
        /// <summary>
        /// These are standard Modbus write function codes; 0x0F is 15 and 0x10 is 16.
        /// </summary>
        WriteCoil = 0x05,
        WriteRegister = 0x06,
        WriteCoils = 0x0F,
        WriteMultipleRegisters = 0x10,
        WriteGeneralReference = 0x15
    }

    /// <summary>
    /// Defines the control type
    /// </summary>
    public enum ModbusControlType : byte
    {
        /// <summary>
        /// Channel does not use this process
        /// </summary>
        NoControl = 0x00,
        /// <summary>
        /// Control type is heater
        /// </summary>
        HeaterControl = 0x01,
        /// <summary>
        /// Control type is fan
        /// </summary>
        FanControl = 0x02,
        /// <summary>
        /// Control type is soiling sensor
        /// </summary>
        SoilingSensor = 0x03,
        /// <summary>
        /// Control type is vane
        /// </summary>
        Vane = 0x04,
        // Names used by the export's sensor configurations (002).
        HeatDutyCycle = HeaterControl,
        FanSpeed = FanControl
    }

    /// <summary>
    /// Defines the data type
    /// </summary>
    public enum ModbusDataType : byte
    {
        /// <summary>
        /// The raw data point will be the displayed value
        /// </summary>
        NoScaling = 0x00,
        /// <summary>
        /// Divide the raw value by 100 to get the displayed value
        /// </summary>
        UInt16DivideBy100 = 0x01,
        /// <summary>
        /// Divide the raw value by 100 to get the displayed value
        /// </summary>
        Int16DivideBy100 = 0x01,
        /// <summary>
        /// Subtract 10000 and divide by 10 to get the displayed value
        /// </summary>
        UInt16Subtract10000DivideBy10 = 0x02,
        /// <summary>
        /// Use the dataType and divisor defined in the control point to get the value to display.
        /// </summary>
        UseDataTypeAndDivisorScaling = 0x03,
        // Names 007's data point scaling uses for the device values above.
        USHORT = NoScaling,
        WORD_SWAP = Int16DivideBy100,
        CONVERTED = UInt16Subtract10000DivideBy10,
        SCALED = UseDataTypeAndDivisorScaling,
        NotApplicable = 0xFF,
        Unknown = NotApplicable,
        InputRegisters = NotApplicable,
        // Names used by the export (002) for the default, unscaled 16-bit register.
        UnsignedInteger16Bit = NoScaling,
        Unsigned = NoScaling,
        UNSIGNED_INT_16BIT = NoScaling
    }

    /// <summary>
    /// Identifies Port A or B on SymphoniePRO
    /// </summary>
    public enum Rs485SerialPort : byte
    {
        /// <summary>
        /// Port A is 0 and Port B is 1 on the wire.
        /// </summary>
        [ResourceKey("EnumSerialPortA")]
        PortA = 0x00,

        [ResourceKey("EnumSerialPortB")]
        PortB = 0x01,

        // Name used by 006's serial channel record: the port whose option bit is set.
        COM2 = PortB,
        // Names 012 uses that the list above lacks.
        Off
    }

    public enum Duplex : byte
    {
        Half = 0x00,
        Full = 0x01
    }

    public enum EndianType : byte
    {
        /// <summary>
        /// Big endian is 0, so a zeroed configuration byte selects big endian.
        /// </summary>
        BigEndian = 0x00,
        LittleEndian = 0x01
    }

    public enum FwActiveProcess : byte
    {
        /// <summary>
        /// Codes run from 0x00 to 0x0C as reported by the logger, and a new code must take the next
        /// free value.
        /// </summary>
        Inactive = 0x00,// last firmware update operation is complete or never started
        Initializing = 0x01,// waiting for command or processing INIT command
        ConnectingToPod = 0x02,// processing the connection to pod process
        UploadFileToPod = 0x03,// processing upload file process
        UpgradeLocalComponent = 0x04,// processing upgradeLocalComponent process
        WaitForPodComplete = 0x05,// waiting for pod to complete any process, call to stop is received and process is in progress
        UpgradeSelf = 0x06,// processing a local component upgrade
        Canceling = 0x07,// we will wait for active process to end before reverting to inactive
        Evaluating = 0x08,// evaluating the filename
        TowerSync = 0x09,// tower sync process is active
        VerifyLocalComponent = 0x0A,// verify local component
        VerifySelf = 0x0B,// verify self
        UpgradeReset = 0x0C,// reset after core upgrade
        // Names the iPack upgrade status poll (005 GPPISV) uses.
        FwActiveProcessIdle = Inactive,
        FwActiveProcessUpgradingIPack = 0x0D,
        FwActiveProcessNoImage = 0x0E,
        FwActiveProcessCancelingSpooling = 0x0F,
        FwActiveProcessVerLocalImage = 0x10,
        FwActiveProcessVerInstImage = 0x11,
        FwActiveProcessRebooting = 0x12,
        FwActiveProcessDWIPackImg = 0x13,
        FwActiveProcessProc2DisableCmd = 0x14,
        FwActiveProcessDWModemImg = 0x15,
        FwActiveProcessDeleteImage = 0x16,
        FwActiveProcessUploadModemImg = 0x17,
        FwActiveProcessUploadIPackImg = 0x18,
    }

    public enum FwScriptStatus : byte
    {
        /// <summary>
        /// Complete is 0x64, which is 100, so a status between 0 and 100 may also carry progress.
        /// </summary>
        Active = 0x00,
        Complete = 0x64
    }

}
