/*
 * Converts between the app's site and descriptor models and the device payload types of the logger
 * communication layer, and answers UI questions about a site. Query helpers test a site or device
 * manager for a data store, an active logger or an iPack, and build localized labels through
 * App.GetUIString for the connection type, the data summary and the next scheduled call. Update
 * and Add helpers copy payloads read from a logger or iPack into LoggerDescriptor, IPackDescriptor
 * and CommonDescriptor. The To... helpers build payloads back from descriptors, and many come in
 * pairs, so a field added on one side needs the other. The methods keep no state of their own;
 * they read the UTC clock for call scheduling and StringsManager tables for model and firmware
 * names.
 */
using Belmeto.Logger.Communication;
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Mail;
using System.Text.RegularExpressions;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;
using ConnectionStatus = Belmeto.SymProCommon.Enums.ConnectionStatus;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// Holds only static extension methods, and each one works on the arguments it is given; the
    /// clock is read only inside CalculateDateInitiatedDescriptor.
    /// </summary>
    public static class SymPROSiteExtensionMethods
    {
        /// <summary>
        /// Determines whether <see cref="site.DataStore.Descriptor.SiteFileIdentifier"/> is not null or whitespace.
        /// </summary>
        /// <returns>true site has Datastore; false otherwise.</returns>
        public static bool HasDataStore(this ISymPROSite site)
        {
            // The null-conditional chain turns a null site, DataStore or Descriptor into a null
            // string, so any missing link yields false instead of throwing, and an identifier of
            // only spaces also counts as no store.
            return !string.IsNullOrWhiteSpace(site?.DataStore?.Descriptor?.SiteFileIdentifier);
        }

        /// <summary>
        /// Determines whether this instance has <see cref="Interfaces.ISymPROSite"/> and has a stored archive file.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified site has a stored archive file; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasDataStoreFile(this ISymPROSite site)
        {
            // Unlike HasDataStore, this tests the file on disk rather than the descriptor;
            // File.Exists returns false for a null or empty Path and for a path it cannot access,
            // so a store object without a readable file yields false.
            return site != null && site.DataStore != null && System.IO.File.Exists(site.DataStore.Path);
        }

        /// <summary>
        /// Disables live data.
        /// </summary>
        /// <param name="site">The site.</param>
        public static void DisableLiveData(this ISymPROSite site)
        {
            // HasLogger already requires an active connection, so live data on a disconnected
            // logger is left alone; the flag is written only when it is currently true.
            if (site != null && site.HasLogger() && site.ConnectedDevices.Logger.LiveData != null && site.ConnectedDevices.Logger.LiveData.IsEnabled)
            {
                site.ConnectedDevices.Logger.LiveData.IsEnabled = false;
            }
        }

        /// <summary>
        /// Determines whether this instance has <see cref="IConnectedDevicesManager"/> descriptor, and returns true if the connectionstatus is connected.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the specified site has a logger and the logger has a descriptor and is connected; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasLogger(this ISymPROSite site)
        {
            // Delegates to the IConnectedDevicesManager overload, so a site counts as having a
            // logger only when its devices report an Active connection and a logger descriptor.
            return site != null && site.ConnectedDevices != null && site.ConnectedDevices.HasLogger();
        }

        /// <summary>
        /// Determines whether this instance has <see cref="IConnectedDevicesManager"/> descriptor.
        /// </summary>
        /// <param name="conDevMan">The device manager.</param>
        /// <returns>
        ///   <c>true</c> if the specified site has a logger; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasLogger(this IConnectedDevicesManager conDevMan)
        {
            // Logger is dereferenced without a null check, so a manager whose Logger is null
            // throws here. A descriptor alone is not enough; the connection status must also be
            // Active.
            return conDevMan != null && conDevMan.Logger.Descriptor != null && conDevMan.ConnectionStatus == ConnectionStatus.Active;
        }

        /// <summary>
        /// Determines whether this instance has <see cref="IConnectedDevicesManager"/> with an IPack descriptor.
        /// </summary>
        /// <param name="connDevMan">The DeviceMananger.</param>
        /// <returns>
        ///   <c>true</c> if the specified site has an IPack; otherwise, <c>false</c>.
        /// </returns>
        public static bool HasIPack(this IConnectedDevicesManager connDevMan)
        {
            // Checks only the separate iPack device entry; IPackPresent below also accepts a
            // logger that reports an attached iPack.
            return connDevMan != null && connDevMan.IPack != null && connDevMan.IPack.Descriptor != null;
        }

        /// <summary>
        /// Ipacks present.
        /// </summary>
        /// <param name="connDevMan">The DeviceMananger.</param>
        /// <returns></returns>
        public static bool IPackPresent(this IConnectedDevicesManager connDevMan)
        {
            // True either when the manager holds an iPack descriptor of its own or when the logger
            // descriptor's IPackPresent flag is set, so this can be true while HasIPack is false.
            return connDevMan != null && ((connDevMan.IPack != null && connDevMan.IPack.Descriptor != null) || (connDevMan.Logger != null && connDevMan.Logger.Descriptor != null && connDevMan.Logger.Descriptor.IPackPresent));
        }

        /// <summary>
        /// Gets the next expected connection.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>An empty <see cref="ConnectionDescriptor"/> if neither Logger Initiated or Logger Listening connection types have a TimeOfDay,
        ///   or both connection types are NV or the Interval is zero.</returns>
        public static ConnectionDescriptor GetNextExpectedConnection(this ISymPROSite site)
        {
            // The site, its CommonDescriptor and both call descriptors are read without null
            // tests, so the caller has to pass a site whose descriptors are filled in.
            CommonDescriptor commonDescriptor = site.CommonDescriptor;
            ConnectionDescriptor nextConnectionDescriptor = new ConnectionDescriptor();

            // First case: neither call type has a time of day, and Protocol is left null, which a
            // caller can tell apart from the None set in the other empty cases.
            if (commonDescriptor.LoggerInitiatedDescriptor.TimeOfDay == null && commonDescriptor.LoggerListeningDescriptor.TimeOfDay == null)
            {
                nextConnectionDescriptor.Protocol = null;
                nextConnectionDescriptor.Start = null;
                nextConnectionDescriptor.DurationSec = 0;
            }
            else if (commonDescriptor.LoggerInitiatedDescriptor.Enabled == false && commonDescriptor.LoggerListeningDescriptor.Enabled == false)
            {
                // Second case: Enabled on both call types compares equal to false, so the result
                // is None with no start time and zero duration.
                nextConnectionDescriptor.Protocol = ConnectionProtocol.None;
                nextConnectionDescriptor.Start = null;
                nextConnectionDescriptor.DurationSec = 0;
            }
            else
            {
                // Third case: each enabled call type with a positive Interval and a TimeOfDay gets
                // its next slot; a type that fails any of these tests stays null and takes no part
                // in the choice below.
                DateTime? nextLoggerInitiated = null;
                DateTime? nextLoggerListening = null;

                if (commonDescriptor.LoggerInitiatedDescriptor.Enabled == true)
                {
                    if (commonDescriptor.LoggerInitiatedDescriptor.Interval != null)
                    {
                        if (commonDescriptor.LoggerInitiatedDescriptor.Interval > 0)
                        {
                            if (commonDescriptor.LoggerInitiatedDescriptor.TimeOfDay != null)
                            {
                                // ReSharper disable once PossibleInvalidOperationException
                                nextLoggerInitiated = CalculateDateInitiatedDescriptor((int)commonDescriptor.LoggerInitiatedDescriptor.Interval, (int)commonDescriptor.LoggerInitiatedDescriptor.TimeOfDay);
                            }
                        }
                    }
                }

                if (commonDescriptor.LoggerListeningDescriptor.Enabled == true)
                {
                    if (commonDescriptor.LoggerListeningDescriptor.Interval != null)
                    {
                        if (commonDescriptor.LoggerListeningDescriptor.Interval > 0)
                        {
                            if (commonDescriptor.LoggerListeningDescriptor.TimeOfDay != null)
                            {
                                // ReSharper disable once PossibleInvalidOperationException
                                nextLoggerListening = CalculateDateInitiatedDescriptor((int)commonDescriptor.LoggerListeningDescriptor.Interval, (int)commonDescriptor.LoggerListeningDescriptor.TimeOfDay);
                            }
                        }
                    }
                }

                // Both slots can still be null here, for example when the enabled type has an
                // Interval of zero, and that gives the same None result as the second case.
                if (nextLoggerInitiated == null && nextLoggerListening == null)
                {
                    nextConnectionDescriptor.Protocol = ConnectionProtocol.None;
                    nextConnectionDescriptor.Start = null;
                    nextConnectionDescriptor.DurationSec = 0;
                }
                else
                {
                    // The logger-initiated slot wins when it is strictly earlier or is the only
                    // one; equal times and a lone listening slot fall to the else branch.
                    // Logger-initiated maps to TcpIn and logger-listening to TcpOut.
                    if (nextLoggerInitiated != null && nextLoggerListening != null && nextLoggerInitiated < nextLoggerListening
                        || nextLoggerInitiated != null && nextLoggerListening == null)
                    {
                        nextConnectionDescriptor.Protocol = ConnectionProtocol.TcpIn;
                        // ReSharper disable once PossibleInvalidOperationException
                        nextConnectionDescriptor.Start = (DateTime)nextLoggerInitiated;
                        // Timeout is in minutes and DurationSec is in seconds, so a Timeout of 15
                        // gives 900; a null Timeout gives 0.
                        nextConnectionDescriptor.DurationSec = commonDescriptor.LoggerInitiatedDescriptor.Timeout.GetValueOrDefault() * 60;
                    }
                    else
                    {
                        nextConnectionDescriptor.Protocol = ConnectionProtocol.TcpOut;
                        // ReSharper disable once PossibleInvalidOperationException
                        nextConnectionDescriptor.Start = (DateTime)nextLoggerListening;
                        // Same minutes-to-seconds conversion, applied to the listening
                        // descriptor's Timeout.
                        nextConnectionDescriptor.DurationSec = commonDescriptor.LoggerListeningDescriptor.Timeout.GetValueOrDefault() * 60;
                    }
                }
            }

            return nextConnectionDescriptor;
        }

        /// <summary>
        /// Returns the first slot strictly after now on a grid that starts timeOfDay minutes after
        /// the Unix epoch and repeats every interval minutes, working in whole seconds. Example:
        /// interval 60 and timeOfDay 30 become 3600 and 1800; with utcSeconds 10000, (10000 - 1800)
        /// / 3600 is 2 by integer division, plus 1 is 3, times 3600 is 10800, plus 1800 is 12600,
        /// so the result is the epoch plus 12600 seconds, which is 03:30.
        /// </summary>
        private static DateTime CalculateDateInitiatedDescriptor(int interval, int timeOfDay)
        {
            interval *= 60;
            timeOfDay *= 60;
            DateTime utcNow = DateTime.UtcNow;
            // This epoch value has Kind Unspecified; the subtraction below only compares ticks,
            // and the result is built from this same value, so it holds a UTC time but does not
            // carry the UTC kind.
            DateTime utcEpoch = new DateTime(1970, 1, 1);
            TimeSpan span = utcNow - utcEpoch;
            // Get the system clock seconds.
            int utcSeconds = Convert.ToInt32(span.TotalSeconds);
            int nextReportTime = 0;

            // GetNextExpectedConnection only passes positive intervals, so this guard matters only
            // for other callers; with an interval of zero the method returns the epoch itself.
            if (interval != 0)
            {
                // Adding one whole interval after the truncating division means that a now falling
                // exactly on a slot returns the following slot, never now itself.
                nextReportTime = timeOfDay + (((utcSeconds - timeOfDay) / interval) + 1) * interval;
            }

            return utcEpoch.AddSeconds(nextReportTime);
        }

        /// <summary>
        /// Gets a multiline string with FirstPackageTimestamp and LastPackageTimestamp; converted to account for the DataStore SiteProperty.TimeZone.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>Empty string if the site has no DataStore, DataStore file does not exist,
        /// DataStore.SiteProperty is null, or FirstPackageTimestamp and LastPackageTimestamp are both null.
        ///  Else a Multiline string with the packages timestamps.</returns>
        public static string GetDataSummary(this ISymPROSite site)
        {
            string dataSummary;

            // Unknown is shown when there is no store identifier or no file on disk; None is shown
            // later when the store exists but yields no summary text.
            if (!HasDataStore(site) || !HasDataStoreFile(site))
            {
                dataSummary = App.GetUIString("MainView_FirstLastSiteActivityUnknown");
            }
            else
            {
                IDataStore dataStore = site.DataStore;

                if (dataStore.Descriptor == null
                    || string.IsNullOrWhiteSpace(dataStore.Descriptor.SiteFileIdentifier))
                {
                    dataSummary = App.GetUIString("MainView_FirstLastSiteActivityUnknown");
                }
                else
                {
                    // An empty result means the store was not valid, had no site property, or
                    // lacked a first or a last timestamp.
                    dataSummary = dataStore.GetFormattedDataSummaryInLocalTime();

                    if (string.IsNullOrWhiteSpace(dataSummary))
                    {
                        dataSummary = App.GetUIString("MainView_FirstLastSiteActivityNone");
                    }
                }
            }

            return dataSummary;
        }

        /// <summary>
        /// Gets the first package date string.
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>The first package's timestamp; otherwise MainView_FirstLastSiteActivityNone.</returns>
        public static string GetFirstPackageDateStringInLocalTime(this ISymPROSite site)
        {
            string firstPackageDate;

            // Unlike GetDataSummary, this does not check that the store file exists, and every
            // missing case yields the None text rather than Unknown.
            if (!HasDataStore(site))
            {
                firstPackageDate = App.GetUIString("MainView_FirstLastSiteActivityNone");
            }
            else
            {
                IDataStore dataStore = site.DataStore;

                if (dataStore.Descriptor == null
                    || string.IsNullOrWhiteSpace(dataStore.Descriptor.SiteFileIdentifier))
                {
                    firstPackageDate = App.GetUIString("MainView_FirstLastSiteActivityNone");
                }
                else
                {
                    // Calls the IDataStore overload below with the same format as its default;
                    // that overload reads Timezone from GetSiteProperty's result whenever a first
                    // timestamp exists.
                    firstPackageDate = dataStore.GetFirstPackageDateStringInLocalTime("yyyy-MM-dd HH:mm:ss");

                    if (string.IsNullOrWhiteSpace(firstPackageDate))
                    {
                        firstPackageDate = App.GetUIString("MainView_FirstLastSiteActivityNone");
                    }
                }
            }

            return firstPackageDate;
        }

        /// <summary>
        /// Determines whether [is authentication required] [the specified site].
        /// </summary>
        /// <param name="site">The site.</param>
        /// <returns>
        ///   <c>true</c> if [is authentication required] [the specified site]; otherwise, <c>false</c>.
        /// </returns>
        public static bool AuthenticationRequired(this ISymPROSite site)
        {
            // HasLogger guarantees a non-null Descriptor before Authenticated is read; a
            // disconnected or absent logger reports false, so no authentication is asked for.
            return site.HasLogger() && !site.ConnectedDevices.Logger.Descriptor.Authenticated;
        }

        public static string GetDisplayName(this ISymPROSite site)
        {
            // Nothing is checked for null here: the site, its CommonDescriptor and Identification
            // must all be set.
            return site.CommonDescriptor.Identification.PrintableSiteDescription;
        }

        public static string GetDisplayConnectionType(this ISymPROSite site, bool? forceEnglish = false)
        {
            // A site whose IsConnected is false gets an empty label, with no iPack or protocol
            // text.
            if (site.IsConnected == false)
            {
                return string.Empty;
            }

            string iPackInterfaceType = string.Empty;

            // The modem label is resolved only when the device manager holds an iPack descriptor
            // of its own; a logger that only reports IPackPresent gets no modem text.
            if (site.HasIPack())
            {
                // Several models share one label. BgFx, BgX1, Unknown and any other value give no
                // modem text, and that empty text later suppresses the Sent_To suffix.
                switch (site.ConnectedDevices.IPack.Descriptor.Model)
                {
                    case IPackModel.iPackGPSGSM:
                        iPackInterfaceType = App.GetUIString("ConnectionType_GsmModem", forceEnglish);
                        break;
                    case IPackModel.iPackGPSCDMA:
                    case IPackModel.ICDMA:
                    case IPackModel.CDV:
                        iPackInterfaceType = App.GetUIString("ConnectionType_CdmaModem", forceEnglish);
                        break;
                    case IPackModel.TimeModem:
                    case IPackModel.VaiSala:
                        iPackInterfaceType = App.GetUIString("ConnectionType_SatelliteModem", forceEnglish);
                        break;
                    case IPackModel.iPackGPSIridium:
                        iPackInterfaceType = App.GetUIString("ConnectionType_IridiumModem", forceEnglish);
                        break;
                    case IPackModel.ILink:
                        iPackInterfaceType = App.GetUIString("ConnectionType_IridiumLink", forceEnglish);
                        break;
                    case IPackModel.IPack:
                        iPackInterfaceType = App.GetUIString("ConnectionType_Ipack", forceEnglish);
                        break;
                    case IPackModel.BgX2:
                        iPackInterfaceType = App.GetUIString("ConnectionType_BeamDevice", forceEnglish);
                        break;
                    case IPackModel.Rockblock:
                    case IPackModel.ISAT:
                        iPackInterfaceType = App.GetUIString("ConnectionType_Isat", forceEnglish);
                        break;
                    case IPackModel.BgFx:
                    case IPackModel.BgX1:
                    case IPackModel.Unknown:
                        iPackInterfaceType = string.Empty;
                        break;
                    default:
                        iPackInterfaceType = string.Empty;
                        break;
                }
            }

            // The "Sent_To" UI text is the format that places the "Attached" label and the modem name.
            string iPackSentTo = string.IsNullOrEmpty(iPackInterfaceType) ? string.Empty : string.Format(App.GetUIString("Sent_To", forceEnglish), App.GetUIString("Attached", forceEnglish), iPackInterfaceType);
            string connectType;

            // The Sent_To suffix is appended only for TcpIn and TcpOut; USB and the manual
            // protocols never mention the modem.
            switch (site.ConnectedDevices.PrimaryConnectionType)
            {
                case ConnectionProtocol.MANUAL_CALL_STORE:
                case ConnectionProtocol.MANUAL_LISTEN_STORE:
                    // Both manual protocols take their label from the protocol's own resource key,
                    // followed by a colon and the Interface text; that protocol label lookup, like
                    // the default branch, is made without forceEnglish.
                    connectType = App.GetUIString(site.ConnectedDevices.PrimaryConnectionType.GetResourceKeyID()) + ": "
                                  + App.GetUIString("Interface", forceEnglish);
                    break;
                case ConnectionProtocol.TcpIn:
                    connectType = App.GetUIString("LoggerInitiatedCall_Email", forceEnglish) + iPackSentTo;
                    break;
                case ConnectionProtocol.TcpOut:
                    connectType = App.GetUIString("LoggerListeningCall_TCPIP", forceEnglish) + iPackSentTo;
                    break;
                case ConnectionProtocol.Usb:
                    connectType = App.GetUIString("Logger_USB", forceEnglish);
                    break;
                default:
                    // Any other protocol, including None, shows the None label.
                    connectType = App.GetUIString(ConnectionProtocol.None.GetResourceKeyID());
                    break;
            }

            return connectType;
        }

        #region Update Descriptor with newly read device info
        /// <summary>
        /// Gets the fomatted data summary e.g. FirstPackageTimestamp to LastPackageTimestamp. Times are converted to account for Site Timezone.
        /// </summary>
        /// <param name="dataStore">The archive.</param>
        /// <returns>
        /// An empty string if the DataStore SiteProperty, FirstPackageTimestamp or LastPackageTimestamp is null; else the FirstPackageTimestamp and LastPackageTimestamp.
        /// </returns>
        public static string GetFormattedDataSummaryInLocalTime(this IDataStore dataStore)
        {
            // Only the calendar dates of the shifted first and last timestamps are shown; the time
            // of day is dropped after the shift.
            string retDataSummary = string.Empty;
            DateTime? adjTimeFirstPacket = null;
            DateTime? adjTimeLastPacket = null;
            SiteProperty siteProperty = null;

            // Values are read only from a valid store that has a site property; otherwise all
            // three stay null and the method returns an empty string.
            if (dataStore.IsValid && dataStore.HasSiteProperty)
            {
                siteProperty = dataStore.GetSiteProperty();
                adjTimeFirstPacket = dataStore.FirstPackageTimestamp;
                adjTimeLastPacket = dataStore.LastPackageTimestamp;
            }

            // All three values must be present, so a store with a site property but only one
            // timestamp still gives an empty string.
            if (adjTimeFirstPacket != null && adjTimeLastPacket != null && siteProperty != null)
            {
                // Timezone is added to the stored timestamps as an hour offset, and this can move
                // the date: a stamp at 23:00 with Timezone 2 becomes 01:00 on the following day,
                // and that later date is printed.
                adjTimeFirstPacket = ((DateTime)adjTimeFirstPacket).AddHours((double)siteProperty.Timezone);
                adjTimeLastPacket = ((DateTime)adjTimeLastPacket).AddHours((double)siteProperty.Timezone);
                // MainView_FirstToLast is used as a format string and receives the two yyyy-MM-dd
                // dates as its arguments 0 and 1.
                retDataSummary = string.Format(App.GetUIString("MainView_FirstToLast"), ((DateTime)adjTimeFirstPacket).Date.ToString("yyyy-MM-dd"), ((DateTime)adjTimeLastPacket).Date.ToString("yyyy-MM-dd"));
            }

            return retDataSummary;
        }

        /// <summary>
        /// Gets the first package date string.
        /// </summary>
        /// <param name="dataStore">The archive.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public static string GetFirstPackageDateStringInLocalTime(this IDataStore dataStore, string format = "yyyy-MM-dd HH:mm:ss")
        {
            // siteProperty is dereferenced only when a timestamp exists; a null timestamp ends up
            // as an empty string through ConvertNullDateTimeToString.
            SiteProperty siteProperty = dataStore.GetSiteProperty();
            DateTime? firstPackageDate = dataStore.FirstPackageTimestamp;
            // Timezone is cast to double and added as hours, the same shift that
            // GetFormattedDataSummaryInLocalTime applies.
            DateTime? adjTimeFirstPackage = firstPackageDate == null ? (DateTime?)null : ((DateTime)firstPackageDate).AddHours((double)siteProperty.Timezone);

            return ConvertNullDateTimeToString(adjTimeFirstPackage, format);
        }

        /// <summary>
        /// Gets the last package date string.
        /// </summary>
        /// <param name="dataStore">The archive.</param>
        /// <param name="format">The format.</param>
        /// <returns></returns>
        public static string GetLastPackageDateStringInLocalTime(this IDataStore dataStore, string format = "yyyy-MM-dd HH:mm:ss")
        {
            SiteProperty siteProperty = dataStore.GetSiteProperty();
            DateTime? lastPackageDate = dataStore.LastPackageTimestamp;
            // Mirrors the first-package method, but uses LastPackageTimestamp.
            DateTime? adjTimeLastPackage = lastPackageDate == null ? (DateTime?)null : ((DateTime)lastPackageDate).AddHours((double)siteProperty.Timezone);

            return ConvertNullDateTimeToString(adjTimeLastPackage, format);
        }

        private static string ConvertNullDateTimeToString(DateTime? date, string format)
        {
            // A null date stays null through the null-conditional call and becomes an empty
            // string; otherwise the format string is passed to DateTime.ToString unchanged.
            var retDateTime = date?.ToString(format);

            return retDateTime ?? string.Empty;
        }

        public static void UpdateWithEquipInfo(this IPackDescriptor descriptor, ConnectedEquipmentInfo equipInfo)
        {
            // UpdateModel sets Model and DisplayModelAndNumber from the numeric model before the
            // serial fields are written.
            UpdateModel(descriptor, equipInfo.iPackInfo.Model);
            descriptor.SerialNumber = equipInfo.iPackInfo.SerialNumber;
            // SerialWithModel is the model zero-padded to three digits followed by the serial
            // zero-padded to five, so model 12 and serial 345 give 01200345.
            descriptor.SerialWithModel = equipInfo.iPackInfo.Model.ToString("000") + equipInfo.iPackInfo.SerialNumber.ToString("00000");
        }

        public static void UpdateWithDeviceMfgInfo(this IPackDescriptor descriptor, DeviceMfgInfo deviceInfo)
        {
            UpdateModel(descriptor, deviceInfo.AssemblyModel);
            // The version number holds a letter in its tens and a minor digit in its units: 23
            // gives the letter B from 2 and then .3, while 20 gives just B, placed after the
            // LoggerConnect_Ver text.
            descriptor.HardwareVersion = string.Format("{0} {1}", App.GetUIString("LoggerConnect_Ver"), MapDigitToLetter(deviceInfo.AssemblyModelVersionNumber / 10));

            descriptor.HardwareVersion += deviceInfo.AssemblyModelVersionNumber % 10 == 0
                ? string.Empty
                : @"." + (deviceInfo.AssemblyModelVersionNumber % 10);

            descriptor.ManufactureDate = deviceInfo.ManufactureDate;
        }

        public static void UpdateWithDeviceMfgInfo(this LoggerDescriptor descriptor, DeviceMfgInfo deviceInfo)
        {
            // Same version formatting as the IPackDescriptor overload, but the logger's model is
            // left untouched here.
            descriptor.HardwareVersion = string.Format("{0} {1}", App.GetUIString("LoggerConnect_Ver"), MapDigitToLetter(deviceInfo.AssemblyModelVersionNumber / 10));

            descriptor.HardwareVersion += deviceInfo.AssemblyModelVersionNumber % 10 == 0
                ? string.Empty
                : @"." + (deviceInfo.AssemblyModelVersionNumber % 10);

            descriptor.ManufactureDate = deviceInfo.ManufactureDate;
        }

        /// <summary>
        /// Maps 1 to A, 2 to B and so on by adding digit - 1 to 65; the first branch catches digit
        /// 0, which also maps to A.
        /// </summary>
        public static string MapDigitToLetter(int digit)
        {
            // A = 65, B = 66, C = 67 ...
            return ((char)(digit - 1 < 0 ? 65 + digit : 65 + (digit - 1))).ToString();
        }

        public static void UpdateModel(this IPackDescriptor descriptor, int modelNum)
        {
            // CID looks up modelNum in the iPackTypeT table; when its Printable text is empty, the
            // number itself is used as a decimal string.
            string modelString = StringsManager.GetInstance().CID("iPackTypeT", modelNum).Printable;

            if (modelString == string.Empty)
            {
                modelString = modelNum.ToString();
            }

            // ConvertIPackModelString falls back to Unknown when parsing fails. Enum.TryParse also
            // accepts a numeric string, so the fallback number parses as that underlying value
            // even when no named member has it.
            descriptor.Model = ConvertIPackModelString(modelString);
            // The display text is looked up from the parsed enum value, not from the printable
            // string.
            descriptor.DisplayModelAndNumber = App.GetUIString(descriptor.Model.GetResourceKeyID());
        }

        public static IPackModel ConvertIPackModelString(this string model)
        {
            // Hyphens are removed before parsing so that a printable name with dashes can match a
            // member name written without them; the match ignores case.
            var rx = new Regex("-");
            model = rx.Replace(model, string.Empty);
            IPackModel ret;

            // TryParse assigns the enum's default value when it fails, but that value is discarded
            // in favour of Unknown.
            return Enum.TryParse(model, true, out ret) ? ret : IPackModel.Unknown;
        }

        public static void UpdateWithSecurityStatus(this LoggerDescriptor descriptor, SecurityStatus secInfo)
        {
            descriptor.IsPINEnabled = secInfo.PINEnabled;
            descriptor.IsEncryptionEnabled = secInfo.EncryptionEnabled;
        }

        public static void UpdateWithConnectedEquipmentInfo(this LoggerDescriptor descriptor, ConnectedEquipmentInfo info)
        {
            // A logger that asks for a PIN is marked as unauthenticated, and
            // AuthenticationRequired then reports it.
            descriptor.Authenticated = !info.PinRequired;
            // The battery voltage arrives in tenths of a volt, so 124 becomes 12.4.
            descriptor.BatteryVoltage = (double)info.MainBatteryVoltageInTenths / 10.0;
            descriptor.SDCardInserted = info.SDCardInserted;
            descriptor.UserPresent = info.UserPresent;
            descriptor.LockoutDays = info.LockoutDays;
            descriptor.ModelNumber = info.LoggerInfo.Model;
            descriptor.Identification.SiteNumber = info.SiteNumber;
            descriptor.AttemptsRemaining = info.AttemptsRemaining;
            descriptor.SerialNumber = info.LoggerInfo.SerialNumber;
            // Same layout as the iPack serial: three padded model digits, then five padded serial
            // digits.
            descriptor.SerialWithModel = info.LoggerInfo.Model.ToString("000") + info.LoggerInfo.SerialNumber.ToString("00000");

            descriptor.Identification.SiteDescription =
                info.SiteDescription;

            // FirmwareVersion stores the name that StringsManager returns for the raw version
            // value, not the value itself.
            descriptor.FirmwareVersion = StringsManager.GetFirmwareName(info.LoggerInfo.FirmwareVersion);
            descriptor.IPackPresent = info.iPackPresent;

            // The model name comes from the ComponentTypeT table and falls back to the numeric
            // model; model 5 without a printable name gives Model "5" and display text "5 (#5)".
            string model = StringsManager.GetInstance().CID("ComponentTypeT", (int)info.LoggerInfo.Model).Printable;

            if (model == string.Empty)
            {
                model = info.LoggerInfo.Model.ToString();
            }

            descriptor.Model = model;
            descriptor.DisplayModelAndNumber = descriptor.Model + " (#" + info.LoggerInfo.Model.ToString() + ")";
        }

        public static void UpdateWithExtEquipmentInfo(this LoggerDescriptor descriptor, ExtendedEquipmentInfo extEquipInfo)
        {
            // A null payload leaves the descriptor entirely unchanged, including the fields the
            // nested UpdateWithConnectedEquipmentInfo call would set.
            if (extEquipInfo == null)
            {
                return;
            }

            descriptor.Identification.ProjectDescription = extEquipInfo.ProjectName;
            // Units is converted by enum member name, and Enum.Parse throws if the incoming name
            // has no member in SvUnits.
            descriptor.Identification.Units = (SvUnits)Enum.Parse(typeof(SvUnits), extEquipInfo.UnitsOfMeasure.ToString());
            // The nested call fills the equipment fields along with Identification's site number
            // and description; Location is written after it returns.
            UpdateWithConnectedEquipmentInfo(descriptor, extEquipInfo.EquipmentInfo);
            descriptor.Location.Description = extEquipInfo.LocationName;
            descriptor.Location.Elevation = extEquipInfo.AltitudeInMeters;
            // Coordinates arrive as integers in units of 1e-7 degree, so 473456789 becomes
            // 47.3456789.
            descriptor.Location.Latitude = extEquipInfo.DegreesLatitude / 10000000.0;
            descriptor.Location.Longitude = extEquipInfo.DegreesLongitude / 10000000.0;

            var temp = extEquipInfo.TimeZoneOffset;
            // Magnitudes below 4 are multiplied by 15, and larger ones are multiplied by 15 and
            // divided by 60: 2 gives 30, 8 gives 2, and -8 gives -2.
            descriptor.Location.TimeZoneOffset = (Math.Abs(temp) < 4 ? temp * 15.0 : temp * 15 / 60.0);
        }

        public static void UpdateWithCallSchedule(this LoggerDescriptor descriptor, CallSchedule callSchedule)
        {
            // A disabled call stores Disabled as its frequency, but the raw interval and enabled flag
            // are still copied to the call descriptors below.
            descriptor.EmailFrequency = callSchedule.SmtpCall.Enabled ? ((int)callSchedule.SmtpCall.CallIntervalMin).ConvertIntToFrequencyInterval() : FrequencyInterval.Disabled;
            // Call times arrive as minutes after midnight and become TimeSpans, so 90 becomes
            // 01:30.
            descriptor.EmailTime = TimeSpan.FromMinutes(callSchedule.SmtpCall.CallTimeOfDayInMin);
            descriptor.LoggerInitiatedFrequency = callSchedule.RcpOutCall.Enabled ? ((int)callSchedule.RcpOutCall.CallIntervalMin).ConvertIntToFrequencyInterval() : FrequencyInterval.Disabled;
            descriptor.LoggerInitiatedTime = TimeSpan.FromMinutes(callSchedule.RcpOutCall.CallTimeOfDayInMin);
            descriptor.LoggerListeningFrequency = callSchedule.RcpInCall.Enabled ? ((int)callSchedule.RcpInCall.CallIntervalMin).ConvertIntToFrequencyInterval() : FrequencyInterval.Disabled;
            descriptor.LoggerListeningTime = TimeSpan.FromMinutes(callSchedule.RcpInCall.CallTimeOfDayInMin);
            // The listen timeout in minutes becomes a Duration through ConvertIntToDuration, and
            // ToCallSchedule turns that Duration back into minutes with ConvertToInt.
            descriptor.LoggerListeningDuration = ((int)callSchedule.ListenTimeoutMin).ConvertIntToDuration();
            // Bit 0x04 of the out-call mode carries the backup flag. ToCallSchedule writes it back
            // through EnableBackup.
            descriptor.BackupEnabled = (callSchedule.RcpOutCall.Mode & 0x04) > 0;
            // The out call fills LoggerInitiatedDescriptor and the in call fills
            // LoggerListeningDescriptor, with Interval and TimeOfDay kept in minutes, the unit
            // GetNextExpectedConnection converts from.
            descriptor.LoggerInitiatedDescriptor.Enabled = callSchedule.RcpOutCall.Enabled;
            descriptor.LoggerInitiatedDescriptor.Interval = (int)callSchedule.RcpOutCall.CallIntervalMin;
            descriptor.LoggerInitiatedDescriptor.TimeOfDay = (int)callSchedule.RcpOutCall.CallTimeOfDayInMin;
            descriptor.LoggerListeningDescriptor.Enabled = callSchedule.RcpInCall.Enabled;
            descriptor.LoggerListeningDescriptor.Interval = (int)callSchedule.RcpInCall.CallIntervalMin;
            descriptor.LoggerListeningDescriptor.TimeOfDay = (int)callSchedule.RcpInCall.CallTimeOfDayInMin;
            // Timeout keeps the raw listen minutes as a uint next to the Duration form set above;
            // GetNextExpectedConnection multiplies it by 60.
            descriptor.LoggerListeningDescriptor.Timeout = (uint)callSchedule.ListenTimeoutMin;
        }

        public static CallSchedule ToCallSchedule(this LoggerDescriptor descriptor)
        {
            // SmtpCall = { ... } without new fills the SmtpCall object that CallSchedule already
            // holds, so the constructor has to create it; RcpOutCall and RcpInCall are filled the
            // same way below. The SMTP call always uses UsePrimary mode, and the idle timeout is
            // fixed at 10 minutes.
            CallSchedule retCallSchedule = new CallSchedule
            {
                ListenTimeoutMin = (ushort)descriptor.LoggerListeningDuration.ConvertToInt(),
                SessionTimeoutMin = CalcCallTimeout(descriptor.LoggerListeningDuration),
                IdleTimeoutMin = 10,
                SmtpCall =
                {
                    Mode = (byte) SVCallTimeMode.UsePrimary,
                    Enabled = (int)descriptor.EmailFrequency > 0,
                    CallIntervalMin = (ushort)descriptor.EmailFrequency.ConvertToInt()
                }
            };

            // The ushort cast truncates TotalMinutes, so a time of 01:30:45 is sent as 90.
            retCallSchedule.SmtpCall.CallTimeOfDayInMin = (ushort)descriptor.EmailTime.TotalMinutes;
            retCallSchedule.SmtpCall.CallDayOfWeek = 0;

            // The out-call mode is a flag set built with OR: EnableBackup when backup is on,
            // UsePrimary when the primary host and port are both set, and UseSecondary likewise.
            // Backup with only a primary host gives EnableBackup | UsePrimary; no backup and no
            // hosts leave the enum default.
            SVCallTimeMode outCallMode = descriptor.BackupEnabled ? SVCallTimeMode.EnableBackup : default;
            outCallMode |= !string.IsNullOrEmpty(descriptor.PrimaryHostName) && descriptor.PrimaryPort != 0 ? SVCallTimeMode.UsePrimary : default;
            outCallMode |= !string.IsNullOrEmpty(descriptor.SecondaryHostName) && descriptor.SecondaryPort != 0 ? SVCallTimeMode.UseSecondary : default;

            retCallSchedule.RcpOutCall.Mode = (byte)outCallMode;
            // A call counts as enabled when its frequency's underlying integer is above zero.
            retCallSchedule.RcpOutCall.Enabled = (int)descriptor.LoggerInitiatedFrequency > 0;
            retCallSchedule.RcpOutCall.CallIntervalMin = (ushort)descriptor.LoggerInitiatedFrequency.ConvertToInt();
            retCallSchedule.RcpOutCall.CallTimeOfDayInMin = (ushort)descriptor.LoggerInitiatedTime.TotalMinutes;
            retCallSchedule.RcpOutCall.CallDayOfWeek = 0;

            // The in call's Mode is not assigned here, so it keeps whatever value the new
            // CallSchedule starts with.
            retCallSchedule.RcpInCall.Enabled = (int)descriptor.LoggerListeningFrequency > 0;
            retCallSchedule.RcpInCall.CallIntervalMin = (ushort)descriptor.LoggerListeningFrequency.ConvertToInt();
            retCallSchedule.RcpInCall.CallTimeOfDayInMin = (ushort)descriptor.LoggerListeningTime.TotalMinutes;
            retCallSchedule.RcpInCall.CallDayOfWeek = 0;

            return retCallSchedule;
        }


        /// <summary>
        /// Calculate and return the call timeout in minutes here being careful that this value (in minutes) is the same timeout value used by SymProCollect (4.5.9)
        /// in its SymphoniePro.ini file.
        /// This way we are always correctly calculating the DB_START and DB_DONE record values that SymStats.Generic.SymProCollect inserts into its executionlog table.
        /// </summary>
        /// <param name="duration">The Logger Listening Duration (aka TIMEOUT ASX).</param>
        /// <returns>The calculated call timeout.</returns>
        internal static ushort CalcCallTimeout(Duration duration)
        {
            // Zero stays zero, a listen duration under 60 minutes is raised to 60, and 60 or more
            // gets 20 minutes added: 30 gives 60, and 90 gives 110.
            ushort dur = (ushort)duration.ConvertToInt();
            const ushort DEFAULT_LOGGER_LISTEN_CALL_INTERVAL_IN_MINUTES = 60; /* Accounting for a varying call interval, use one hour */
            const ushort EXTRA_TIME_ADDED_TO_TIMEOUT_IN_MINUTES = 20;
            const ushort DEFAULT_TIMEOUT = 0;
            ushort retval;
            if (dur == DEFAULT_TIMEOUT)
            {
                retval = DEFAULT_TIMEOUT;
            }
            else if (dur < DEFAULT_LOGGER_LISTEN_CALL_INTERVAL_IN_MINUTES)
            {
                retval = DEFAULT_LOGGER_LISTEN_CALL_INTERVAL_IN_MINUTES;
            }
            else
            {
                retval = (ushort)(dur + EXTRA_TIME_ADDED_TO_TIMEOUT_IN_MINUTES);
            }

            return retval;
        }

        public static void UpdateWithSmtpDescriptors(this LoggerDescriptor descriptor, SmtpDescriptor smtpDescriptor)
        {
            // Plain field-by-field copy; ToSmtpDescriptor does the exact reverse mapping, so
            // adding a field means changing both methods.
            descriptor.SmtpServer = smtpDescriptor.HostName;
            descriptor.SmtpPort = smtpDescriptor.HostPort;
            descriptor.UserName = smtpDescriptor.Username;
            descriptor.Password = smtpDescriptor.Password;
            descriptor.SendersEmail = smtpDescriptor.From;
            descriptor.SendersName = smtpDescriptor.FromName;
            descriptor.RecipientsEmail = smtpDescriptor.To;
            descriptor.RecipientsName = smtpDescriptor.ToName;
            descriptor.CcEmail = smtpDescriptor.Cc1;
            descriptor.CcEmailSecondary = smtpDescriptor.Cc2;
            descriptor.SubjectLine = smtpDescriptor.Subject;
        }

        public static SmtpDescriptor ToSmtpDescriptor(this LoggerDescriptor descriptor)
        {
            SmtpDescriptor retSmtpDescriptor = new SmtpDescriptor
            {
                HostName = descriptor.SmtpServer,
                HostPort = descriptor.SmtpPort,
                Username = descriptor.UserName,
                Password = descriptor.Password,
                From = descriptor.SendersEmail,
                FromName = descriptor.SendersName,
                To = descriptor.RecipientsEmail,
                ToName = descriptor.RecipientsName,
                Cc1 = descriptor.CcEmail,
                Cc2 = descriptor.CcEmailSecondary,
                Subject = descriptor.SubjectLine
            };

            return retSmtpDescriptor;
        }

        public static void UpdateWithRcpDescriptors(this LoggerDescriptor descriptor,
            RcpDescriptor rcpDescriptors)
        {
            // ToRcpDescriptor is the reverse mapping, and ToCallSchedule reads these host names
            // and ports to set the out-call mode flags.
            descriptor.PrimaryHostName = rcpDescriptors.PrimaryHostName;
            descriptor.PrimaryPort = rcpDescriptors.PrimaryHostPort;
            descriptor.SecondaryHostName = rcpDescriptors.SecondaryHostName;
            descriptor.SecondaryPort = rcpDescriptors.SecondaryHostPort;
        }

        public static void UpdateWithTimeServiceConfiguration(this LoggerDescriptor descriptor,
            TimeServiceConfiguration config)
        {
            // ToTimeServiceConfiguration writes the same three fields back.
            descriptor.SntpEnabled = config.UseSntp;
            descriptor.GpsEnabled = config.UseGps;
            descriptor.SntpServer = config.SntpServer;
        }

        public static RcpDescriptor ToRcpDescriptor(this LoggerDescriptor descriptor)
        {
            RcpDescriptor retRcpDescriptor = new RcpDescriptor
            {
                PrimaryHostName = descriptor.PrimaryHostName,
                PrimaryHostPort = descriptor.PrimaryPort,
                SecondaryHostName = descriptor.SecondaryHostName,
                SecondaryHostPort = descriptor.SecondaryPort
            };

            return retRcpDescriptor;
        }

        public static TimeServiceConfiguration ToTimeServiceConfiguration(this LoggerDescriptor descriptor)
        {
            TimeServiceConfiguration retTimeService = new TimeServiceConfiguration
            {
                UseSntp = descriptor.SntpEnabled,
                UseGps = descriptor.GpsEnabled,
                SntpServer = descriptor.SntpServer
            };

            return retTimeService;
        }

        public static void UpdateWithSiteDescriptors(this CommonDescriptor descriptor, SiteDescriptors siteDescriptors)
        {
            // Writes into the target's existing Identification and Location objects instead of
            // replacing them, so any code holding those objects sees the new values.
            descriptor.Identification.SiteNumber = siteDescriptors.SiteNumber;
            descriptor.Identification.SiteDescription = siteDescriptors.SiteDescription;
            descriptor.Identification.ProjectDescription = siteDescriptors.Project;
            descriptor.Identification.Units = siteDescriptors.Units;
            descriptor.Location.Description = siteDescriptors.Location;
            descriptor.Location.Elevation = siteDescriptors.AltInMeters;
            descriptor.Location.Latitude = siteDescriptors.DegLat;
            descriptor.Location.Longitude = siteDescriptors.DegLon;
            descriptor.Location.TimeZoneOffset = siteDescriptors.TimeZoneOffset;
            descriptor.TowerType = siteDescriptors.TowerType;
        }
        public static void UpdateWithCommonDescriptor(this CommonDescriptor descriptor, CommonDescriptor updatingDescriptor)
        {
            // Copies identification, location, tower type and last-connection values into the
            // target's existing sub-objects; the LoggerInitiated and LoggerListening descriptors
            // are left as they are.
            descriptor.Identification.ProjectDescription = updatingDescriptor.Identification.ProjectDescription;
            descriptor.Identification.SiteNumber = updatingDescriptor.Identification.SiteNumber;
            descriptor.Identification.SiteDescription = updatingDescriptor.Identification.SiteDescription;
            descriptor.Identification.Units = updatingDescriptor.Identification.Units;

            descriptor.Location.Description = updatingDescriptor.Location.Description;
            descriptor.Location.Elevation = updatingDescriptor.Location.Elevation;
            descriptor.Location.Latitude = updatingDescriptor.Location.Latitude;
            descriptor.Location.Longitude = updatingDescriptor.Location.Longitude;
            descriptor.Location.TimeZoneOffset = updatingDescriptor.Location.TimeZoneOffset;

            descriptor.TowerType = updatingDescriptor.TowerType;
            descriptor.LastConnection.DurationSec = updatingDescriptor.LastConnection.DurationSec;
            descriptor.LastConnection.Protocol = updatingDescriptor.LastConnection.Protocol;
            descriptor.LastConnection.Start = updatingDescriptor.LastConnection.Start;
        }

        public static void DisposeAll(this IEnumerable<IDisposable> disposableList)
        {
            // Disposes in enumeration order; an exception from one Dispose ends the loop, and a
            // null element throws when Dispose is called on it.
            foreach (var d in disposableList)
            {
                d.Dispose();
            }
        }
        #endregion

        public static void AddPPPInfo(this IPackDescriptor descriptor, PppInfo pppInfo)
        {
            // Each incoming string goes through TrimQuotesAndWhiteSpace before it is stored;
            // ToSVPppInfo sends the stored values back without that step.
            descriptor.DialString = pppInfo.DialNumber.TrimQuotesAndWhiteSpace();
            descriptor.GsmApn = pppInfo.Apn.TrimQuotesAndWhiteSpace();
            descriptor.Pin = pppInfo.Pin.TrimQuotesAndWhiteSpace();
            descriptor.IspPassword = pppInfo.Password.TrimQuotesAndWhiteSpace();
            descriptor.IspUsername = pppInfo.Username.TrimQuotesAndWhiteSpace();
        }

        public static void AddIPackEthernetStatus(this IPackDescriptor descriptor, IPackEthernetStatus ethernetStatus)
        {
            // These status values are only read in; ToEthernetInfo writes none of them back.
            descriptor.ModemSpeed = ethernetStatus.ModemSpeed;
            descriptor.MacAddress = ethernetStatus.MacAddress;
            descriptor.FullDuplex = ethernetStatus.FullDuplex;
            descriptor.Crossover = ethernetStatus.Crossover;
        }

        public static void AddSVEthernetInfo(this IPackDescriptor descriptor, EthernetInfo ethernetInfo)
        {
            descriptor.EnableDHCP = ethernetInfo.EnableDhcp;
            descriptor.BGAN = ethernetInfo.Bgan;
            descriptor.IPAddress = ethernetInfo.StaticIp.TrimQuotesAndWhiteSpace();
            descriptor.SubnetMask = ethernetInfo.SubnetMask.TrimQuotesAndWhiteSpace();
            descriptor.Gateway = ethernetInfo.Gateway.TrimQuotesAndWhiteSpace();
            // Dns is indexed at 0 and 1, so the payload's array has to hold at least two entries.
            descriptor.PrimaryDNSServer = ethernetInfo.Dns[0].TrimQuotesAndWhiteSpace();
            descriptor.SecondaryDNSServer = ethernetInfo.Dns[1].TrimQuotesAndWhiteSpace();
        }

        public static PppInfo ToSVPppInfo(this IPackDescriptor descriptor)
        {
            PppInfo pppInfo = new PppInfo
            {
                DialNumber = descriptor.DialString,
                Apn = descriptor.GsmApn,
                Pin = descriptor.Pin,
                Password = descriptor.IspPassword,
                Username = descriptor.IspUsername
            };
            return pppInfo;
        }

        public static void AddIPackStatus(this IPackDescriptor descriptor, IPackStatus status)
        {
            // Run mode and run state are converted by member name between two enum types, and
            // Enum.Parse throws when an incoming name has no counterpart; IsModemConnected later
            // tests the ModemRunMode set here.
            IPackModemRunMode modemRunMode = (IPackModemRunMode)Enum.Parse(typeof(IPackModemRunMode), status.RunMode.ToString());
            descriptor.ModemRunMode = modemRunMode;
            descriptor.RunState = (IPackModemRunState)Enum.Parse(typeof(IPackModemRunState), status.RunState.ToString());
            descriptor.LastErrorCode = status.LastError;
            descriptor.ClientCount = (uint)status.ClientCount;
            descriptor.ModbusClientCount = (uint)status.ModbusClientCount;
            descriptor.EnableModbus = status.IsModbusEnabled;
            descriptor.ModbusServerState = status.ModbusServerState;
        }

        public static EthernetInfo ToEthernetInfo(this IPackDescriptor descriptor)
        {
            // Only DHCP and BGAN go through the initializer; Dns is written by index into the
            // array the new EthernetInfo already holds, so that array has to exist with at least
            // two slots.
            EthernetInfo ethernetInfo = new EthernetInfo
            {
                EnableDhcp = descriptor.EnableDHCP,
                Bgan = descriptor.BGAN
            };

            ethernetInfo.Dns[0] = descriptor.PrimaryDNSServer;
            ethernetInfo.Dns[1] = descriptor.SecondaryDNSServer;
            ethernetInfo.Gateway = descriptor.Gateway;
            ethernetInfo.StaticIp = descriptor.IPAddress;
            ethernetInfo.SubnetMask = descriptor.SubnetMask;

            return ethernetInfo;
        }

        public static void AddModemStatus(this IPackDescriptor descriptor, IPackModemStatus modemStatus)
        {
            // AntennaStrength is cast to int, and the registration state is kept as its enum name
            // text.
            descriptor.SignalStrength = (int)modemStatus.AntennaStrength;
            descriptor.Registration = modemStatus.RegistrationState.ToString();
        }

        public static LoggerCardStatusInfo SetCardStatusInfo(this LoggerDescriptor descriptor, CardStatus gppiCardStatus)
        {
            // Builds the card status from the payload, stores it on the descriptor and also
            // returns it to the caller.
            var info = new LoggerCardStatusInfo
            {
                Present = gppiCardStatus.IsPresent,
                WriteProtected = gppiCardStatus.IsWriteProtected,
                WindDataUsedInBytes = gppiCardStatus.MeasurementDataUsedInBytes,
                VolumeLabel = gppiCardStatus.VolumeLabel,
                BytesFree = gppiCardStatus.BytesFree,
                CapacityInBytes = gppiCardStatus.CapacityInBytes,
                ProcessingActive = gppiCardStatus.IsProcessingActive
            };

            descriptor.CardStatusInfo = info;

            return info;
        }

        public static LoggerPackageStatusInfo SetPackageStatusInfo(this LoggerDescriptor descriptor, PackageDataSummary packageDataSummary, DateTime? oldestPackageDate)
        {
            // uint.MaxValue in any oldest-unsent package number is replaced by
            // MostRecentPackageNumber: with a most recent number of 500, a max-value SMTP number
            // reads 500, while 480 stays 480.
            var info = new LoggerPackageStatusInfo
            {
                PartitionSize = packageDataSummary.PartitionSize,
                PackageNumberMostRecent = packageDataSummary.MostRecentPackageNumber,
                PackageNumberOldestSent = packageDataSummary.OldestSentPackageNumber,

                OldestPackageDate = oldestPackageDate,

                SMTPOldestUnsentPackageNum = packageDataSummary.SmtpOldestUnsentPackageNumber.Equals(uint.MaxValue)
                ? packageDataSummary.MostRecentPackageNumber
                : packageDataSummary.SmtpOldestUnsentPackageNumber,

                SMTPBytesUnsent = packageDataSummary.SmtpBytesUnsent,

                SDOldestUnsentPackageNum = packageDataSummary.SdOldestUnsentPackageNumber.Equals(uint.MaxValue)
                ? packageDataSummary.MostRecentPackageNumber
                : packageDataSummary.SdOldestUnsentPackageNumber,

                SDBytesUnsent = packageDataSummary.SdBytesUnsent,

                RCPOldestUnsentPackageNum = packageDataSummary.RcpOldestUnsentPackageNumber.Equals(uint.MaxValue)
                ? packageDataSummary.MostRecentPackageNumber
                : packageDataSummary.RcpOldestUnsentPackageNumber,

                RCPBytesUnsent = packageDataSummary.RcpBytesUnsent
            };

            descriptor.PackageStatusInfo = info;

            return info;
        }

        public static bool IsValidIPAddress(this string ipAddress)
        {
            var rx = new Regex(@"^(?:(?:25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(?:25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$");

            return rx.IsMatch(ipAddress);
        }

        public static bool IsValidURL(this string urlString)
        {
            // Lowercase only, since no ignore-case option is set. It matches letters and digits in
            // labels joined by single dots or hyphens, a final suffix of 2 to 5 letters, an
            // optional port of 1 to 5 digits, and an optional slash followed by exactly one
            // character. host.org:8080 passes; Host.org, host.org/path and any string with a
            // scheme fail.
            var rx = new Regex(@"^[a-z0-9]+([\-\.]{1}[a-z0-9]+)*\.[a-z]{2,5}(:[0-9]{1,5})?(\/.)?$");
            return rx.IsMatch(urlString);
        }

        public static bool IsValidEmailAddress(this string emailAddress)
        {
            try
            {
                // MailAddress throws on null, empty or malformed input, and the catch turns that
                // into false.
                MailAddress m = new MailAddress(emailAddress);

                return m.Address == emailAddress;
            }
            catch
            {
                return false;
            }
        }

        public static bool IsModemConnected(this IPackDescriptor desc)
        {
            // Five run modes, each with PPP or TCP in its name, count as connected; every other
            // mode returns false.
            if (desc.ModemRunMode == IPackModemRunMode.PPP ||
                desc.ModemRunMode == IPackModemRunMode.PPP_TCP ||
                desc.ModemRunMode == IPackModemRunMode.PPP_MODBUS_TCP ||
                desc.ModemRunMode == IPackModemRunMode.TCP ||
                desc.ModemRunMode == IPackModemRunMode.MODBUS_TCP)
            {
                return true;
            }

            return false;
        }

        public static bool IsConnectedToIPackThroughLogger(this ISymPROSite site)
        {
            // Needs an active logger connection and an iPack descriptor of its own, and then the
            // primary connection has to be one of the two manual store protocols.
            if (site.HasLogger() && site.HasIPack())
            {
                if (site.ConnectedDevices.PrimaryConnectionType == ConnectionProtocol.MANUAL_LISTEN_STORE ||
                    site.ConnectedDevices.PrimaryConnectionType == ConnectionProtocol.MANUAL_CALL_STORE)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
