/*
 * Saves the current site's instrument configuration to a file chosen by the user. It authenticates
 * if needed, refreshes the logger device info, and asks which sections to save. Each section's
 * data comes either from the matching view model, when its control data is already loaded, or
 * fresh from the device. The data is then handed to _instrumentConfigController.SaveSettingsFile.
 * IsSavingConfigs is set just before the file dialog opens and is cleared on every exit path,
 * including the outer finally.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using GalaSoft.MvvmLight.Messaging;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
	public sealed partial class SymProAppContext
	{
		/// <summary>
		/// Communication exceptions (GppiException, SymComException) go to ShowCommError; any other
		/// exception is shown as a general save error, and the method never rethrows.
		/// </summary>
		private async Task SaveAsync()
		{
			// Purpose: Save the client configuration settings to file
			try
			{
				var site = SiteViewModel.SymPROSite;
				// Captured once here and reused after the file is written, to decide whether the
				// iPack view gets uninitialized.
				var hasIPack = site.HasIPack();

				SymProAppContext.Instance.BusinessContext.IsLgrImport = false;
				// Only authenticate if the password for the site has not yet been entered or authenticated so far.
				if (site.AuthenticationRequired())
				{
					await Instance.AuthenticateLoggerAsync(site);
				}

				// Update Logger device info (this is needed for the annotation items)
				if (site.IsConnectedOrCached)
				{
					await site.ConnectedDevices.Logger.UpdateLoggerDeviceInfoAsync();
					DeviceViewModel.SymPROSite = site;
				}
				else
				{
					// A site that is neither connected nor cached ends the save silently, with no
					// message.
					return;
				}

				//Get which settings to save
				var currentSiteViewModel = Instance.GetSiteViewModel();
				// Stays false when there is no current site view model.
				bool ipackControlDataSet = false;

				if (currentSiteViewModel != null)
				{
					ipackControlDataSet = currentSiteViewModel.IPackControlDataSet;
				}

				var selectSectionsVM = new SaveSectionsViewModel(SymPROSiteManager.CurrentSite, ipackControlDataSet,
					SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.FirmwareSupportsModbusRtu(),
					SymPROSiteManager.CurrentSite.ConnectedDevices.Logger.FirmwareSupportsCalculatedChannels());
				ShowSelectSections(selectSectionsVM);
				// The user cancelled the section selection, so nothing is saved.
				if (!selectSectionsVM.ContinueSaving)
				{
					return;
				}

				// Create a dialog and initialize it with the output directory.
				var initialDir =
					new System.IO.DirectoryInfo(UserSettings.LastConfigFilePath.Value).Exists ?
					UserSettings.LastConfigFilePath.Value :
					UserSettings.SiteFilePath.Value;

				// The start folder falls back to SiteFilePath when the last-used config folder no
				// longer exists; site number 42 gives a default name beginning
				// "000042_InstrumentConfiguration_" followed by today's date as yyyy-MM-dd.
				var dlg = new SaveFileDialog
				{
					InitialDirectory = initialDir,
					Title = App.GetUIString("SaveInstrumentConfigFile"),
					FileName = $"{site.CommonDescriptor.Identification.SiteNumber:000000}_InstrumentConfiguration_{DateTime.Now:yyyy-MM-dd}",
					Filter = $"{Properties.Resources.LoggerFiles}|{Properties.Resources.IniSearch}|{Properties.Resources.AllFiles}|{Properties.Resources.AllFilesExtension}"
				};

				// This flag is cleared again in the cancel branch, in the inner finally and in the
				// outer finally.
				IsSavingConfigs = true;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					App.AnalyticsMonitor.TrackFeature("Logger.SaveConfigurationFile");

					// Init all the list that will store instrument descriptors from UI
					ChannelRatesCollection channelRates = null; // These are sent to the logger device
					CommonDescriptor commonDescriptor = null;
					IPackDescriptor iPackDescriptors = null;
					CommSettingsDescriptor commSettingsDescriptor = null;
					SVReportingPeriod? reportingPeriod = null;
					WiringPanelTypeExtended? wiringPanelType = null;
					
					// Each flag records whether its matching descriptor was actually filled; a
					// section that is not selected or cannot be gathered keeps its flag false and
					// its descriptor null.
					bool infoSaved = false;
					bool ipInfoSaved = false;
					bool chInfoSaved = false;
					bool commInfoSaved = false;

					// Collect values to save on the config file
					bool loggerSelected = selectSectionsVM.SelectedSections.First(item => item.Name == App.GetUIString("Logger")).IsChecked ?? true;
					// Sections are matched by their localized display name, so First throws if no
					// item carries that name; a null IsChecked counts as selected.
					bool channelsSelected = selectSectionsVM.SelectedSections.First(item => item.Name == App.GetUIString("Channels")).IsChecked ?? true;
					bool ipackSelected = selectSectionsVM.SelectedSections.First(item => item.Name == App.GetUIString("IPack")).IsChecked ?? true;
					bool communicationSelected = selectSectionsVM.SelectedSections.First(item => item.Name == App.GetUIString("CommunicationSettings")).IsChecked ?? true;

					if (ipackSelected && site.HasIPack() && Utilities.ConvertFWStringToInt(site.ConnectedDevices.IPack.Descriptor.FirmwareVersion) < 100)
					{
						// If the iPack encoding version is the older one we cannot save the iPack section to the config file
						SymProAppContext.Instance.ShowMessageBox(App.GetUIString("FirmwareOutOfDateMessage"), App.GetUIString("FirmwareOutOfDateTitle"));
						// Clearing the selection skips the iPack block below, so ipInfoSaved stays
						// false.
						ipackSelected = false; // Unselect
					}

					if (loggerSelected)
					{
						// Device data is used only when the user has not loaded logger control
						// data; loaded UI edits take precedence through DeviceViewModel.
						if (site.IsConnectedOrCached && !SiteViewModel.LoggerControlDataSet)
						{
							var siteDescriptors = await site.ConnectedDevices.Logger.QuerySiteDescriptorsAsync();
							commonDescriptor = site.ConnectedDevices.Logger.Descriptor;
							infoSaved = true;
						}
						else
						{
							if (SiteViewModel.LoggerControlDataSet)
							{
								commonDescriptor = new DescriptorDTO(DeviceViewModel.GetUpdatedSiteDescriptors());
								infoSaved = true;
							}
						}
					}

					if (communicationSelected)
					{
						// update the TimeZoneOffset as it is dynamic
						if (site.IsConnectedOrCached && DeviceViewModel.SiteTimeZoneInstrumentSetting.IsDirty)
						{
							// decimal.Parse throws if the current value's text is not numeric, and
							// that exception reaches the outer general-error handler.
							CommunicationSettingsViewModel.UpdateTimeZoneOffset(decimal.Parse(DeviceViewModel.SiteTimeZoneInstrumentSetting.CurrentValue.ToString()));
						}

						if (site.IsConnectedOrCached && !SiteViewModel.IsCommunicationDataSetLoaded)
						{
							await CommunicationSettingsViewModel.InitializeAsync(true);

							commSettingsDescriptor = CommunicationSettingsViewModel.GetUpdatedCommSettingsDescriptors();
							commInfoSaved = true;
						}

						// This is a separate check, not an else, so it also runs right after the
						// initialization above whenever the data set then reports as loaded.
						if (SiteViewModel.IsCommunicationDataSetLoaded)
						{
							commSettingsDescriptor = CommunicationSettingsViewModel.GetUpdatedCommSettingsDescriptors();
							commInfoSaved = true;
						}
					}

					// Channel data is gathered even when the channel section is unchecked, but
					// chInfoSaved follows channelsSelected; a device load failure is reported here
					// and saving continues with the channel values left null.
					if (site.IsConnectedOrCached && !SiteViewModel.ChannelConfigDataSet)
					{
						try
						{
							var sensorConfig = await site.LoadChannelConfigurationAsync(Instance.SensorConfigurationFactory);
							channelRates = sensorConfig.ChannelRates;
							reportingPeriod = sensorConfig.ReportingPeriod;
							wiringPanelType = SensorViewModel.InitializePanelType(sensorConfig);
							chInfoSaved = channelsSelected;
						}
						catch (Exception ex)
						{
							Messagelogger.LogError("Error loading channel configuration from device.");
							SymProAppContext.Instance.ShowError(ex,
								string.Format(App.GetUIString("ErrorLoadingChannelConfig"), ex.Message),
								App.GetUIString("ErrorCauseUnknown"), App.GetUIString("ErrorSeeDetailsAndLog"));
						}
					}
					else
					{
						if (SiteViewModel.ChannelConfigDataSet)
						{
							channelRates = SensorViewModel.ChannelRates;
							// These casts throw if the setting's current value is not of the
							// expected enum type.
							reportingPeriod = (SVReportingPeriod)SensorViewModel.ReportingPeriodSetting.CurrentValue;
							chInfoSaved = channelsSelected;
							wiringPanelType = (WiringPanelTypeExtended)SensorViewModel.WiringPanelSetting.CurrentValue;
						}
					}

					if (ipackSelected)
					{
						// This branch requires IsConnected rather than IsConnectedOrCached, so a
						// site that is only cached gets iPack data solely from an already loaded
						// view.
						if (site.IsConnected && hasIPack && !SiteViewModel.IPackControlDataSet)
						{
							await SiteViewModel.LoadIPackAsync();

							iPackDescriptors = SiteViewModel.IPackViewModel.GetUpdatediPackDescriptors();

							ipInfoSaved = true;
						}
						else
						{
							if (SiteViewModel.IPackControlDataSet)
							{
								iPackDescriptors = SiteViewModel.IPackViewModel.GetUpdatediPackDescriptors();
								ipInfoSaved = true;
							}
						}
					}

					Messenger.Default.Send(App.GetUIString("SavingToConfig"), MessengerType.General_UpdateStatusPrg);
					bool errorSaving = true;
					var directory = System.IO.Path.GetDirectoryName(dlg.FileName);
					// The chosen folder is remembered before writing, so it is kept even if the
					// write fails.
					UserSettings.LastConfigFilePath.SetAndSave(directory);

					try
					{
						await CheckForAdvancedModeDelayAsync();
						// This call runs synchronously, so exceptions thrown while writing reach the catch
						// below.
						_instrumentConfigController.SaveSettingsFile(
							commonDescriptor, commSettingsDescriptor, channelRates, iPackDescriptors, reportingPeriod,
							wiringPanelType, dlg.FileName, infoSaved, commInfoSaved, chInfoSaved, ipInfoSaved,
							selectSectionsVM.SelectedSections, SymPROSiteManager.CurrentSite);
						// This is reached only when SaveSettingsFile returns without throwing.
						// Exceptions other than IniException still run the finally below and then
						// fall to the outer handlers.
						errorSaving = false;
					}
					catch (Belmeto.LoggerApp.SymPro.Models.Ini.IniException ex)
					{
						// Shows the INI error message and details from the exception.
						var diag = new Dialog(
							new DialogViewModel(
								App.GetUIString("ImportError"),
								ex.ErrorMessage,
								ex.ErrorDetails), false);
						diag.ShowDialog();
					}
					finally
					{
						// Runs after success and after failure alike, so the processing status
						// ends and the export log line is written either way.
						Messenger.Default.Send(true, MessengerType.General_DoneProcessing);
						Messagelogger.LogActionMessage(
							$"Export to file completed using the file: {dlg.FileName}");

						IsSavingConfigs = false;

						// Disconnected sites are reset and navigated again so the view reflects
						// the unconnected state.
						if (!SiteViewModel.SymPROSite.IsConnected)
						{
							// Redisplay the unconnected logger image
							SiteViewModel.Reset();
							await SiteViewModel.NavigateOnConnectionChangeAsync(SiteViewModel.SymPROSite);
						}
						// Update the IPack control (we may have written to the iPack)
						if (hasIPack && SiteViewModel.IPackControlDataSet)
						{
							// This happens only when iPack data had been loaded into the view.
							SiteViewModel.IPackViewModel.Uninitialize();
						}

						if (!errorSaving)
						{
							// The success dialog appears only when no exception was thrown during
							// the write.
							var diag = new Dialog(
								new DialogViewModel(
									App.GetUIString("Success"),
									App.GetUIString("SettingsSaved")), false);
							diag.ShowDialog();
						}
					}

					channelRates = null;
					commonDescriptor = null;
					iPackDescriptors = null;
					commSettingsDescriptor = null;
				}
				else
				{
					// The user cancelled the file dialog; the UI restore mirrors the finally
					// above.
					IsSavingConfigs = false;
					if (!SiteViewModel.SymPROSite.IsConnected)
					{
						// Redisplay the unconnected logger image
						SiteViewModel.Reset();
						await SiteViewModel.NavigateOnConnectionChangeAsync(SiteViewModel.SymPROSite);
					}
				}
			}
			catch (GppiException ex)
			{
				SymProAppContext.Instance.ShowCommError(ex);
			}
			catch (SymComException s)
			{
				SymProAppContext.Instance.ShowCommError(s);
			}
			catch (Exception ex)
			{
				SymProAppContext.Instance.ShowError(ex,
					string.Format(App.GetUIString("ErrorSavingInstrumentConfig"), ex.Message),
					App.GetUIString("ErrorCauseUnknown"),
					App.GetUIString("ErrorSeeDetailsAndLog"));
			}
			finally
			{
				// Also covers the early returns and any exception raised before the file dialog.
				IsSavingConfigs = false;
			}
		}
	}
}
