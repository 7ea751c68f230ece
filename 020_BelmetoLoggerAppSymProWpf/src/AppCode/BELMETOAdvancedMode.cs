using System;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// Values are positional up to belmetoDataDelete (17); removing or reordering an earlier
    /// member, obsolete ones included, renumbers everything after it.
    /// </summary>
    public enum BELMETOAdvancedMode
    {
        [ResourceKey("EnumBELMETOAdvModeFullAccess")]
        nrgfullaccess,
        [ResourceKey("EnumBELMETOAdvModeModemDiag")]
        [Obsolete("Never implemented")]
        nrgphone, // Deviceconfig settings popup for modem setting
        [ResourceKey("EnumBELMETOAdvModeExpModes")]
        nrgexport,// Report advanced options
        [ResourceKey("EnumBELMETOAdvModeSensorConfigModes")]
        nrgsensor, // Advanced sensor settings in channel config
        [ResourceKey("EnumBELMETOAdvModeTimelineDets")]
        [Obsolete("Never implemented")]
        nrgfulltime,
        [ResourceKey("EnumBELMETOAdvModeCryptoKeyEntry")]
        nrgkey, // Fips key entry fields
        [ResourceKey("EnumBELMETOAdvModeAppLogVerbosity")]
        [Obsolete("Never implemented")]
        nrglognoise, // parser verbosity in log module
        [ResourceKey("EnumBELMETOAdvModeCommLog")]
        nrglogcomm, // show communication data in log module
        [ResourceKey("EnumBELMETOAdvModeCommLogTiming")]
        nrglogcommtiming, // show timing data in communication log module
        [ResourceKey("EnumBELMETOAdvModeBetaFeat")]
        nrgbeta, // beta features toggle in deviceconfig
        [ResourceKey("EnumBELMETOAdvModeSiteNumEdit")]
        nrgsitenum, // Configuration device id name editor
        [ResourceKey("EnumBELMETOAdvModeSimLatency")]
        nrglatency, // simulate latency of telemetry
        [ResourceKey("EnumBELMETOAdvModeDataLog")]
        nrglogdata, // show data log module tab
        [ResourceKey("EnumBELMETOAdvModeIPackConfigModes")]
        nrgipackconfig, // Remote IPack network configuration
        [ResourceKey("EnumBELMETOAdvModeEmailSvrPW")]
        nrgemailpassword, // send easily readable email password
        [ResourceKey("EnumBELMETOAdvModeReset")]
        nrgreset, // Clear User settings
        [ResourceKey("EnumBELMETOAdvModeDoNotRoundOnImport")]
        nrgdonotroundonimport, // Control criteria used to determine when to place samples in site stage records
        [ResourceKey("EnumBELMETOAdvModeDataDelete")]
        belmetoDataDelete, // Allow the user to delete a training data file
        /// <summary>
        /// The explicit 19 leaves 18 unused; the members after it continue at 20, 21 and 22.
        /// </summary>
        [ResourceKey("EnumBELMETOAdvModeChannelMerge")]
        BelmetoChannelMerge = 19, // Allow the user to manually merge channels
        [ResourceKey("EnumBELMETOAdvModeTunnel")]
        BelmetoTunnel, // Tunnel for sites with invalid tls certs
        [ResourceKey("EnumBELMETOAdvModeBelmetoOffline")]
        BelmetoOffline, // Advanced mode to enable offline mode with naviquest cloud.

        /// <summary>
        /// This member is 22; members appended after it take the following numbers.
        /// </summary>
        [ResourceKey("EnumBELMETOAdvModeCommandRetryDisabled")]
        CommandRetryDisabled, // Retries are disabled - one attempt is all that a command will get.

        [ResourceKey("EnumBELMETOAdvModeDatastoreLogging")]
        DatastoreLogging, // Log the site database activity.

        [ResourceKey("EnumBELMETOAdvModeEnableAll")]
        ENABLEALLEXPERTMODES // Code that switches on every mode but full access.
    }
}
