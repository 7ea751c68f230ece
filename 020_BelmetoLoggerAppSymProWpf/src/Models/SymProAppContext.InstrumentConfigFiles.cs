/*
 * Imports and exports instrument configuration .ini files for the selected site.
 * OpenInstrumentConfigFileAsync lets the user pick a file and authenticates the logger if needed.
 * It then loads any site data sets not yet read, clears the device-to-site compare map, collects
 * firmware-related messages into an import dialog and broadcasts LoadConfigFileMessage when it
 * finishes. SaveInstrumentConfigurationAsync, for a site with a logger, lets the user choose
 * sections, writes the site state to a file and reads it back to derive reserve-variant flags; it
 * may then rename the file with a variant suffix and patch its regional report settings. Without a
 * logger it writes only header and communication settings, and for older SP_2018 firmware it may
 * write one more file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows;

using Belmeto.Logger.Communication.Serial;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.MessageTable;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.Fleet.Models;
using Belmeto.LoggerApp.Fleet.Repository.SymPro.SqlCe;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro.ViewModels;
using Belmeto.LoggerApp.Reporting.SymPro.Views;
using Belmeto.LoggerApp.SymPro.Devices;
using Belmeto.LoggerApp.SymPro.Devices.Offline;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Properties;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using Belmeto.SymProCommon.DataConversion;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Helpers;
using Belmeto.SymProCommon.Objects;

using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.SymphoniePro.Convert;
using Telerik.Windows.Controls;
using Belmeto.LoggerApp.SymPro.Devices.External;
using Belmeto.LoggerApp.SymPro.Devices.External.Dynalog;

using Telerik.Reporting;
using Belmeto.LoggerApp.SymPro.Devices.Internal;
using Belmeto.SymProCommon.Objects.Presentation;
using Belmeto.LoggerApp.SymPro.Controllers;
using Belmeto.SymProCommon.Services;

using Unit = Belmeto.LoggerApp.SymPro.Wpf.Models.Payloads.Unit;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public sealed partial class SymProAppContext : INotifyPropertyChanged, IMessageBoxPresenter, IAdvancedModesContainer
    {

        /// <summary>
        /// Runs the whole import from the UI. Any exception from the steps below becomes an error
        /// dialog in the catch blocks at the end. The outer finally broadcasts
        /// LoadConfigFileMessage on every exit, including a cancelled file dialog or an early
        /// return.
        /// </summary>
        public async Task OpenInstrumentConfigFileAsync()
        {
            try
            {
                // hasLogger and hasIPack are read once, before the dialog and any authentication.
                // These snapshots later decide which data sets are loaded and whether the device
                // map is refreshed.
                ISymPROSite symproSite = this.SiteViewModel.SymPROSite;
                bool hasLogger = symproSite.HasLogger();
                bool hasIPack = symproSite.HasIPack();
                // Starts in the last folder used for configuration files if it still exists on
                // disk, otherwise in the site file folder. The cast to UserSettingString is what
                // gives access to Value on both settings.
                string initialDirectory = new DirectoryInfo(((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).Value).Exists ? ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).Value : ((UserSettings.UserSettingString)UserSettings.SiteFilePath).Value;
                CommonDialog dialog = new CommonDialog
                {
                    InitialDirectory = initialDirectory,
                    DefaultExtension = Resources.IniSearch,
                    Title = App.GetUIString("ReadInstrumentConfigFile", false)
                };
                // The .ini filter comes first and an all-files filter second, so the user can
                // still pick a configuration file with another extension.
                dialog.Filter.Add(new FilterEntry(Resources.IniFiles, Resources.IniSearch));
                dialog.Filter.Add(new FilterEntry(Resources.AllFiles, Resources.AllFilesExtension));
                // Nothing below runs when the dialog is cancelled; only the outer finally still
                // fires.
                if (dialog.ShowOpen())
                {
                    // A logger that requires authentication must be unlocked before its data sets
                    // can be read for the import.
                    if (hasLogger && symproSite.AuthenticationRequired())
                    {
                        await SymProAppContext.Instance.AuthenticateLoggerAsync(symproSite);
                        // Authentication can fail or be cancelled, or the link can drop during it.
                        // In each of these cases the import ends here without a message from this
                        // method.
                        if (symproSite.AuthenticationRequired() || !symproSite.IsConnected)
                        {
                            return;
                        }
                        // After a successful login the device info is refreshed. The site is then
                        // reassigned to DeviceViewModel so that view works from the updated logger
                        // data.
                        await symproSite.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
                        this.DeviceViewModel.SymPROSite = symproSite;
                    }
                    // When this check returns true for the chosen file, the import is skipped
                    // entirely and any reporting is left to that method.
                    if (!SymProAppContext.Instance.ErrorWithLgrMissingDeviceConfiguration(dialog.FileName))
                    {
                        // The same progress text is sent before each stage so the background
                        // loading indicator stays up while each data set is fetched.
                        Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                        // Each data set is fetched only if the site view model has not loaded it
                        // yet, so repeated imports reuse what is already in memory. Logger data
                        // sets are skipped when the site had no logger, and the iPack set when it
                        // had no iPack.
                        if (hasLogger && !this.SiteViewModel.ChannelConfigDataSet)
                        {
                            await this.SiteViewModel.LoadSensorConfigAsync();
                        }
                        Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                        if (hasLogger && !this.SiteViewModel.LoggerControlDataSet)
                        {
                            await this.SiteViewModel.LoadLoggerAsync();
                        }
                        Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                        if (hasLogger && !this.SiteViewModel.IsCommunicationDataSetLoaded)
                        {
                            await this.SiteViewModel.LoadCommunicationSettingsAsync();
                        }
                        Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                        if (hasIPack && !this.SiteViewModel.IPackControlDataSet)
                        {
                            // The two flags are passed as they stand; their meaning lies in
                            // LoadIPackAsync.
                            await this.SiteViewModel.LoadIPackAsync(false, true);
                        }
                        Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                        // Loading can take long enough for the link to drop, so the connection is
                        // checked again before the devices are touched. If the connection is gone,
                        // the user is told and no import step runs.
                        if (symproSite.IsConnected)
                        {
                            Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                            App.AnalyticsMonitor.TrackFeature("Logger.LoadConfigurationFile");
                            // Records whether a warning dialog was shown or an error was raised,
                            // so the finally block below knows whether to show the success dialog.
                            bool importCompleteErrors = false;
                            ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).SetAndSave(Path.GetDirectoryName(dialog.FileName));
                            // Warnings are reported by throwing an IniException inside this try.
                            // That way the warning path and the error path both reach the catch
                            // blocks and share one finally block.
                            try
                            {
                                Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                                // Waits on any advanced-mode delay before changing device state.
                                // It then clears the device/site compare map on a worker thread so
                                // the UI thread is not blocked.
                                await this.CheckForAdvancedModeDelayAsync();
                                await Task.Run(() => symproSite.ConnectedDevices.ClearDeviceSiteCompareMap());
                                Messenger.Default.Send<string>(App.GetUIString("ReadingFromConfig", false), MessengerType.BackgroundDataLoadMessage);
                                // Serial inputs on DNI channels that the firmware cannot handle
                                // are cleared, and one message is returned per affected input. An
                                // empty list means nothing had to change and no warning is raised.
                                List<string> messageList = this.ClearAndReportAnySerialInputsForDniChannelsNotSupportedByFirmware();
                                if (messageList.Any<string>())
                                {
                                    // The exception only carries text to the catch block below:
                                    // ErrorMessage becomes the dialog headline and ErrorDetails
                                    // the timestamped list. Each message is also written to the
                                    // action log. For example, two messages give two detail lines,
                                    // each made of the current time, three spaces and the message,
                                    // ended by CR LF.
                                    IniException ex = new IniException
                                    {
                                        ErrorMessage = "Import Complete. See the following errors/messages below. \r\n"
                                    };
                                    string str = string.Empty;
                                    this.Messagelogger.LogActionMessage("Import Completed with the following errors/warnings:");
                                    foreach (string message in messageList)
                                    {
                                        str = str + DateTime.Now + "   " + message + "\r\n";
                                        this.Messagelogger.LogActionMessage(message);
                                    }
                                    ex.ErrorDetails = str;
                                    throw ex;
                                }
                            }
                            catch (IniException ex)
                            {
                                // Calls the clear-and-report method a second time and appends
                                // whatever it returns now to the details, in the same timestamped
                                // form. importCompleteErrors is then set, and a modal Import
                                // Complete dialog shows the collected text for any IniException
                                // raised in the try.
                                foreach (string message in this.ClearAndReportAnySerialInputsForDniChannelsNotSupportedByFirmware())
                                {
                                    ex.ErrorDetails = ex.ErrorDetails + DateTime.Now + "   " + message + "\r\n";
                                }
                                importCompleteErrors = true;
                                new Dialog(new DialogViewModel(App.GetUIString("ImportComplete", false), ex.ErrorMessage, ex.ErrorDetails, false, true), false).ShowDialog();
                            }
                            catch (Exception)
                            {
                                // Any other failure still marks the import as failed so the
                                // success dialog is suppressed. It is rethrown to the outer catch
                                // blocks after the finally below has run.
                                importCompleteErrors = true;
                                throw;
                            }
                            finally
                            {
                                // Runs on success, on warnings and on failure. The device map is
                                // refreshed from current values only when the site had a logger at
                                // the start.
                                if (hasLogger)
                                {
                                    await this.DeviceViewModel.UpdateMapFromCurrentValuesAsync();
                                }
                                // Tells listeners the load has finished. The outer finally sends
                                // the same message again, so on this path it goes out twice.
                                Messenger.Default.Send<bool>(true, MessengerType.LoadConfigFileMessage);
                                this.Messagelogger.LogActionMessage("Import Completed using the file: " + dialog.FileName);
                                if (!importCompleteErrors)
                                {
                                    // The success dialog appears only when no warnings or errors
                                    // were raised. It uses Show rather than ShowDialog, so it does
                                    // not block, and it is centered on the screen.
                                    new Dialog(new DialogViewModel(App.GetUIString("ImportComplete", false), App.GetUIString("SettingsImported", false) + Environment.NewLine + dialog.FileName, null, false, true), false)
                                    {
                                        WindowStartupLocation = WindowStartupLocation.CenterScreen
                                    }.Show();
                                }
                            }
                        }
                        else
                        {
                            // Reached when the connection was lost while the data sets were
                            // loading; no import step has run.
                            this.ShowMessageBox(App.GetUIString("ImportConnectionLost", false));
                        }
                    }
                }
            }
            catch (GppiException ex)
            {
                // GppiException and SymComException both go to the communication error dialog
                // rather than the generic one.
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (SymComException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (Exception ex)
            {
                // Any other exception, including one rethrown by the inner catch, is shown with
                // its message inserted into the localized ErrorLoadingInstrumentConfig format
                // string.
                SymProAppContext.Instance.ShowError(ex, string.Format(App.GetUIString("ErrorLoadingInstrumentConfig", false), ex.Message), App.GetUIString("ErrorCauseUnknown", false), App.GetUIString("ErrorSeeDetailsAndLog", false));
            }
            finally
            {
                // Runs on every exit path, so listeners learn that loading ended even after a
                // cancel, an early return or an error.
                Messenger.Default.Send<bool>(true, MessengerType.LoadConfigFileMessage);
            }
        }


        /// <summary>
        /// With a logger, the order is: choose sections, write the file, decode it back, derive
        /// variant flags, then confirm or rename and patch. Without a logger, a separate branch
        /// writes only header and communication settings.
        /// </summary>
        public async Task SaveInstrumentConfigurationAsync()
        {
            ISymPROSite currentSite = this.SiteViewModel.SymPROSite;
            bool hasLogger = currentSite.HasLogger();
            if (hasLogger)
            {
                // The section tree must be generated before the dialog opens. The dialog shows it,
                // and the save later reads the selections and TreeViewItems from this view model.
                SaveSectionsViewModel saveSectionsViewModel = new SaveSectionsViewModel(currentSite);
                bool saveDevice = false;
                await saveSectionsViewModel.GenerateTreeViewOfFilteredObjectsAsync();
                Dialog dlg = new Dialog(saveSectionsViewModel, Dialog.DialogActions.SaveCancel, false);
                dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                dlg.Report = false;
                bool? flag = dlg.ShowDialog();
                // Proceeds only when ShowDialog returned true and DialogResult is true. A false or
                // null result from either means the user cancelled, and nothing is written.
                if (flag.GetValueOrDefault() && flag != null && (bool)dlg.DialogResult)
                {
                    System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog();
                    // Uses the same folder rule as the import: the last configuration folder if it
                    // exists, otherwise the site file folder.
                    sd.InitialDirectory = ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).directoryInfo.Exists ? (string)UserSettings.LastConfigFilePath : (string)UserSettings.SiteFilePath;
                    // hasLogger is true in this branch, so the suggested name reads
                    // SP2_Logger_True_Config_ followed by a timestamp in year, day, month, hour,
                    // minute, second order.
                    sd.FileName = "SP2_Logger_" + hasLogger.ToString() + "_Config_" + DateTime.Now.ToString("yyyyddMMHHmmss");
                    sd.Filter = "*.Ini (Text Files)|*.Ini";
                    if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // For models at or above LGR_7400 whose control data set is loaded, the
                        // log file name is added to the save. The DlogName key goes into the first
                        // tree item's save list, and a hidden Unit holding LogFileName is
                        // registered with the user preferences view model. TreeViewItems must hold
                        // at least one item here.
                        if (currentSite.ConnectedDevices.LoggerControl.ControlDataSet && currentSite.ConnectedDevices.LoggerControl.Model >= SymphonieProModelType.LGR_7400)
                        {
                            var lgr7000ChannelSuffix = "DlogName";
                            saveSectionsViewModel.TreeViewItems[0].ObjectsToIncludeInSave.Add(lgr7000ChannelSuffix);
                            var dlogName = new Unit("Adv2022", lgr7000ChannelSuffix, "Dlog File Name", null, null);
                            dlogName.Value = currentSite.ConnectedDevices.LoggerControl.LogFileName;
                            SymProAppContext.Instance.ExecutingUserPreferencesViewModel.HiddenConfigurationComboboxes.Add(dlogName);
                        }
                    
                        // Descriptors are built from the site's current values; the three flags
                        // are passed as they stand.
                        var siteDescriptors = await this.SiteViewModel.SymPROSite.GenerateSiteDescriptorsFromValuesAsync(true, false, true);
                        Models.Devices.ChannelRatesDescriptorNoRange currChartMon = null;
                        ChannelRatesCollection channelRatesCollection = null;
                        // In extended-channels mode the channel rate data set is read
                        // synchronously with a one-byte request, and only its first value is
                        // checked. If that descriptor reports the device present on the logger,
                        // the entry under key 0 is copied into a new ChannelRatesCollection.
                        // Otherwise the collection stays null and no channel rates go into the
                        // file.
                        if (this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.IsInExtChannelsMode)
                        {
                            var chRateDicMon = this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerExtendedChannelConfiguration.GetDataSetAsync(new byte[1] { 1 }).Result;
                            foreach (var chRateDic in chRateDicMon.Values)
                            {
                                currChartMon = (Models.Devices.ChannelRatesDescriptorNoRange)chRateDic;
                                break;
                            }

                            if (currChartMon.DevicePresentOnLogger)
                            {
                                var chChartMon = new ChannelRatesCollection();
                                ((Models.Devices.ChannelRatesDescriptorNoRange)chRateDicMon[0]).CopyTo(chChartMon, -1, null);
                                channelRatesCollection = chChartMon;
                            }
                        }
                        // The file is written here, before any renaming. It uses the descriptors,
                        // the channel rates and the options picked in the sections dialog, and
                        // every step after this works on the written file.
                        SaveSiteState saveSite = new SaveSiteState(siteDescriptors, channelRatesCollection, saveSectionsViewModel.SelectedReportingPeriodRadioButton, saveSectionsViewModel.SelectedWaveformCaptureOption, saveSectionsViewModel.SelectedFileCaptureOption, saveSectionsViewModel.SelectedWiringPanelType);
                        saveSite.Save(sd.FileName, true);
                        // The written file is decoded again so the reserve and reporting-period
                        // checks below see exactly what was saved, not the in-memory values.
                        SiteDescriptors site = await this.IniReaderDecodeAsync(sd.FileName);
                        CommonDescriptor common = site.Common;
                        IPackDescriptor iPack = site.IPack;
                        CommSettingsDescriptor comm = site.CommSettings;
                        // reportingPeriod holds the reporting period to restore.
                        SVReportingPeriod? reportingPeriod = null;
                        bool specialReserve = false;
                        bool esAtoD = false;
                        bool specialBuild = false;
                        bool people2014Reserve = false;
                        bool belmeto3Reserve = false;
                        bool people2016Reserve = false;
                        bool people2017Reserve = false;
                        bool dni2019EmmiReserve = false;
                        SiteDescriptors desc = await this.IniReaderDecodeAsync(sd.FileName);
                        // Only SP_2 loggers set reportingPeriod here. Without a Misc section the
                        // current SV value is used, and the user is warned when the sections view
                        // model holds a different value, since the current value is the one an
                        // import will restore. With a Misc section the file's RegionalReportSuite
                        // is used.
                        if (desc.Misc == null && currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2)
                        {
                            reportingPeriod = currentSite.ConnectedDevices.SVConfiguration.ReportingPeriodType;
                            if (saveSectionsViewModel.SiteDescriptors.SVConfiguration != null && saveSectionsViewModel.SiteDescriptors.SVConfiguration.ReportingPeriodType != reportingPeriod.Value)
                            {
                                this.ShowMessageBox(string.Format("Reporting Period at time of export was {0}, but current value is {1}.\n\n{0} will be restored when the .ini file is imported.", reportingPeriod.Value, saveSectionsViewModel.SiteDescriptors.SVConfiguration.ReportingPeriodType));
                            }
                        }
                        else if (desc.Misc != null && currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2)
                        {
                            reportingPeriod = desc.Misc.RegionalReportSuite;
                        }
                        // When the file has a reserved section, the variant flags come from its
                        // markers. Otherwise, on SP_2 or WNR521_98, they come from the wiring
                        // panel type. Any other model falls back to the BELMETO3 variant.
                        if (desc.ReservedConfiguration != null)
                        {
                            // The marker values are compared as they stand. The Data checks also
                            // depend on the logger model: PEOPLE_2014 counts only on SP_2018 or
                            // WP_8332, PEOPLE_2016 and DNI_2019_EMMI only on SP_2026, and the
                            // PEOPLE_2017 header only on SP_2034.
                            specialReserve = (desc.ReservedConfiguration.Special == 240);
                            esAtoD = (desc.ReservedConfiguration.ESA2DAssignmentsPopulated == 1);
                            specialBuild = (desc.ReservedConfiguration.SpecialSelector == 101);
                            people2014Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2018 || currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WP_8332) && desc.ReservedConfiguration.Data == "PEOPLE_2014");
                            // BELMETO3 from the file means every reserved marker is zero and Data
                            // is null or empty.
                            belmeto3Reserve = (desc.ReservedConfiguration.Special == 0 && desc.ReservedConfiguration.ESA2DAssignmentsPopulated == 0 && desc.ReservedConfiguration.SpecialSelector == 0 && String.IsNullOrEmpty(desc.ReservedConfiguration.Data));
                            people2016Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2026) && desc.ReservedConfiguration.Data == "PEOPLE_2016");
                            people2017Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2034) && desc.ReservedConfiguration.Data == Belmeto.SymProCommon.Constants.PEOPLE_2017_RSV_HEADER);
                            dni2019EmmiReserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2026) && desc.ReservedConfiguration.Data == "DNI_2019_EMMI");
                        }
                        else if (currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2 || currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WNR521_98)
                        {
                            // Here each flag follows one wiring panel type. This branch runs only
                            // on SP_2 or WNR521_98, and the PEOPLE and DNI flags need SP_2018,
                            // WP_8332, SP_2026 or SP_2034, so those flags always come out false
                            // here.
                            specialReserve = (currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.Special);
                            esAtoD = (currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.BelmetoESAtoD);
                            specialBuild = (currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.Special300mW);
                            belmeto3Reserve = (currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.BELMETO3);
                            people2014Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2018 || currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WP_8332) && currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.People2014);
                            people2016Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2026) && currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.People2016);
                            people2017Reserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2034) && currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.People2017);
                            dni2019EmmiReserve = ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2026) && currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.Dni2019Emmi);
                        }
                        else
                        {
                            belmeto3Reserve = true;
                        }
                        // specialReserveExists groups the three special variants; it is widened
                        // below for ESAtoD panels.
                        bool specialReserveExists = specialBuild || specialReserve || esAtoD;
                        // Non-SP_2 models reach this point with reportingPeriod unset and take the
                        // current SV configuration value.
                        if (reportingPeriod == null)
                        {
                            reportingPeriod = this.SiteViewModel.SymPROSite.ConnectedDevices.SVConfiguration.ReportingPeriodType;
                        }
                        // The logger device count is read through a null-safe chain. It is null
                        // when ConnectedDevices, its Logger collection or the inner collection is
                        // null.
                        int? deviceCount;
                        if (currentSite.ConnectedDevices == null)
                        {
                            deviceCount = null;
                        }
                        else
                        {
                            SymProCollection<IDevice> logger = currentSite.ConnectedDevices.Logger;
                            if (logger == null)
                            {
                                deviceCount = null;
                            }
                            else
                            {
                                ConcurrentObservableCollectionWithEvents<IDevice> collection = logger.Collection;
                                deviceCount = ((collection != null) ? new int?(collection.Count) : null);
                            }
                        }
                        // GetValueOrDefault turns a null count into 0, so any count other than
                        // exactly one, including an unknown count, marks a BelmetoESAtoD panel as
                        // special. For example, two logger devices on that panel force the
                        // renaming path below even when esAtoD is false.
                        if ((deviceCount.GetValueOrDefault() != 1) && (currentSite.ConnectedDevices.WiringPanel.WiringPanelType == WiringPanelTypeExtended.BelmetoESAtoD))
                        {
                            specialReserveExists = true;
                        }
                        // Plain models with no reserve flag keep the chosen file name.
                        if ((this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2 || this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2018 || this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2026 || this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2034 || this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WP_8332 || this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WNR521_98) && !specialReserveExists && (!belmeto3Reserve && !people2014Reserve) && !people2017Reserve && !people2016Reserve && !dni2019EmmiReserve)
                        {
                            ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).SetAndSave(Path.GetDirectoryName(sd.FileName));
                            // A RegionalReport period is checked against the file before the
                            // confirmation. When the file's Misc section holds another value and
                            // the payload protocol major revision is 2 or lower, a localized
                            // notice replaces the saved message. The notice gets Hourly and Old
                            // when the file holds Hourly, and Daily and New otherwise. Both ways
                            // return, and the file written above stays on disk.
                            if (reportingPeriod != null && reportingPeriod.Value == SVReportingPeriod.RegionalReport && desc.Misc != null && desc.Misc.RegionalReportSuite != SVReportingPeriod.RegionalReport && this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.PayloadProtocolMajorRevisionNumber <= 2)
                            {
                                this.ShowMessageBox(string.Format(App.GetUIString("NotSaving_UnsupportedRegionalForLGR7K", null), new object[]
                                {
                                    desc.Misc.RegionalReportSuite == SVReportingPeriod.Hourly ? App.GetUIString("Hourly", null) : App.GetUIString("Daily", null),
                                    desc.Misc.RegionalReportSuite == SVReportingPeriod.Hourly ? App.GetUIString("Old", null) : App.GetUIString("New", null)
                                }));
                                return;
                            }
                            // On the plain path the chosen file name is kept and only its folder
                            // is stored as LastConfigFilePath; the renaming path below does not
                            // update that setting.
                            this.ShowMessageBox(App.GetUIString("SettingsSaved", null));
                            return;
                        }
                        else
                        {
                            // Replace changes every case-sensitive ".Ini" in the full path. For
                            // example, "C:\cfg\a.Ini" with suffix "SP_BELMETO3.Ini" becomes
                            // "C:\cfg\aSP_BELMETO3.Ini". If no branch matches, or the name lacks
                            // ".Ini", the file keeps its chosen name.
                            string newFileName = "";
                            // Suffix precedence is PEOPLE_2014, then PEOPLE_2017, PEOPLE_2016,
                            // special, special 300mW, ESAD, then BELMETO3. The first matching
                            // flag wins.
                            if (people2014Reserve)
                            {
                                // Inside each PEOPLE variant, the special 300 mW build gets its
                                // own suffix. That suffix has a WP_ prefix for PEOPLE_2014 and
                                // PEOPLE_2017 and an SP_ prefix for PEOPLE_2016.
                                if (specialBuild)
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO_SPECIAL_300MW_PEOPLE_2014.Ini");
                                }
                                else
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3_PEOPLE_2014.Ini");
                                }
                                dni2019EmmiReserve = false;
                            }
                            else if (people2017Reserve)
                            {
                                if (specialBuild)
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO_SPECIAL_300MW_PEOPLE_2017.Ini");
                                }
                                else
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3_PEOPLE_2017.Ini");
                                }
                            }
                            else if (people2016Reserve || dni2019EmmiReserve)
                            {
                                // Inside this branch, DNI_2019_EMMI takes priority over
                                // PEOPLE_2016 and has no 300 mW form.
                                if (dni2019EmmiReserve)
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3_DNI_2019_EMMI.Ini");
                                }
                                else
                                {
                                    if (specialBuild)
                                    {
                                        newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO_SPECIAL_300MW_PEOPLE_2016.Ini");
                                    }
                                    else
                                    {
                                        newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3_PEOPLE_2016.Ini");
                                    }
                                }
                            }
                            else if (specialReserve)
                            {
                                // The special, special 300 mW and ESAD names use an SP_ prefix on
                                // SP_2 and a WP_ prefix on other models; ESAD also counts
                                // WNR521_98 as SP_.
                                if ((this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2))
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO_SPECIAL.Ini");
                                }
                                else
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO_SPECIAL.Ini");
                                }
                            }
                            else if (specialBuild)
                            {
                                if ((this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2))
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO_SPECIAL_300MW.Ini");
                                }
                                else
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO_SPECIAL_300MW.Ini");
                                }
                            }
                            else if (esAtoD)
                            {
                                if ((this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2) || (this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.WNR521_98))
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO_ESAD.Ini");
                                }
                                else
                                {
                                    newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO_ESAD.Ini");
                                }
                                // When the decoded file holds ESA2D assignments, they are also
                                // written with BinaryFormatter to a side file named after the
                                // renamed .ini. For example, C:\cfg\aSP_BELMETO_ESAD.Ini gives
                                // C:\cfg\aSP_BELMETO_ESAD_ESA2D_Assignments.bin.
                                if (desc.ESA2DAssignments != null)
                                {
                                    string esaFileName = newFileName.Replace(".Ini", "_ESA2D_Assignments.bin");
                                    BinaryFormatter serializer = new BinaryFormatter();
                                    using (FileStream fs = new FileStream(esaFileName, FileMode.OpenOrCreate))
                                    {
                                        serializer.Serialize(fs, desc.ESA2DAssignments);
                                    }
                                }
                            }
                            else if (belmeto3Reserve)
                            {
                                // Every case, including the default, picks WP_BELMETO3 for WP
                                // models and SP_BELMETO3 otherwise.
                                switch (this.SiteViewModel.SymPROSite.ConnectedDevices.LoggerControl.Model)
                                {
                                    case SymphonieProModelType.WP_8208:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.WP_8332:
                                    case SymphonieProModelType.WP_1052:
                                    case SymphonieProModelType.WP_1056:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "WP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.SP_2008:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.SP_2017:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.SP_2018:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.SP_2026:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                    case SymphonieProModelType.SP_2034:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                    default:
                                        {
                                            newFileName = sd.FileName.Replace(".Ini", "SP_BELMETO3.Ini");
                                            break;
                                        }
                                }
                            }
                            // An empty result means no variant branch ran, for example when only
                            // the ESAtoD device-count rule set specialReserveExists. The file then
                            // keeps its chosen name.
                            if (string.IsNullOrEmpty(newFileName))
                            {
                                newFileName = sd.FileName;
                            }
                            // Renaming copies to the new name, overwriting any existing target,
                            // and then deletes the original. Names that differ only in letter case
                            // count as the same file and are left alone.
                            if (!string.Equals(newFileName, sd.FileName, StringComparison.OrdinalIgnoreCase))
                            {
                                File.Copy(sd.FileName, newFileName, true);
                                File.Delete(sd.FileName);
                            }
                            // When the file has a Misc section, its regional report suite is reset
                            // to the current SV reporting period. The user is told when that
                            // differs from reportingPeriod, and IniWriter rewrites the regional
                            // report settings in the renamed file.
                            if (desc.Misc != null)
                            {
                                desc.Misc.RegionalReportSuite = this.SiteViewModel.SymPROSite.ConnectedDevices.SVConfiguration.ReportingPeriodType;
                                if (reportingPeriod != null && desc.Misc.RegionalReportSuite != reportingPeriod.Value)
                                {
                                    this.ShowMessageBox("Reporting Period set to " + desc.Misc.RegionalReportSuite.ToString() + " for " + newFileName);
                                }
                                // Built from the updated descriptors and applied to the renamed
                                // path.
                                IniWriter iw = new IniWriter(desc);
                                iw.ModifiyInitializeFileForRegionalReportMode(newFileName);
                            }
                            // The renaming path ends with the same saved message as the plain
                            // path.
                            this.ShowMessageBox(App.GetUIString("SettingsSaved", null));
                            return;
                        }
                    }
                }
            }
            else
            {
                // Without a logger, only the common header and communication settings are
                // exported. An empty station ID falls back to the site's string form before
                // anything is written.
                CommonProperties currentInfo = new CommonProperties();
                currentInfo.ParseCommon(currentSite);
                if (string.IsNullOrEmpty(currentInfo.Common.StationIDNumber))
                {
                    currentInfo.Common.StationIDNumber = currentSite.ToString();
                }
                System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog();
                sd.InitialDirectory = ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).directoryInfo.Exists ? (string)UserSettings.LastConfigFilePath : (string)UserSettings.SiteFilePath;
                // The suggested name includes the station log number when one is set. For log
                // number 17 it becomes SP2_Logger_Header_Config_17_ followed by the timestamp;
                // without one, the number and its underscore are left out.
                sd.FileName = string.IsNullOrEmpty(currentInfo.Common.StationLogNumber) ? "SP2_Logger_Header_Config_" + DateTime.Now.ToString("yyyyddMMHHmmss") : "SP2_Logger_Header_Config_" + currentInfo.Common.StationLogNumber + "_" + DateTime.Now.ToString("yyyyddMMHHmmss");
                sd.Filter = "*.Ini (Text Files)|*.Ini";
                // AddExtension lets the dialog append the default extension when the user types a
                // bare name.
                sd.DefaultExt = "*.Ini";
                sd.AddExtension = true;
                if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).SetAndSave(Path.GetDirectoryName(sd.FileName));
                    // After the folder is stored, the first entry in settingsFiles is an empty
                    // path, and decoding that path decides which writer runs. A non-null result
                    // selects SaveCommSettingsComplete, written to the chosen file; null selects
                    // SaveCommSettings.
                    string nonWNRSettingsFile = string.Empty;
                    List<string> settingsFiles = new List<string>();
                    settingsFiles.Add(nonWNRSettingsFile);
                    if (this.IniReaderDecodeAsync(nonWNRSettingsFile).Result != null)
                    {
                        string wnrSettingsFile = sd.FileName;
                        settingsFiles.Add(wnrSettingsFile);
                        SaveCommSettingsComplete saveCommSettings = new SaveCommSettingsComplete(currentInfo.Common, currentInfo.Share, currentInfo.EthWiFi, currentInfo.GPRS, currentInfo.Iridium, currentInfo.Satcom, currentInfo.IridiumSBD);
                        saveCommSettings.Save(wnrSettingsFile);
                        this.ShowMessageBox(App.GetUIString("DataLoggerHeaderSettingsSaved", null) + settingsFiles.ToString());
                    }
                    else
                    {
                        string delayedCommsAdditionalArchiveInterval = string.Empty;
                        // The extra archive-interval marker is set only when all of these hold in
                        // the static parser state: no Ethernet/Wi-Fi archive interval (negative),
                        // a delayed-comms modem of Ethernet or Wi-Fi, and an initial interval of
                        // zero or more. The firmware revision string must also be longer than 13
                        // characters, and its three characters from index 8 must compare at or
                        // above FBJ. For example, FBK at that position passes and FBI does not.
                        if ((ChannelParser.ethWifiArchiveIntevalMinutes < 0) && (ChannelParser.delayedCommsModemTypeData == ModemType.Ethernet || ChannelParser.delayedCommsModemTypeData == ModemType.Wifi)
                            && (ChannelParser.ethWifiCommsInitialArchiveIntevalMinutes > -1)
                            && (ChannelParser.firmwareRevisionStr.Length > 13)
                            && (ChannelParser.firmwareRevisionStr.Substring(8, 3).CompareTo("FBJ") >= 0))
                        {
                            delayedCommsAdditionalArchiveInterval = "FBJ or Above";
                        }
                        SaveCommSettings saveCommSettings = new SaveCommSettings(currentInfo.Common, currentInfo.Share, currentInfo.EthWiFi, currentInfo.GPRS, currentInfo.Iridium, currentInfo.Satcom, currentInfo.IridiumSBD, delayedCommsAdditionalArchiveInterval);
                        saveCommSettings.Save(sd.FileName);
                        this.ShowMessageBox(App.GetUIString("CommSettingsSaved", null) + sd.FileName);
                    }
                    // An extra export runs only for SP_2018 loggers with FirmwareOldPeople2014
                    // firmware whose serial number equals Int32.MaxValue or differs from the
                    // number in the site's string form. That number is the slice starting at index
                    // 8 and ending 11 characters before the end, and it is compared only when it
                    // is numeric.
                    if ((currentSite.ConnectedDevices.LoggerControl.Model == SymphonieProModelType.SP_2018)
                        && (((UInt32)currentSite.ConnectedDevices.LoggerControl.TheLoggerInfo.LoggerSerialNumber == 2147483647)
                        || (IsNumericOperator.IsNumeric(currentSite.ToString().Substring(8, currentSite.ToString().Length - 19)) && Int32.Parse(currentSite.ToString().Substring(8, currentSite.ToString().Length - 19)) != (Int32)currentSite.ConnectedDevices.LoggerControl.TheLoggerInfo.LoggerSerialNumber))
                        && ((SymphonieProCompatibleFirmwareType)currentSite.ConnectedDevices.LoggerControl.FirmwareCompatibleType == SymphonieProCompatibleFirmwareType.FirmwareOldPeople2014))
                    {
                        // The extra file is offered only when the
                        // DoNotDisplayLGR8000PeopleFirmware2014DeprecatedDialogAgain setting is
                        // true; otherwise the method ends here.
                        bool continueInExportMode = ((UserSettings.UserSettingBool)UserSettings.DoNotDisplayLGR8000PeopleFirmware2014DeprecatedDialogAgain).Value;
                        if (continueInExportMode)
                        {
                            System.Windows.Forms.OpenFileDialog fileopen = new System.Windows.Forms.OpenFileDialog();
                            fileopen.InitialDirectory = ((UserSettings.UserSettingString)UserSettings.LastConfigFilePath).directoryInfo.Exists ? (string)UserSettings.LastConfigFilePath : (string)UserSettings.SiteFilePath;
                            // The open dialog preselects a name ending in the logger serial
                            // number. The file the user picks is then overwritten with the
                            // specialized settings.
                            fileopen.FileName = "Select SP2_Logger_Number_0_Channel_Config_ASBUILT_" + ((UInt32)currentSite.ConnectedDevices.LoggerControl.TheLoggerInfo.LoggerSerialNumber) + ".Ini";
                            fileopen.Filter = "*.Ini (Text Files)|*.Ini";
                            fileopen.Multiselect = false;
                            if (fileopen.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // The device info entry is looked up by the LGR8000 port's comm ID
                                // in the selected local site's device list. It is stamped with the
                                // logger serial number before the specialized descriptors are
                                // built.
                                int id = this.DevicesProvider.LGR8000CommPort.CommID;
                                List<DeviceInfo> devs_info = SymProAppContext.Instance.LocalSitesCollection.SelectedSite.ConnectedDevices.LoggerControl.LoggerDevicesInfo;
                                DeviceInfo devinfo = devs_info.FirstOrDefault((DeviceInfo r) => r.CommPortId == id);
                                devinfo.CommunicationSerialNumber = currentSite.ConnectedDevices.LoggerControl.TheLoggerInfo.LoggerSerialNumber;
                                int deviceType = LGR8000Extensions.Get_sensorNumber_from_lgr_Port_232(id);
                                // Sensor numbers below 11 map to device type 10 and all others to
                                // 20; for example, sensor 7 gives 10 and sensor 12 gives 20.
                                deviceType = (deviceType < 11) ? 10 : 20;
                                // The descriptors come from the site's own ini file, not from the
                                // header file written above. They are combined with the serial
                                // number, the port ID and the device type.
                                DownloadDeviceSettings LGR8000CustomIniSaveObject = new DownloadDeviceSettings(
                                    SymPROSiteExtensionMethods.Get_LGR82_Specialized_SiteDescriptors(currentSite.IniFileReader.IniFileName),
                                    currentSite.ConnectedDevices.LoggerControl.TheLoggerInfo.LoggerSerialNumber,
                                    (uint)id,
                                    deviceType);
                                // This SaveSiteState overload receives only the descriptors and
                                // the device info; every other argument is null or false.
                                var saveInfo = new SaveSiteState(LGR8000CustomIniSaveObject.SiteDescriptors, null, null, null, null, null, false, null, null, false, LGR8000CustomIniSaveObject.DeviceInfo);
                                saveInfo.Save(fileopen.FileName, true);
                                this.ShowMessageBox(App.GetUIString("SettingsSaved", null));
                            }
                        }
                    }
                }
            }
        }

    }
}
