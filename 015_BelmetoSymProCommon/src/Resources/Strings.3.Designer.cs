namespace Belmeto.SymProCommon.Resources {
    using System;
    
    
    /// <summary>
    ///   Klasse für lokalisierte Zeichenfolgenressourcen usw.
    /// </summary>
    public partial class Strings {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM1800 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM1800 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM1800", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM1900 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM1900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM1900", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM850 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM850 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM850", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM850+1800 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM8501800 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM8501800", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM850+1900 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM8501900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM8501900", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM900 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM900", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM900+1800 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM9001800 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM9001800", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GSM900+1900 ähnelt.
        /// </summary>
        public static string EnumIPackModemBandGSM9001900 {
            get {
                return ResourceManager.GetString("EnumIPackModemBandGSM9001900", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None ähnelt.
        /// </summary>
        public static string EnumIPackModemBandNone {
            get {
                return ResourceManager.GetString("EnumIPackModemBandNone", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die EDGE ähnelt.
        /// </summary>
        public static string EnumIPackModemNetworkEDGE {
            get {
                return ResourceManager.GetString("EnumIPackModemNetworkEDGE", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die GPRS ähnelt.
        /// </summary>
        public static string EnumIPackModemNetworkGPRS {
            get {
                return ResourceManager.GetString("EnumIPackModemNetworkGPRS", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die HSDPA ähnelt.
        /// </summary>
        public static string EnumIPackModemNetworkHSDPA {
            get {
                return ResourceManager.GetString("EnumIPackModemNetworkHSDPA", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Not Avail. ähnelt.
        /// </summary>
        public static string EnumIPackModemNetworkNotAvail {
            get {
                return ResourceManager.GetString("EnumIPackModemNetworkNotAvail", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die WCDMA ähnelt.
        /// </summary>
        public static string EnumIPackModemNetworkWCDMA {
            get {
                return ResourceManager.GetString("EnumIPackModemNetworkWCDMA", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Close CSD ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeCloseCSD {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeCloseCSD", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Close RCP ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeCloseRCP {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeCloseRCP", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Disconn ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeDisconn {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeDisconn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Get Time ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeGetTime {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeGetTime", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Idle ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeIdle {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeIdle", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Init ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeInit {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeInit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Listen ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeListen {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeListen", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Listen RCP ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeListenRCP {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeListenRCP", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Shutdown ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeShutdown {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeShutdown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Talk FTP ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeTalkFTP {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeTalkFTP", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Talk RCP ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeTalkRCP {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeTalkRCP", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Talk SMTP ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeTalkSMTP {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeTalkSMTP", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown ähnelt.
        /// </summary>
        public static string EnumIPackModemRunModeUnknown {
            get {
                return ResourceManager.GetString("EnumIPackModemRunModeUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Call ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateCall {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateCall", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Check ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateCheck {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateCheck", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connect ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateConn {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateConn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Detect ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateDetect {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateDetect", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dial ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateDial {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateDial", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dial Script ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateDialScript {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateDialScript", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Finish ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateFinish {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateFinish", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Hangup ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateHangup {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateHangup", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Idle ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateIdle {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateIdle", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Init ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateInit {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateInit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -MAN Connect- ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateManConn {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateManConn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -MAN Dial- ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateManDial {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateManDial", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die -MAN NoCnt- ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateManNoConn {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateManNoConn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PPP Active ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStatePPPActive {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStatePPPActive", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PPP Wait ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStatePPPWait {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStatePPPWait", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reboot ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateReboot {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateReboot", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Receive ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateRecieve {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateRecieve", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Send ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateSend {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateSend", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Shutdown ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateShutdown {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateShutdown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateStart {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateStart", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Start GPS ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateStartGPS {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateStartGPS", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unknown ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateUnknown {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wait ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateWait {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateWait", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wait for Reg ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateWaitReg {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateWaitReg", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wake ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateWake {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateWake", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Warm ähnelt.
        /// </summary>
        public static string EnumIPackModemRunStateWarm {
            get {
                return ResourceManager.GetString("EnumIPackModemRunStateWarm", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Listening ähnelt.
        /// </summary>
        public static string EnumModbusServerListening {
            get {
                return ResourceManager.GetString("EnumModbusServerListening", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Starting ähnelt.
        /// </summary>
        public static string EnumModbusServerStarting {
            get {
                return ResourceManager.GetString("EnumModbusServerStarting", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stopped ähnelt.
        /// </summary>
        public static string EnumModbusServerStopped {
            get {
                return ResourceManager.GetString("EnumModbusServerStopped", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stopping ähnelt.
        /// </summary>
        public static string EnumModbusServerStopping {
            get {
                return ResourceManager.GetString("EnumModbusServerStopping", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die App Log Verbosity ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeAppLogVerbosity {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeAppLogVerbosity", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beta Features ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeBetaFeat {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeBetaFeat", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Channel Merging ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeChannelMerge {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeChannelMerge", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Command Retry Disabled ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeCommandRetryDisabled {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeCommandRetryDisabled", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Comm Logging ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeCommLog {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeCommLog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Comm Log Timing ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeCommLogTiming {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeCommLogTiming", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die PIN / Password Entry wird durch Controller gehandhabt ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeCryptoKeyEntry {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeCryptoKeyEntry", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Delete Safeguard ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeDataDelete {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeDataDelete", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Logging ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeDataLog {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeDataLog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Do-Not-Round Site File Import Feature ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeDoNotRoundOnImport {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeDoNotRoundOnImport", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Email Server Password Hack ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeEmailSvrPW {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeEmailSvrPW", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enable Experimental Modes ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeExpModes {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeExpModes", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Advanced Mode Full Access ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeFullAccess {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeFullAccess", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow IPack Config Changes ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeIPackConfigModes {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeIPackConfigModes", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modem Diagnostics ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeModemDiag {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeModemDiag", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die NOT Remote Connects ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeBelmetoOffline {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeBelmetoOffline", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow PreRelease Sensor Configs ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModePreReleaseSensors {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModePreReleaseSensors", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enable Reset ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeReset {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeReset", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow Sensor Config Changes ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeSensorConfigModes {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeSensorConfigModes", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enable SIM Latency ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeSimLatency {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeSimLatency", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow Site-Num Editing ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeSiteNumEdit {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeSiteNumEdit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Enable Timeline Details ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeTimelineDets {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeTimelineDets", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tunnel Connect ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeTunnel {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeTunnel", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Allow Update Server Config ähnelt.
        /// </summary>
        public static string EnumBELMETOAdvModeUpdateServer {
            get {
                return ResourceManager.GetString("EnumBELMETOAdvModeUpdateServer", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port A ähnelt.
        /// </summary>
        public static string EnumSerialPortA {
            get {
                return ResourceManager.GetString("EnumSerialPortA", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Port B ähnelt.
        /// </summary>
        public static string EnumSerialPortB {
            get {
                return ResourceManager.GetString("EnumSerialPortB", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bi-Polar Common Ref ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeBiPolarCommRef {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeBiPolarCommRef", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bi-Polar Diff ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeBiPolarDiff {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeBiPolarDiff", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Temperature  ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeTemp {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeTemp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uni-Polar Common Ground ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeUniPolarCommGround {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeUniPolarCommGround", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uni-Polar Diff ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeUniPolarDiff {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeUniPolarDiff", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Uni-Polar Ground ähnelt.
        /// </summary>
        public static string EnumSVAnalogModeUniPolarGround {
            get {
                return ResourceManager.GetString("EnumSVAnalogModeUniPolarGround", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0V ähnelt.
        /// </summary>
        public static string EnumSVChannExcit0V {
            get {
                return ResourceManager.GetString("EnumSVChannExcit0V", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 12V eLI ähnelt.
        /// </summary>
        public static string EnumSVChannExcit12V {
            get {
                return ResourceManager.GetString("EnumSVChannExcit12V", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2V eLI ähnelt.
        /// </summary>
        public static string EnumSVChannExcit2V {
            get {
                return ResourceManager.GetString("EnumSVChannExcit2V", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 5Vdc ähnelt.
        /// </summary>
        public static string EnumSVChannExcit5V {
            get {
                return ResourceManager.GetString("EnumSVChannExcit5V", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Constant On ähnelt.
        /// </summary>
        public static string EnumSVChannExcitModeConstOn {
            get {
                return ResourceManager.GetString("EnumSVChannExcitModeConstOn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Off ähnelt.
        /// </summary>
        public static string EnumSVChannExcitModeOff {
            get {
                return ResourceManager.GetString("EnumSVChannExcitModeOff", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Pulsed On ähnelt.
        /// </summary>
        public static string EnumSVChannExcitModePulseOn {
            get {
                return ResourceManager.GetString("EnumSVChannExcitModePulseOn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog (SDM, 4-20mA, sc800) ähnelt.
        /// </summary>
        public static string EnumSVChannGroupAnalog {
            get {
                return ResourceManager.GetString("EnumSVChannGroupAnalog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog (2.5Vdc, 10Vdc, 24Vdc eLIs only) ähnelt.
        /// </summary>
        public static string EnumSVChannGroupAnalog2v5vExcit {
            get {
                return ResourceManager.GetString("EnumSVChannGroupAnalog2v5vExcit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog (5Vdc, 12Vdc eLIs only) ähnelt.
        /// </summary>
        public static string EnumSVChannGroupAnalog5v12vExcit {
            get {
                return ResourceManager.GetString("EnumSVChannGroupAnalog5v12vExcit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculated ähnelt.
        /// </summary>
        public static string EnumSVChannGroupCalculated {
            get {
                return ResourceManager.GetString("EnumSVChannGroupCalculated", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Count ähnelt.
        /// </summary>
        public static string EnumSVChannGroupCount {
            get {
                return ResourceManager.GetString("EnumSVChannGroupCount", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diagnostic ähnelt.
        /// </summary>
        public static string EnumSVChannGroupDiag {
            get {
                return ResourceManager.GetString("EnumSVChannGroupDiag", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RS-485 / Modbus ähnelt.
        /// </summary>
        public static string EnumSVChannGroupRS485 {
            get {
                return ResourceManager.GetString("EnumSVChannGroupRS485", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog Tipping Bucket ähnelt.
        /// </summary>
        public static string EnumSVChannTypeAnalog {
            get {
                return ResourceManager.GetString("EnumSVChannTypeAnalog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Calculated ähnelt.
        /// </summary>
        public static string EnumSVChannTypeCalculation {
            get {
                return ResourceManager.GetString("EnumSVChannTypeCalculation", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Diagnostic ähnelt.
        /// </summary>
        public static string EnumSVChannTypeDiag {
            get {
                return ResourceManager.GetString("EnumSVChannTypeDiag", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Digital Tipping Bucket, Count, Contact Closure ähnelt.
        /// </summary>
        public static string EnumSVChannTypeDigital {
            get {
                return ResourceManager.GetString("EnumSVChannTypeDigital", fa);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Analog Tipping Bucket ähnelt.
        /// </summary>
        public static string EnumSVChannTypeRS485 {
            get {
                return ResourceManager.GetString("EnumSVChannTypeRS485", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modem ähnelt.
        /// </summary>
        public static string EnumSVConnProtoCSDModem {
            get {
                return ResourceManager.GetString("EnumSVConnProtoCSDModem", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Direct ähnelt.
        /// </summary>
        public static string EnumSVConnProtoDesktopInit {
            get {
                return ResourceManager.GetString("EnumSVConnProtoDesktopInit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Local ähnelt.
        /// </summary>
        public static string EnumSVConnProtoLogInit {
            get {
                return ResourceManager.GetString("EnumSVConnProtoLogInit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None ähnelt.
        /// </summary>
        public static string EnumSVConnProtoNoConn {
            get {
                return ResourceManager.GetString("EnumSVConnProtoNoConn", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Serial ähnelt.
        /// </summary>
        public static string EnumSVConnProtoSerial {
            get {
                return ResourceManager.GetString("EnumSVConnProtoSerial", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tunnel ähnelt.
        /// </summary>
        public static string EnumSVConnProtoTunnel {
            get {
                return ResourceManager.GetString("EnumSVConnProtoTunnel", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die USB ähnelt.
        /// </summary>
        public static string EnumSVConnProtoUSB {
            get {
                return ResourceManager.GetString("EnumSVConnProtoUSB", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Mode: OFF ähnelt.
        /// </summary>
        public static string EnumSVDataModeOff {
            get {
                return ResourceManager.GetString("EnumSVDataModeOff", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Mode: Samples ähnelt.
        /// </summary>
        public static string EnumSVDataModeSmpl {
            get {
                return ResourceManager.GetString("EnumSVDataModeSmpl", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Mode: Stats (only) ähnelt.
        /// </summary>
        public static string EnumSVDataModeStats {
            get {
                return ResourceManager.GetString("EnumSVDataModeStats", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data Mode: Stats + Samples ähnelt.
        /// </summary>
        public static string EnumSVDataModeStatSmpl {
            get {
                return ResourceManager.GetString("EnumSVDataModeStatSmpl", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ANALOG ähnelt.
        /// </summary>
        public static string EnumSVDataTypeAnalog {
            get {
                return ResourceManager.GetString("EnumSVDataTypeAnalog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ANALOG SIMPLE ähnelt.
        /// </summary>
        public static string EnumSVDataTypeAnalogSimple {
            get {
                return ResourceManager.GetString("EnumSVDataTypeAnalogSimple", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ANEM ähnelt.
        /// </summary>
        public static string EnumSVDataTypeAnem {
            get {
                return ResourceManager.GetString("EnumSVDataTypeAnem", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die CALCULATED ähnelt.
        /// </summary>
        public static string EnumSVDataTypeCalculated {
            get {
                return ResourceManager.GetString("EnumSVDataTypeCalculated", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die DIAG ähnelt.
        /// </summary>
        public static string EnumSVDataTypeDiag {
            get {
                return ResourceManager.GetString("EnumSVDataTypeDiag", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die ANALOG EXTENDED ähnelt.
        /// </summary>
        public static string EnumSVDataTypeExtendedAnalog {
            get {
                return ResourceManager.GetString("EnumSVDataTypeExtendedAnalog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die INPUT ähnelt.
        /// </summary>
        public static string EnumSVDataTypeInput {
            get {
                return ResourceManager.GetString("EnumSVDataTypeInput", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MODBUS ähnelt.
        /// </summary>
        public static string EnumSVDataTypeModbus {
            get {
                return ResourceManager.GetString("EnumSVDataTypeModbus", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die THERMISTOR ähnelt.
        /// </summary>
        public static string EnumSVDataTypeThermistor {
            get {
                return ResourceManager.GetString("EnumSVDataTypeThermistor", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die TOT ähnelt.
        /// </summary>
        public static string EnumSVDataTypeTot {
            get {
                return ResourceManager.GetString("EnumSVDataTypeTot", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VANE ähnelt.
        /// </summary>
        public static string EnumSVDataTypeVane {
            get {
                return ResourceManager.GetString("EnumSVDataTypeVane", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die VANE/OFFSET ähnelt.
        /// </summary>
        public static string EnumSVDataTypeVaneWithOffset {
            get {
                return ResourceManager.GetString("EnumSVDataTypeVaneWithOffset", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 10-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod10Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod10Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 15-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod15Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod15Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 1-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod1Min {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod1Min", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod2Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod2Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 30-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod30Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod30Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 5-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod5Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod5Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 60-min period ähnelt.
        /// </summary>
        public static string EnumSVRptPeriod60Mins {
            get {
                return ResourceManager.GetString("EnumSVRptPeriod60Mins", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Use Site default ähnelt.
        /// </summary>
        public static string EnumSVRptPeriodDefault {
            get {
                return ResourceManager.GetString("EnumSVRptPeriodDefault", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 0-20mA ähnelt.
        /// </summary>
        public static string EnumSVSCMType020MA {
            get {
                return ResourceManager.GetString("EnumSVSCMType020MA", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 12V closure contact ähnelt.
        /// </summary>
        public static string EnumSVSCMType12VConst {
            get {
                return ResourceManager.GetString("EnumSVSCMType12VConst", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 12V pulse ähnelt.
        /// </summary>
        public static string EnumSVSCMType12VPulsed {
            get {
                return ResourceManager.GetString("EnumSVSCMType12VPulsed", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 28V-12V closure contact ähnelt.
        /// </summary>
        public static string EnumSVSCMType28V12VConst {
            get {
                return ResourceManager.GetString("EnumSVSCMType28V12VConst", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 2V pulse ähnelt.
        /// </summary>
        public static string EnumSVSCMType2VPulsed {
            get {
                return ResourceManager.GetString("EnumSVSCMType2VPulsed", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 5V closure contact ähnelt.
        /// </summary>
        public static string EnumSVSCMType5VConstant {
            get {
                return ResourceManager.GetString("EnumSVSCMType5VConstant", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die 5V pulse ähnelt.
        /// </summary>
        public static string EnumSVSCMType5VPulsed {
            get {
                return ResourceManager.GetString("EnumSVSCMType5VPulsed", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Li-COR ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeLicor {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeLicor", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeMAXNUM {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeMAXNUM", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die None ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeNone {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeNone", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RMYProp ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeRMYProp {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeRMYProp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Thermistor/RTD ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeThermistor {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeThermistor", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Thermistor 9420 ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeThermistor9420 {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeThermistor9420", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Thermocouple ähnelt.
        /// </summary>
        public static string EnumSVSCMTypeThermo {
            get {
                return ResourceManager.GetString("EnumSVSCMTypeThermo", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Amps ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsAmp {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsAmp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MicroAmps ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsMicroAmp {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsMicroAmp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MicroVolts ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsMicroVolt {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsMicroVolt", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MilliAmps ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsMilliAmp {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsMilliAmp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die MilliVolts ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsMilliVolt {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsMilliVolt", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volts ähnelt.
        /// </summary>
        public static string EnumSVSCMUnitsVolt {
            get {
                return ResourceManager.GetString("EnumSVSCMUnitsVolt", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Imperial (default) ähnelt.
        /// </summary>
        public static string EnumSVUnitsImp {
            get {
                return ResourceManager.GetString("EnumSVUnitsImp", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Si ähnelt.
        /// </summary>
        public static string EnumSVUnitsIntSys {
            get {
                return ResourceManager.GetString("EnumSVUnitsIntSys", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wintek 547-16 Channel ähnelt.
        /// </summary>
        public static string EnumWiringPanelType16Channel {
            get {
                return ResourceManager.GetString("EnumWiringPanelType16Channel", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wintek 547-26 Channel ähnelt.
        /// </summary>
        public static string EnumWiringPanelType26Channel {
            get {
                return ResourceManager.GetString("EnumWiringPanelType26Channel", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Some equipment status values have changed and require attention. ähnelt.
        /// </summary>
        public static string EquipmentWarning {
            get {
                return ResourceManager.GetString("EquipmentWarning", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Equipment Needs Attention ähnelt.
        /// </summary>
        public static string EquipmentWarningTitle {
            get {
                return ResourceManager.GetString("EquipmentWarningTitle", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error ähnelt.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error accessing firmware file.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorAccessingFirmwareFile {
            get {
                return ResourceManager.GetString("ErrorAccessingFirmwareFile", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error: Logger response limits exceeded:ähnelt.
        /// </summary>
        public static string ErrorAdditionalInfo {
            get {
                return ResourceManager.GetString("ErrorAdditionalInfo", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error authenticating data access to chosen logger.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorAuthenticating {
            get {
                return ResourceManager.GetString("ErrorAuthenticating", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die unknown ähnelt.
        /// </summary>
        public static string ErrorCauseUnknown {
            get {
                return ResourceManager.GetString("ErrorCauseUnknown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error closing data package.ähnelt.
        /// </summary>
        public static string ErrorClosingPackage {
            get {
                return ResourceManager.GetString("ErrorClosingPackage", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error disabling crypto on chosen logger. ähnelt.
        /// </summary>
        public static string ErrorDisablingCrypto {
            get {
                return ResourceManager.GetString("ErrorDisablingCrypto", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error disabling PIN on chosen logger.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorDisablingPIN {
            get {
                return ResourceManager.GetString("ErrorDisablingPIN", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while disconnecting with logger. ähnelt.
        /// </summary>
        public static string ErrorDisconnecting {
            get {
                return ResourceManager.GetString("ErrorDisconnecting", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while downloading file. ähnelt.
        /// </summary>
        public static string ErrorDownloadingFile {
            get {
                return ResourceManager.GetString("ErrorDownloadingFile", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die while attempting to change modes ähnelt.
        /// </summary>
        public static string ErrorEquipChange {
            get {
                return ResourceManager.GetString("ErrorEquipChange", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while exiting. ähnelt.
        /// </summary>
        public static string ErrorExit {
            get {
                return ResourceManager.GetString("ErrorExit", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error exporting logger data. ähnelt.
        /// </summary>
        public static string ErrorExportingData {
            get {
                return ResourceManager.GetString("ErrorExportingData", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error attempting to find carriers. ähnelt.
        /// </summary>
        public static string ErrorFindingCarriers {
            get {
                return ResourceManager.GetString("ErrorFindingCarriers", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Firmware file does not exist ähnelt.
        /// </summary>
        public static string ErrorFirmwareFileNotFound {
            get {
                return ResourceManager.GetString("ErrorFirmwareFileNotFound", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error generating new site file. ähnelt.
        /// </summary>
        public static string ErrorGenSiteFile {
            get {
                return ResourceManager.GetString("ErrorGenSiteFile", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error handling time zone change. ähnelt.
        /// </summary>
        public static string ErrorHandlingTZChange {
            get {
                return ResourceManager.GetString("ErrorHandlingTZChange", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error loading channel configuration. ähnelt.
        /// </summary>
        public static string ErrorLoadingChannelConfig {
            get {
                return ResourceManager.GetString("ErrorLoadingChannelConfig", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while loading current instrument config. ähnelt.
        /// </summary>
        public static string ErrorLoadingInstrumentConfig {
            get {
                return ResourceManager.GetString("ErrorLoadingInstrumentConfig", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error loading logger settings. ähnelt.
        /// </summary>
        public static string ErrorLoadingInstrumentSettings {
            get {
                return ResourceManager.GetString("ErrorLoadingInstrumentSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error loading site file data. ähnelt.
        /// </summary>
        public static string ErrorLoadingSite {
            get {
                return ResourceManager.GetString("ErrorLoadingSite", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Can&apos;t create log file at location specified. Application will exit. ähnelt.
        /// </summary>
        public static string ErrorLogFileNotCreated {
            get {
                return ResourceManager.GetString("ErrorLogFileNotCreated", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error opening log file. These messages may not be saved. ähnelt.
        /// </summary>
        public static string ErrorLogFileOpen {
            get {
                return ResourceManager.GetString("ErrorLogFileOpen", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error marking files as read and closing matching Start and End events. ähnelt.
        /// </summary>
        public static string ErrorMarkingFiles {
            get {
                return ResourceManager.GetString("ErrorMarkingFiles", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error moving file.ähnelt.
        /// </summary>
        public static string ErrorMovingFile {
            get {
                return ResourceManager.GetString("ErrorMovingFile", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die file version is older ähnelt.
        /// </summary>
        public static string ErrorOlderFirmware {
            get {
                return ResourceManager.GetString("ErrorOlderFirmware", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error opening chosen logger..
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorOpening {
            get {
                return ResourceManager.GetString("ErrorOpening", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error opening rld file.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorOpenRLD {
            get {
                return ResourceManager.GetString("ErrorOpenRLD", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading A/D Counts from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingADC {
            get {
                return ResourceManager.GetString("ErrorReadingADC", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading connection status from chosen logger.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorReadingConnectionStatus {
            get {
                return ResourceManager.GetString("ErrorReadingConnectionStatus", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading event data from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingEvents {
            get {
                return ResourceManager.GetString("ErrorReadingEvents", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading net settings from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingIpackNetSettings {
            get {
                return ResourceManager.GetString("ErrorReadingIpackNetSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading communication settings from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingIpackSettings {
            get {
                return ResourceManager.GetString("ErrorReadingIpackSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading communication settings from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingLogCommSettings {
            get {
                return ResourceManager.GetString("ErrorReadingLogCommSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading memory status from chosen logger.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorReadingMemoryStatus {
            get {
                return ResourceManager.GetString("ErrorReadingMemoryStatus", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading Package Range from chosen logger..
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorReadingPackageRange {
            get {
                return ResourceManager.GetString("ErrorReadingPackageRange", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error reading site description from chosen logger. ähnelt.
        /// </summary>
        public static string ErrorReadingSiteDesc {
            get {
                return ResourceManager.GetString("ErrorReadingSiteDesc", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error refreshing site file list. ähnelt.
        /// </summary>
        public static string ErrorRefreshingSiteList {
            get {
                return ResourceManager.GetString("ErrorRefreshingSiteList", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error resetting chosen logger. ähnelt.
        /// </summary>
        public static string ErrorResettingLogger {
            get {
                return ResourceManager.GetString("ErrorResettingLogger", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while restarting. ähnelt.
        /// </summary>
        public static string ErrorRestart {
            get {
                return ResourceManager.GetString("ErrorRestart", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die packages are the same version ähnelt.
        /// </summary>
        public static string ErrorSameFirmware {
            get {
                return ResourceManager.GetString("ErrorSameFirmware", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while saving bluetooth auto settings. ähnelt.
        /// </summary>
        public static string ErrorSavingAutoSettings {
            get {
                return ResourceManager.GetString("ErrorSavingAutoSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error saving instrument configuration. ähnelt.
        /// </summary>
        public static string ErrorSavingInstrumentConfig {
            get {
                return ResourceManager.GetString("ErrorSavingInstrumentConfig", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error saving data remote settings. ähnelt.
        /// </summary>
        public static string ErrorSavingRemoteSettings {
            get {
                return ResourceManager.GetString("ErrorSavingRemoteSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error saving site file list. ähnelt.
        /// </summary>
        public static string ErrorSavingSiteFileList {
            get {
                return ResourceManager.GetString("ErrorSavingSiteFileList", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die See details below and check app&apos;s Log File for more information. ähnelt.
        /// </summary>
        public static string ErrorSeeDetailsAndLog {
            get {
                return ResourceManager.GetString("ErrorSeeDetailsAndLog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error selecting carrier. ähnelt.
        /// </summary>
        public static string ErrorSelectingCarrier {
            get {
                return ResourceManager.GetString("ErrorSelectingCarrier", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while selecting cell band. ähnelt.
        /// </summary>
        public static string ErrorSelectingCellBand {
            get {
                return ResourceManager.GetString("ErrorSelectingCellBand", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error sending Shutdown command to logger. ähnelt.
        /// </summary>
        public static string ErrorSendingIPackShutdown {
            get {
                return ResourceManager.GetString("ErrorSendingIPackShutdown", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error sending command to chosen logger. ähnelt.
        /// </summary>
        public static string ErrorSendingLoggerCommand {
            get {
                return ResourceManager.GetString("ErrorSendingLoggerCommand", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error sending test command. ähnelt.
        /// </summary>
        public static string ErrorSendingTestCommand {
            get {
                return ResourceManager.GetString("ErrorSendingTestCommand", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while setting clock in chosen logger. ähnelt.
        /// </summary>
        public static string ErrorSettingLogClock {
            get {
                return ResourceManager.GetString("ErrorSettingLogClock", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while attempting to {0} ähnelt.
        /// </summary>
        public static string ErrorThreadExcept {
            get {
                return ResourceManager.GetString("ErrorThreadExcept", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while transferring file. ähnelt.
        /// </summary>
        public static string ErrorTransferingFirmwareFile {
            get {
                return ResourceManager.GetString("ErrorTransferingFirmwareFile", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die An unexpected problem occured. ähnelt.
        /// </summary>
        public static string ErrorUnexpectedProblem {
            get {
                return ResourceManager.GetString("ErrorUnexpectedProblem", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unexpected Problem ähnelt.
        /// </summary>
        public static string ErrorUnexpectedProblemTitle {
            get {
                return ResourceManager.GetString("ErrorUnexpectedProblemTitle", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Unhandled Exception Occurred ähnelt.
        /// </summary>
        public static string ErrorUnhandledExceptOccurred {
            get {
                return ResourceManager.GetString("ErrorUnhandledExceptOccurred", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error while updating channel configuration. ähnelt.
        /// </summary>
        public static string ErrorUpdatingChannelConfig {
            get {
                return ResourceManager.GetString("ErrorUpdatingChannelConfig", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error updating chosen logger&apos;s communication settings to supplied values. Please reconnect with new settings. ähnelt.
        /// </summary>
        public static string ErrorUpdatingCommSettings {
            get {
                return ResourceManager.GetString("ErrorUpdatingCommSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error updating file values. ähnelt.
        /// </summary>
        public static string ErrorUpdatingFileVals {
            get {
                return ResourceManager.GetString("ErrorUpdatingFileVals", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error updating firmware. ähnelt.
        /// </summary>
        public static string ErrorUpdatingFirmware {
            get {
                return ResourceManager.GetString("ErrorUpdatingFirmware", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error updating chosen logger&apos;s communication settings. ähnelt.
        /// </summary>
        public static string ErrorUpdatingIpackSettings {
            get {
                return ResourceManager.GetString("ErrorUpdatingIpackSettings", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error updating site description for selected logger. ähnelt.
        /// </summary>
        public static string ErrorUpdatingSiteDesc {
            get {
                return ResourceManager.GetString("ErrorUpdatingSiteDesc", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error writing:
        ///{0}: {1} ähnelt.
        /// </summary>
        public static string ErrorWriting {
            get {
                return ResourceManager.GetString("ErrorWriting", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error writing password information to chosen logger.
        ///
        /// Please check the application&apos;s Log File for details. ähnelt.
        /// </summary>
        public static string ErrorWritingPassToLogger {
            get {
                return ResourceManager.GetString("ErrorWritingPassToLogger", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error writing PIN information to logger. ähnelt.
        /// </summary>
        public static string ErrorWritingPINToLogger {
            get {
                return ResourceManager.GetString("ErrorWritingPINToLogger", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error writing password to log. ähnelt.
        /// </summary>
        public static string ErrorWritingPWToLog {
            get {
                return ResourceManager.GetString("ErrorWritingPWToLog", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ethernet ähnelt.
        /// </summary>
        public static string Ethernet {
            get {
                return ResourceManager.GetString("Ethernet", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Event ähnelt.
        /// </summary>
        public static string Event {
            get {
                return ResourceManager.GetString("Event", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Event Name ähnelt.
        /// </summary>
        public static string EventName {
            get {
                return ResourceManager.GetString("EventName", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Events ähnelt.
        /// </summary>
        public static string Events {
            get {
                return ResourceManager.GetString("Events", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data and Events should not be deleted until data is downloaded to RainLog.NET and uploaded to BELMETO. ähnelt.
        /// </summary>
        public static string EventsFullTooltip {
            get {
                return ResourceManager.GetString("EventsFullTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data and events will be deleted until logger is reset in BELMETO. ähnelt.
        /// </summary>
        public static string EventsNormalTooltip {
            get {
                return ResourceManager.GetString("EventsNormalTooltip", fa);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Events ähnelt.
        /// </summary>
        public static string EventsTitle {
            get {
                return ResourceManager.GetString("EventsTitle", fa);
            }
        }
    }
}
