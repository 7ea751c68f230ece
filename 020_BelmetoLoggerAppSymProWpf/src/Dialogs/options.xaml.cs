/*
 * Handles the options dialog that edits the app's folder paths and display language and saves them
 * to UserSettings. Save_Click compares each edited value in the OptionsViewModel with the stored
 * setting, checks each changed folder through ConfirmDirectory, and saves it only if that check
 * passes. It then applies the stored language to the localizer and the current thread. The dialog
 * closes with a true result only if no check failed. Path text boxes filter typed characters
 * through FolderEntry_PreviewTextInput, and the owner window is brought back to the front whenever
 * the dialog closes.
 */
using MahApps.Metro.Controls;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using WPFLocalizeExtension.Engine;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs {
    /// <summary>
    /// Interaction logic for options.xaml
    /// </summary>
    public partial class Options : MetroWindow {
        public Options() {
            // The owner is set before the window is shown so the dialog stays tied to the main
            // window that ReloadSettings reactivates.
            Owner = Application.Current.MainWindow;
            InitializeComponent();
            // The handler runs on every close, whether through Save, Cancel or the title bar, and
            // it never cancels the close.
            Closing += ReloadSettings;
        }

        /// <summary>
        /// Brings the owner window back to the front when the dialog closes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReloadSettings(object sender, System.ComponentModel.CancelEventArgs e) {
            Owner?.Activate();
        }

        /// <summary>
        /// Saves settings and closes dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Save_Click(object sender, RoutedEventArgs e) {
            var success = true;
            // If the DataContext is not an OptionsViewModel, nothing is saved, success stays true,
            // and the dialog closes as if saved.
            var viewModel = DataContext as OptionsViewModel;

            if (viewModel != null) {
                // Verify paths are valid and create new directories if needed
                if (string.CompareOrdinal(viewModel.SiteFilePath, UserSettings.SiteFilePath.Value) != 0) {
                    // Even when a site file path is valid, it is refused while the view model
                    // disallows the change, and the tooltip text is reused as the warning.
                    if (viewModel.CanChangeSiteFile) {
                        if (ConfirmDirectory(viewModel.SiteFilePath)) {
                            UserSettings.SiteFilePath.SetAndSave(viewModel.SiteFilePath);
                            // Cached data is cleared only after a new site file path has actually
                            // been saved.
                            App.CachedDataClear();
                        } else {
                            success = false;
                        }
                    } else {
                        SymProAppContext.Instance.ShowMessageBox(viewModel.CanChangeSiteFileToolTip, App.GetUIString("Warning", false), MessageBoxButton.OK);
                        success = false;
                    }
                }

                // Each folder is checked and saved on its own, so one failing path does not stop
                // the others from being saved.
                if (string.CompareOrdinal(viewModel.ExportFilePath, UserSettings.ExportFilePath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.ExportFilePath)) {
                        UserSettings.ExportFilePath.SetAndSave(viewModel.ExportFilePath);
                    } else {
                        success = false;
                    }
                }

                if (string.CompareOrdinal(viewModel.LogFilePath, UserSettings.LogFilePath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.LogFilePath)) {
                        UserSettings.LogFilePath.SetAndSave(viewModel.LogFilePath);
                    } else {
                        success = false;
                    }
                }

                if (string.CompareOrdinal(viewModel.RawDataPath, UserSettings.RawDataPath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.RawDataPath)) {
                        UserSettings.RawDataPath.SetAndSave(viewModel.RawDataPath);
                    } else {
                        success = false;
                    }
                }

                if (string.CompareOrdinal(viewModel.ReportFilePath, UserSettings.ReportFilePath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.ReportFilePath)) {
                        UserSettings.ReportFilePath.SetAndSave(viewModel.ReportFilePath);
                    } else {
                        success = false;
                    }
                }

                if (string.CompareOrdinal(viewModel.FirmwareFilePath, UserSettings.FirmwareFilePath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.FirmwareFilePath)) {
                        UserSettings.FirmwareFilePath.SetAndSave(viewModel.FirmwareFilePath);
                    } else {
                        success = false;
                    }
                }

                if (string.CompareOrdinal(viewModel.UtilitiesFilePath, UserSettings.UtilitiesFilePath.Value) != 0) {
                    if (ConfirmDirectory(viewModel.UtilitiesFilePath)) {
                        UserSettings.UtilitiesFilePath.SetAndSave(viewModel.UtilitiesFilePath);
                    } else {
                        success = false;
                    }
                }

                // The language is saved without validation, unlike the folder paths.
                if (string.CompareOrdinal(viewModel.Language, UserSettings.Language.Value) != 0) {
                    UserSettings.Language.SetAndSave(viewModel.Language);
                }

                // The culture is applied on every save, even when the language did not change, so
                // the localizer and the thread culture are set from the stored value each time.
                try {
                    LocalizeDictionary.Instance.Culture =
                        CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                    viewModel.LanguageChanged();
                } catch (Exception) {
                    LocalizeDictionary.Instance.Culture =
                        CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                    Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture(UserSettings.Language.Value);
                }
            }

            // On any failure the dialog stays open so the user can correct the path, but paths
            // that passed have already been saved.
            if (success) {
                DialogResult = true;
                Close();
            }
        }

        /// <summary>
        /// The leading backslash makes the path joining work for a path without a trailing
        /// separator, e.g. "C:\Data" + this gives "C:\Data\tempFile.tmp".
        /// </summary>
        private const string TEMP_FILE = "\\tempFile.tmp";

        /// <summary>
        /// Confirms that the directory is usable.
        /// If the directory doesn't exist the user can create the directory.
        /// If the directory exists then confirms that the user has write permissions.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool ConfirmDirectory(string path) {
            // The result is true only if the folder already exists and passes the write test, or
            // if the user agrees to create it and creation succeeds.
            var isError = false;

            if (!Directory.Exists(path)) {
                // Declining to create the folder counts as a failure, so the new path is not
                // saved.
                if (SymProAppContext.Instance.ShowMessageBox(
                        App.GetUIStringFormatted("OptionsCreatePath", false, path),
                        App.GetUIString("OptionsCreatePathTitle", false), MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes) {
                    try {
                        // A newly created folder is not write-tested, because the write test runs
                        // only in the branch for folders that already exist.
                        Directory.CreateDirectory(path);
                    } catch (UnauthorizedAccessException) {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("OptionsCreatePathUnauthorized", false));
                        isError = true;
                    } catch (PathTooLongException) {
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("OptionsCreatePathTooLong", false));
                        isError = true;
                    } catch {
                        // Any other creation error, such as an invalid path format, gets a generic
                        // message instead of the two specific ones.
                        SymProAppContext.Instance.ShowMessageBox(App.GetUIString("OptionsCreatePathFailed", false));
                        isError = true;
                    }
                } else {
                    isError = true;
                }
            } else {
                try {
                    // Write access is proved by creating and writing a one-byte file. CreateNew
                    // throws if a file with that name is already present, and that case lands in
                    // the same catch as a permission failure.
                    using (var file = new FileStream(path + TEMP_FILE, FileMode.CreateNew, FileAccess.Write)) {
                        file.WriteByte(0xff);
                    }

                    // The temp file is deleted right away, so the check leaves nothing behind on
                    // success.
                    if (File.Exists(path + TEMP_FILE)) {
                        File.Delete(path + TEMP_FILE);
                    }
                } catch (Exception) {
                    SymProAppContext.Instance.ShowMessageBox(
                        App.GetUIStringFormatted("OptionsPathUnauthorized", false, path));
                    isError = true;
                }
            }

            return !isError;
        }

        /// <summary>
        /// Preview text being entered in to the entry fields
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FolderEntry_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            // The invalid path characters and the invalid file-name characters are combined, so
            // characters like '*', '?' and '|' are rejected.
            var invalidCharacters = new string(Path.GetInvalidPathChars()) +
                                    new string(Path.GetInvalidFileNameChars());

            // The backslash is removed from the invalid set so users can still type folder
            // separators. On Windows, ':' and '/' stay blocked.
            invalidCharacters = invalidCharacters.Replace(@"\", string.Empty);

            var x = e.Text;
            foreach (var ch in x) {
                // A single invalid character marks the whole input event as handled, so none of
                // its text is inserted.
                if (invalidCharacters.Contains(ch)) {
                    e.Handled = true;
                }
            }

            OnPreviewTextInput(e);
        }

        /// <summary>
        /// Closes the dialog and does not save any changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cancel_Click(object sender, RoutedEventArgs e) {
            // Changes are discarded simply by not writing to UserSettings. Values edited in the
            // view model are left as they are.
            DialogResult = false;
            Close();
        }
    }
}
