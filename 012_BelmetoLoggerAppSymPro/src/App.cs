/*
 * Holds application-wide state and events for the logger app. The gppi_ handlers turn
 * communication traffic (received flits, bad bytes, sent flits and error text) into text and pass
 * it through RaiseGppiSnoop to the shared GppiSnoopEvent. A lock-guarded dictionary hands out one
 * CachedDeviceData per site number until CachedDataClear replaces it. GetUIString resolves
 * localized text through the WPF localization dictionary and falls back to the key itself, and
 * GetUIStringFormatted applies string.Format on top of it.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using EQATEC.Analytics.Monitor;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Structures;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;

namespace Belmeto.LoggerApp.SymPro
{
    public class App
    {
        /// <summary>
        /// A public static field, not an event, so any code can assign or replace the whole
        /// delegate, and it is shared by every App instance.
        /// </summary>
        public static EventHandler<TextEventArgs> GppiSnoopEvent;

        /// <summary>
        /// Created once, when the App type is first initialized, with an identifier read from
        /// StringTable.
        /// </summary>
        public static IAnalyticsMonitor Monitor = AnalyticsMonitorFactory.CreateMonitor(StringTable.Get(-391303199));

        /// <summary>
        /// Decimals shown for thermistor coefficients, as many as their validation allows.
        /// </summary>
        public const int DefaultPrecision = 9;

        /// <summary>
        /// Keyed by site number and read or written only under cachedDeviceDataLock; it is not
        /// readonly because CachedDataClear swaps in a new dictionary.
        /// </summary>
        private static Dictionary<uint, CachedDeviceData> cachedDeviceData = new Dictionary<uint, CachedDeviceData>();

        private static readonly object cachedDeviceDataLock = new object();

        public App()
        {
        }

        public bool IsDatastoreLoggingEnabled { get; set; }

        public bool ExpectingFirmwareDisconnect { get; set; }

        public bool IsLgrImport { get; set; }

        public ISymPROSiteManager SymProSiteManager { get; set; }

        public event EventHandler<TextEventArgs> MessageBoxShown;

        public event EventHandler<SiteEventArgs> CallScheduleRefreshed;

        public static event EventHandler<ObjectEventArgs> HelpCommandEvent;

        public event EventHandler<ListEventArgs> DatabaseUpgradeRequested;

        public static event EventHandler<LogEventArgs> LogMessageAvailable;

        internal void RaiseGppiSnoop(string text)
        {
            // The null-conditional call makes raising with no subscribers a no-op; the sender is
            // this instance even though the delegate is static.
            GppiSnoopEvent?.Invoke(this, new TextEventArgs(text));
        }

        internal void RaiseMessageBoxShown(string text)
        {
            MessageBoxShown?.Invoke(this, new TextEventArgs(text));
        }

        internal void RaiseCallScheduleRefreshed(ISymPROSite site)
        {
            CallScheduleRefreshed?.Invoke(this, new SiteEventArgs(site));
        }

        public static string DistributedSensorConfigurationsPath
        {
            get
            {
                DirectoryInfo directory = ApplicationExecutionDirectoryInfo();
                if (directory == null)
                {
                    return string.Empty;
                }
                // Joins the executable's folder with two segments read from StringTable; with no
                // folder the result is an empty string, not a path.
                return Path.Combine(directory.FullName, StringTable.Get(-391303218), StringTable.Get(-391303250));
            }
        }

        public static DirectoryInfo ApplicationExecutionDirectoryInfo()
        {
            return new FileInfo(Assembly.GetExecutingAssembly().Location).Directory;
        }

        public static CachedDeviceData CachedData(uint siteNum)
        {
            CachedDeviceData data;
            // Get-or-create under the lock, so two threads asking for the same site receive the
            // same instance: the first call for site 5 adds an entry and every later call for 5
            // returns that object.
            lock (cachedDeviceDataLock)
            {
                cachedDeviceData.TryGetValue(siteNum, out data);
                if (data == null)
                {
                    data = new CachedDeviceData(siteNum);
                    cachedDeviceData.Add(siteNum, data);
                }
            }
            return data;
        }

        public static void CachedDataClear()
        {
            lock (cachedDeviceDataLock)
            {
                // Swaps in a new dictionary rather than clearing the old one, so instances already
                // handed out stay with their holders while later lookups create fresh ones.
                cachedDeviceData = new Dictionary<uint, CachedDeviceData>();
            }
        }

        public void RaiseHelpCommand(object parameter)
        {
            // HelpCommandEvent is static, so the sender is null.
            HelpCommandEvent?.Invoke(null, new ObjectEventArgs(parameter));
        }

        internal void RaiseDatabaseUpgradeRequested(List<string> items)
        {
            // This is an instance event, yet it is raised with a null sender.
            DatabaseUpgradeRequested?.Invoke(null, new ListEventArgs(items));
        }

        internal void RaiseLogMessageAvailable(LogEventArgs args)
        {
            LogMessageAvailable?.Invoke(null, args);
        }

        /// <summary>
        /// The text is built up here and raised as a snoop message.
        /// </summary>
        public void gppi_GotFlit(IGppiSV sender, GPPIFlit flit)
        {
            // Each line below calls DateTime.UtcNow on its own, so the four timestamps can differ
            // slightly.
            string label = StringTable.Get(-391303294);
            StringBuilder text = new StringBuilder();
            byte[] payload = flit.Payload;
            text.AppendLine(DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303315) + label);
            text.AppendLine(DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303297) + Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.GetName(flit.Command));
            text.AppendLine(DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303346) + payload.Length.ToString());
            text.AppendLine(DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303335) + Conversion.BytesToHex(payload, StringTable.Get(-391303384)));
            RaiseGppiSnoop(text.ToString());
        }

        public void gppi_GotBadBytes(IGppiSV sender, byte[] bytes, int start, int length)
        {
            // Only the bytes from start through start + length - 1 are converted, not the whole
            // array.
            string hex = Conversion.BytesToHex(bytes, StringTable.Get(-391303384), start, length);
            // The message carries two UtcNow timestamps, each taken separately.
            RaiseGppiSnoop(DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303376) + DateTime.UtcNow.ToString(StringTable.Get(-391303280)) + StringTable.Get(-391303404) + hex);
        }

        public void gppi_SentFlit(IGppiSV sender, GPPIFlit flit)
        {
            StringsManager.CIDString cid = StringsManager.GetInstance().CID(StringTable.Get(-391303455), (int)flit.Command);
            string message;
            // A positive CID value gets the decimal value, its uppercase hex form, the code and
            // the trimmed summary; otherwise the raw command is shown in the same two forms, so
            // command 26 appears as 26 and 1A.
            if (cid.Value > 0)
            {
                message = string.Format(StringTable.Get(-391303438), DateTime.UtcNow, cid.Value, Convert.ToString(cid.Value, 16).ToUpper(), cid.Code, cid.Summary.Trim());
            }
            else
            {
                message = string.Format(StringTable.Get(-391303511), DateTime.UtcNow, flit.Command, Convert.ToString((int)flit.Command, 16).ToUpper());
            }
            RaiseGppiSnoop(message);
        }

        public void gppi_ErrorMessage(IGppiSV sender, string message)
        {
            RaiseGppiSnoop(message);
        }

        public static string GetUIString(string key, bool? forceEnglish = false)
        {
            string value;
            CultureInfo culture = LocalizeDictionary.Instance.Culture;
            // A null forceEnglish counts as false through GetValueOrDefault.
            if (forceEnglish.GetValueOrDefault())
            {
                // The culture's name is a hidden string; where no string table ships it answers as
                // its id, which names no culture, and the current culture stays.
                try { culture = new CultureInfo(StringTable.Get(-391303601)); }
                catch (CultureNotFoundException) { }
            }
            // The key is given a prefix read from StringTable before it is resolved in the chosen
            // culture.
            new LocExtension(StringTable.Get(-391303597) + key).ResolveLocalizedValue<string>(out value, culture);
            // An unresolved key comes back as the key itself, so callers never get null.
            return value ?? key;
        }

        /// <summary>
        /// The default arguments are the placeholders themselves, so unused slots survive
        /// formatting: "A {0} B {1}" with param1 "x" becomes "A x B {1}".
        /// </summary>
        public static string GetUIStringFormatted(string key, bool forceEnglish, string param1 = "{0}", string param2 = "{1}", string param3 = "{2}", string param4 = "{3}", string param5 = "{4}")
        {
            string text = GetUIString(key, forceEnglish);
            try
            {
                // A format error, such as an index above {4} or an unbalanced brace, is swallowed
                // and the unformatted text is returned.
                text = string.Format(text, param1, param2, param3, param4, param5);
            }
            catch
            {
            }
            return text;
        }

        public static byte[] BinaryToBytes(Binary binary)
        {
            if (binary == null)
            {
                return null;
            }
            // A null Binary gives null rather than an empty array.
            return binary.ToArray();
        }
    }
}
