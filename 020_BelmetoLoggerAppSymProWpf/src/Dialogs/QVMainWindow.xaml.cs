/*
 * Hosts the QuickView window, which opens one raw logger data file, shows its statistics as a grid
 * with one row per channel and one column per timestamp, and charts the selected rows. A hook on
 * the window's message loop also receives file paths and show-first-instance requests from other
 * processes and opens the matching window. Loading starts from a one-shot timer after the window
 * is loaded. The view model then reads the file and raises FinishLoadingFile, which either reports
 * a problem and closes the window or builds the grid columns and offers an import when there is no
 * site file. Grid selection, menu commands and F1 to F5 drive the view model's table type,
 * precision and row selection, and most handlers read the view model back from DataContext, so the
 * constructor must set it before any of them runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Data;
using MahApps.Metro.Controls;
using Microsoft.Win32;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.ChartView;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs
{
    /// <summary>
    ///     Interaction logic for QVMainWindow.xaml
    /// </summary>
    public partial class QVMainWindow : MetroWindow
    {
        /// <summary>
        /// Shows every error, warning and result message in this window. The short constructor
        /// passes the shared app context here.
        /// </summary>
        private readonly IMessageBoxPresenter _messageBoxPresenter;
        /// <summary>
        /// Hooks the Win32 message loop once the window handle exists. Before this point
        /// PresentationSource.FromVisual has no HwndSource to return.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            var source = PresentationSource.FromVisual(this) as System.Windows.Interop.HwndSource;
            // The as-cast yields null when the window is not hosted in an HwndSource. In that case
            // no hook is added, and this window does not receive messages from other instances.
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        /// <summary>
        /// Handles messages sent by other processes. It always returns IntPtr.Zero and never sets
        /// handled, so WPF and the default procedure still process every message. Any exception is
        /// logged here so it does not escape into the message loop.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                if (msg == 74) // WM_COPYDATA
                {
                    // lParam points to the sender's copy-data structure, and its LpData is treated
                    // as a file path.
                    var receivedData = (App.CopyDataStruct) Marshal.PtrToStructure(lParam, typeof (App.CopyDataStruct));

                    FileInfo file = null;
                    // An invalid path makes the FileInfo constructor throw. The exception is
                    // swallowed and file stays null, so the message is ignored.
                    try
                    {
                        file = new FileInfo(receivedData.LpData);
                    }
                    catch
                    {
                    }
                    // The extension is lower-cased before it is compared with the resource
                    // strings, so the case of the sent path does not matter as long as those
                    // resources are lower case.
                    if (file != null && (file.Exists && file.Extension.ToLower() == Properties.Resources.RawFileExtension))
                    {
                        // Each raw file opens in a new QuickView window of its own and does not
                        // replace the file shown here.
                        var qv = new QVMainWindow(new QVViewModel(file.FullName));
                        qv.Show();
                    }
                    else if (file != null && (file.Exists && file.Extension.ToLower() == Properties.Resources.IniExtension))
                    {
                        // Reuses the open MainWindow if there is one, otherwise creates one, and
                        // passes the received path unchanged to its offline editor.
                        var main = (MainWindow)Application.Current.Windows.Cast<object>().FirstOrDefault(window => window.GetType() == typeof(MainWindow)) ?? new MainWindow();
                        main.ShowOfflineEditor(false, receivedData.LpData);
                    }
                }
                else if (msg == AppCode.SingleInstance.WM_SHOWFIRSTINSTANCE)
                {
                    // A MainWindow is created only when none exists. Otherwise the existing one is
                    // brought to the front, so repeated launches never stack main windows.
                    if (Application.Current.Windows.Cast<object>().All(window => window.GetType() != typeof(MainWindow)))
                    {
                        var main = new MainWindow();
                        main.Show();
                    }
                    else
                    {
                        var main = (MainWindow)Application.Current.Windows.Cast<object>().FirstOrDefault(window => window.GetType() == typeof(MainWindow));
                        main?.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                new Diagnostics.MessageLogger().LogException(ex);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Constructor that uses the shared app context as the message presenter.
        /// </summary>
        public QVMainWindow(QVViewModel vm) : this(vm, Models.SymProAppContext.Instance) { }
        /// <summary>
        /// Line colours for the chart series, used in order and cycled by ShowChart.
        /// </summary>
        private readonly System.Windows.Media.Brush[] _GraphPalette =
        {
            Brushes.LightBlue,
            Brushes.Orange,
            Brushes.Crimson,
            Brushes.SlateGray,
            Brushes.CornflowerBlue,
            Brushes.Chocolate,
            Brushes.ForestGreen
        };

        /// <summary>
        /// Delays the first file load. A System.Timers.Timer raises Elapsed on a thread-pool
        /// thread, not on the UI thread.
        /// </summary>
        private readonly Timer _LoadTimer = new Timer();

        /// <summary>
        /// The theme is set before InitializeComponent so the Telerik controls are created with it.
        /// The view-model handlers are attached before Loaded can start the load timer.
        /// </summary>
        public QVMainWindow(QVViewModel vm, IMessageBoxPresenter messageBoxPresenter)
        {
            Telerik.Windows.Controls.StyleManager.ApplicationTheme = new Windows8Theme();

            InitializeComponent();

            _messageBoxPresenter = messageBoxPresenter;

            // Makes sure a main view model exists when QuickView opens without the main window,
            // for example through the copy-data message.
            if (App.MainVM == null)
            {
                App.MainVM = ViewModelLocator.MainStatic;
            }

            vm.CloseWindow += OnCloseWindow;
            vm.FinishLoadingFile += OnFinishLoadingFile;

            DataContext = vm;
            vm.ReloadFile += ReloadCurrentFile;
            vm.PropertyChanged += VmOnPropertyChanged;

            // Lets the grid clear the busy flag once it has generated its row containers.
            GridData.ItemContainerGenerator.StatusChanged += ItemContainerGenerator_StatusChanged;

            Loaded += QVMainWindow_Loaded;
        }

        /// <summary>
        /// Forwards the event to FinishLoadingFile. That method is async void, so this call returns
        /// at its first await.
        /// </summary>
        private void OnFinishLoadingFile(QVViewModel vm)
        {
            FinishLoadingFile(vm);
        }

        private void OnCloseWindow()
        {
            Close();
        }

        /// <summary>
        /// Closes the splash screen and schedules the file load 250 ms later, so the window can
        /// render before loading begins.
        /// </summary>
        private void QVMainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            App.DisposeSplashWindow();

            _LoadTimer.Interval = 250;
            _LoadTimer.Elapsed += loadTimer_Elapsed;
            _LoadTimer.Start();

            // The password box gets focus only when it is visible, so the user can type the key
            // straight away.
            if(EncryptionPasswordTextBox.IsVisible)
            {
                EncryptionPasswordTextBox.Focus();
            }
        }

        /// <summary>
        /// Reacts only to CurrentTable changes. It rebinds the grid and reselects every row whose
        /// header equals a saved header, so switching table type keeps the same channels selected
        /// even if their row positions differ.
        /// </summary>
        private void VmOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            QVViewModel vm = (QVViewModel) this.DataContext;

            if (propertyChangedEventArgs.PropertyName == nameof(vm.CurrentTable))
            {
                GridData.ItemsSource = vm.CurrentTable;
                // Nothing is reselected when no rows were saved or when the new table is empty.
                if (vm.SavedSelectedRows.Count > 0 && GridData.Items.Count > 0)
                {
                    foreach (string rowHeader in vm.SavedSelectedRowHeaders)
                    {
                        foreach (AppCode.QVDataFormatter.SVGridRow row in GridData.Items)
                        {
                            if (row.RowHeader == rowHeader)
                            {
                                // Adding to SelectedItems raises SelectionChanged, which saves the
                                // selection again and redraws the chart.
                                GridData.SelectedItems.Add(row);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The timer is stopped first because AutoReset defaults to true, which would repeat
        /// Elapsed every 250 ms. Stopping it makes the load run once.
        /// </summary>
        private void loadTimer_Elapsed(Object source, ElapsedEventArgs e)
        {
            _LoadTimer.Stop();

            // Invoke runs the load on the UI thread, which owns DataContext and the bound
            // controls, and blocks the timer thread until the load returns.
            Application.Current.Dispatcher.Invoke
            (
                new Action
                    (
                        () =>
                        {
                            var vm = (QVViewModel)DataContext;
                            vm.LoadFile(vm.CurrentFile);
                        }
                    )
            );
        }

        /// <summary>
        /// Raised by the view model. It reloads the same path and does nothing when no file has
        /// been set.
        /// </summary>
        private void ReloadCurrentFile()
        {
            QVViewModel vm = (QVViewModel)DataContext;

            if (vm.CurrentFile != string.Empty)
            {
                vm.LoadFile(vm.CurrentFile);
            }
        }

        /// <summary>
        /// Runs after the view model has read the file. It rejects unusable files, warns about
        /// viewable ones, builds the grid columns, then offers a site import. IsBusy is set at the
        /// start and cleared on both exit paths.
        /// </summary>
        private async void FinishLoadingFile(QVViewModel vm)
        {
            vm.IsBusy = true;

            // && binds tighter than ||. A file is rejected when the read reported errors, or when
            // it has no DailySVLogger and the view model does not allow viewing despite problems.
            // Example: no errors, no DailySVLogger and viewing allowed means loading continues.
            if (
                vm.CurrentFileReadResult.Errors.Any() ||
                (!vm.CurrentFileReadResult.RootPackage.DataPoints.OfType<DailySVLogger>().Any())
                && !vm.ProblemWithCurrentFileStillAllowViewing)
            {
                // Only the first matching reason is shown. If none matches, the window closes
                // without a message.
                if (vm.CurrentFileReadResult.ByteMismatchError)
                {
                    _messageBoxPresenter.ShowMessageBox(App.GetUIStringFormatted("ByteCountMismatch", false, Path.GetFileName(vm.CurrentFile), "{1}", "{2}", "{3}", "{4}" ));
                }
                else if (vm.CurrentFileReadResult.CorruptOrInvalidRld || !vm.CurrentFileReadResult.RootPackage.DataPoints.OfType<DailySVLogger>().Any())
                {
                    _messageBoxPresenter.ShowMessageBox(string.Format(App.GetUIString("CorruptOrInvalidFile"), Path.GetFileName(vm.CurrentFile)));
                }
                else if (vm.CurrentFileReadResult.UnableToParseFileUpdateSw)
                {
                    _messageBoxPresenter.ShowMessageBox(string.Format(App.GetUIString("UnableToParseFileUpdateSW"), Path.GetFileName(vm.CurrentFile)));
                }
                else if (vm.CurrentFileReadResult.RootPackage.DataPoints.Count == 0)
                {
                    _messageBoxPresenter.ShowMessageBox(string.Format(App.GetUIString("NoDatapoints"), Path.GetFileName(vm.CurrentFile)));
                }

                // The window closes before IsBusy is cleared, and the return skips building the
                // grid.
                Close();
                vm.IsBusy = false;

                return;
            }

            // A warning appears only when the file has a problem that still allows viewing.
            ShowWarningAboutFileIssues(vm);

            try
            {
                // Builds the grid data from the parsed package using the current unused-channel
                // and precision settings.
                vm.SVData = new QVDataFormatter(vm.CurrentFileReadResult.RootPackage, vm.ShowUnusedChannels, vm.Precision);

                // Columns are rebuilt from scratch on every load, so a reload does not append to
                // the previous set.
                GridData.Columns.Clear();
                // The first column always holds the row header. It is the column whose header
                // menuSubType_Click relabels when the table type changes.
                var valColumn = new DataGridTextColumn
                {
                    Binding = new Binding("RowHeader"),
                    Header = vm.TableColumnHeader,
                    HeaderStyle = Resources["boldHeader"] as Style
                };
                GridData.Columns.Add(valColumn);

                // The seven detail columns sit at indexes 1 to 7, the same fixed positions
                // MenuCopy writes them to.
                if (vm.ShowAdditionalChannelDetails)
                {
                    var serialNumberColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("SerialNumber"),
                        Header = App.GetUIString("SerialNumberText"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(serialNumberColumn);

                    var heightColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("Height") { StringFormat = "0.000000" },
                        Header = App.GetUIString("Height"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(heightColumn);

                    var boomBearingColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("BoomBearing") { StringFormat = "0.000000" },
                        Header = App.GetUIString("QVHeaderBoomBearing"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(boomBearingColumn);

                    var scaleColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("Scale") { StringFormat = "0.000000" },
                        Header = App.GetUIString("Scale"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(scaleColumn);

                    var offsetColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("Offset") { StringFormat = "0.000000" },
                        Header = App.GetUIString("Offset"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(offsetColumn);

                    var commPortColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("CommPort") { StringFormat = "0.000000" },
                        Header = App.GetUIString("CommunicationsPort"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(commPortColumn);

                    var clientAddressColumn = new DataGridTextColumn
                    {
                        Binding = new Binding("ClientAddress") { StringFormat = "0.000000" },
                        Header = App.GetUIString("SlaveAddress"),
                        HeaderStyle = Resources["boldHeader"] as Style
                    };
                    GridData.Columns.Add(clientAddressColumn);
                }

                // One shared style right-aligns all value cells and gives them a 2-pixel right
                // margin.
                var style = new Style(typeof(TextBlock));
                style.Setters.Add(new Setter(HorizontalAlignmentProperty, HorizontalAlignment.Right));
                style.Setters.Add(new Setter(MarginProperty, new Thickness(0,0,2,0)));

                var columns = new List<DataGridTextColumn>();
                // Adds one column per timestamp. Column i binds to Data[i] of each row, so a
                // header and its values always come from the same index. Each header shows the
                // short date on one line and the time, such as 14:30:00, on the next.
                for (int i = 0; i < vm.SVData.TimeStamps.Count; i++)
                {
                    var column = new DataGridTextColumn();
                    column.Header = vm.SVData.TimeStamps[i].ToShortDateString() + Environment.NewLine +
                               vm.SVData.TimeStamps[i].ToString("HH:mm:ss");
                    column.Binding = new Binding("Data[" + i + "]") { StringFormat = "0.000000" };
                    column.ElementStyle = style;
                    columns.Add(column);
                }
                // All timestamp columns are added before the table binding is refreshed, so the
                // rows fill a grid whose columns already exist.
                GridData.Columns.AddRange(columns);
                vm.RefreshTableBinding();

                // Selecting the first row raises SelectionChanged, which charts that row.
                if (vm.CurrentTable.Count > 0)
                {
                    GridData.SelectedItem = vm.CurrentTable[0];
                }

                GridData.Focus();
            }
            catch (Exception ex)
            {
                // A failure while building the grid is reported, but the window stays open and the
                // site-file prompt below still runs.
                _messageBoxPresenter.ShowMessageBox(App.GetUIString("ErrorOpening") + "\r\n\r\n" + ex.Message, "Error");
            }

            // Without a site file the user is offered an import. Answering Yes loads the site list
            // if it is empty, opens the import window for this file, then saves the encryption
            // key.
            if (!vm.HasSiteFile)
            {
                if (_messageBoxPresenter.ShowMessageBox(App.GetUIString("NoSiteFileFound"), App.GetUIString("FileHeaderInfo"), MessageBoxButton.YesNo, string.Empty, true) == MessageBoxResult.Yes)
                {
                    vm.IsBusy = true;
                    vm.BusyMessage = App.GetUIString("StartingImport");

                    if (!Models.SymProAppContext.Instance.SymPROSiteManager.AllSites.Any())
                    {
                        await Models.SymProAppContext.Instance.LoadSitesAsync();
                    }

                    var files = new List<string> { vm.CurrentFile };

                    vm.IsBusy = false;
                    vm.BusyMessage = string.Empty;

                    Models.SymProAppContext.Instance.ShowImportDataWindow(files.ToArray(), null, true);

                    vm.SaveEncryptionKey();
                }
            }

            vm.IsBusy = false;
        }

        /// <summary>
        /// Method to show warning messages about issues found with file loaded in QuickView
        /// </summary>
        /// <param name="viewModel">instance containing information about file issues</param>
        private void ShowWarningAboutFileIssues(QVViewModel viewModel)
        {
            //Don't continue if there's not an issue we can resolve  
            if (!viewModel.ProblemWithCurrentFileStillAllowViewing) return;

            // Missing sensor history takes precedence. Any other viewable problem is reported as
            // data points out of range.
            string messageName = viewModel.CurrentFileReadResult.MissingSensorHistory ? "QVMissingSensorHistoryWarning" : "QVDataPointsOutOfRangeWarning"; 
            _messageBoxPresenter.ShowMessageBox(string.Format(App.GetUIString(messageName), Path.GetFileName(viewModel.CurrentFile)), "QuickView", MessageBoxButton.OK);
        }

        /// <summary>
        ///  Sets busy state in operations that take a long time to display
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            // IsBusy is cleared only when generation reaches ContainersGenerated. Any other status
            // leaves it unchanged.
            if (((ItemContainerGenerator)sender).Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                ((QVViewModel)DataContext).IsBusy = false;
            }
        }

        public void SaveFile(string fileName)
        {
        }

        /// <summary>
        /// Draws one line series per row index. The indexes refer to vm.CurrentTable, so they must
        /// follow the grid's item order, which holds while the grid is bound to that table.
        /// </summary>
        public void ShowChart(int[] rows)
        {
            var vm = (QVViewModel)DataContext;

            ChartData.Series.Clear();

            int colorIndex = 0;

            bool assumeWindDirectionHundredSixtyDegreeScale = true;

            foreach (int row in rows)
            {
                // The modulo cycles through the seven colours, so the eighth row gets LightBlue
                // again.
                var lineSeries = new LineSeries
                {
                    Stroke = _GraphPalette[colorIndex++ % _GraphPalette.Length]
                };
                ChartData.Series.Add(lineSeries);

                var legendSettings = new SeriesLegendSettings { Title = vm.CurrentTable[row].RowHeader };

                // Any header that does not contain "VANE", compared in upper case, turns off the
                // direction scale for the whole chart.
                if (!legendSettings.Title.ToUpper().Contains("VANE"))
                {
                    assumeWindDirectionHundredSixtyDegreeScale = false;
                }

                lineSeries.LegendSettings = legendSettings;

                // If reading StampedData throws, the series is left without items and the rest of
                // the chart is still drawn.
                try
                {
                    lineSeries.ItemsSource = vm.CurrentTable[row].StampedData;
                }
                catch { }

                // Each StampedData item supplies its TimeStamp as the category and its Datum as
                // the value.
                lineSeries.CategoryBinding = new PropertyNameDataPointBinding("TimeStamp");
                lineSeries.ValueBinding = new PropertyNameDataPointBinding("Datum");
            }

            // When every header contains "VANE", the axis tops out at 365 with a major step of 45.
            // The flag starts true, so an empty rows array takes this branch too.
            if (assumeWindDirectionHundredSixtyDegreeScale)
            {
                var verticalAxis = (LinearAxis)ChartData.VerticalAxis;
                verticalAxis.Maximum = 365;
                verticalAxis.MajorStep = 45;
            }
            else
            {
                // Resets the maximum and step, so a direction scale from an earlier selection does
                // not carry over.
                var verticalAxis = (LinearAxis)ChartData.VerticalAxis;
                verticalAxis.Maximum = Double.PositiveInfinity;
                verticalAxis.MajorStep = 0;
            }

            ChartLegend.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Collects the selection as grid indexes and headers in selection order. Both are stored
        /// in the view model so a later table switch can restore them, and then the chart is
        /// redrawn.
        /// </summary>
        private void gridData_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int[] rows = new int[GridData.SelectedItems.Count];
            string[] rowHeaders = new string[GridData.SelectedItems.Count];
            for (int i = 0; i < GridData.SelectedItems.Count; i++)
            {
                var row = (AppCode.QVDataFormatter.SVGridRow)GridData.SelectedItems[i];
                rows[i] = GridData.Items.IndexOf(GridData.SelectedItems[i]);
                rowHeaders[i] = row.RowHeader;
            }

            var vm = (QVViewModel)DataContext;
            vm.SaveSelectedRows(rows);
            vm.SaveSelectedRowHeaders(rowHeaders);

            ShowChart(rows);
        }

        /// <summary>
        /// All five type items are unchecked first so that, for a known Tag, exactly one ends up
        /// checked. An unknown Tag leaves all five unchecked and the table type unchanged.
        /// </summary>
        private void menuSubType_Click(object sender, RoutedEventArgs e)
        {
            var vm = (QVViewModel)DataContext;

            MenuAvg.IsChecked = false;
            MenuSd.IsChecked = false;
            MenuMin.IsChecked = false;
            MenuMax.IsChecked = false;
            MenuTi.IsChecked = false;

            switch ((string)((FrameworkElement)sender).Tag)
            {
                case "avg":
                    vm.CurrentTableType = QVViewModel.DataTableType.Average;
                    MenuAvg.IsChecked = true;
                    break;
                case "sd":
                    vm.CurrentTableType = QVViewModel.DataTableType.SD;
                    MenuSd.IsChecked = true;
                    break;
                case "min":
                    vm.CurrentTableType = QVViewModel.DataTableType.Min;
                    MenuMin.IsChecked = true;
                    break;
                case "max":
                    vm.CurrentTableType = QVViewModel.DataTableType.Max;
                    MenuMax.IsChecked = true;
                    break;
                case "ti":
                    vm.CurrentTableType = QVViewModel.DataTableType.TI;
                    MenuTi.IsChecked = true;
                    break;
            }

            //update the table column to reflect the current datasubtype
            GridData.Columns[0].Header = vm.TableColumnHeader;
            GridData.Focus();
        }

        /// <summary>
        /// Builds the file-header text from the first DailySVLogger data point and shows it in one
        /// message box. The mapped repository copy is used only to read the time-zone field.
        /// </summary>
        private void menuFileHeader_Click(object sender, RoutedEventArgs e)
        {
            var vm = (QVViewModel)DataContext;
            var packageAsOtherType = Mapper.MapToSymphoniePackage(vm.SVData.LoggerPackage);
            var svLogger = (DailySVLogger)vm.SVData.LoggerPackage.DataPoints.FirstOrDefault(pt => pt.DataPointType == Belmeto.Logger.Parser.SymphoniePro.DataPoint.DATAPOINTTYPES.DailySVLogger);
            var svLoggerAsOtherType = svLogger == null ? null : (Belmeto.Logger.Repository.SymphoniePro.Types.DailySVLogger)Mapper.MapDP(svLogger, packageAsOtherType);

            string text = App.GetUIString("TimeStamp") + ":\t\t" +
                          vm.SVData.LoggerPackage.TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n";
            if (svLoggerAsOtherType != null)
            {
                // TimeZoneQuarterHour counts quarter hours, so dividing by 4.0 gives hours. For
                // example, 6 gives 1.5 and -20 gives -5.
                text += App.GetUIString("TimezoneOffset") + ":\t\t" + (svLoggerAsOtherType.TimeZoneQuarterHour / 4.0) + "\r\n";
            }

            if (svLogger != null)// hit for loggers without daily SVs
            {
                text += App.GetUIString("SiteLocation") + ":\t\t" + svLogger.SiteDesc.Location + "\r\n";
                text += App.GetUIString("Longitude") + ":\t\t" + svLogger.SiteDesc.DegLon + "\r\n";
                text += App.GetUIString("Latitude") + ":\t\t\t" + svLogger.SiteDesc.DegLat + "\r\n";
                // Site numbers are zero-padded to six digits, for example 42 becomes "000042".
                text += App.GetUIString("SiteNumber") + ":\t\t" + svLogger.SiteDesc.SiteNumber.ToString("000000") + "\r\n";
                text += "\r\n";

                // The serial number is the fixed four-digit prefix followed by the header Source
                // padded to five digits. For example, Source 123 adds "00123".
                text += App.GetUIString("Logger") + " " + App.GetUIString("SerialNumberText") + ":\t" + 8206.ToString("0000") + ((int)vm.SVData.LoggerPackage.Header.Source).ToString("00000") + "\r\n";
                text += App.GetUIString("Logger") + " " + App.GetUIString("Firmware") + ":\t\t" + PortalStrings.StringsManager.GetFirmwareName(vm.SVData.LoggerPackage.Header.Revision) + "\r\n";
                text += App.GetUIString("WiringPanel") + ":\t\t" + App.GetUIString(SymProCommon.EnumExtensions.GetResourceKeyID((SymProCommon.Enums.WiringPanelTypeExtended)svLogger.WiringPanelType)) + "\r\n";
                text += "\r\n";

                // A serial number of 0 shows only "Unknown" in place of the iPack type, serial
                // number and firmware.
                if (svLogger.IPack.SerialNumber == 0)
                {
                    text += App.GetUIString("IPack") + ":\t\t\t" + App.GetUIString("Unknown") + "\r\n";
                }
                else
                {
                    var stringMgr = PortalStrings.StringsManager.GetInstance();
                    text += App.GetUIString("IPack") + " " + App.GetUIString("Type") + ":\t\t" + stringMgr.CID("iPackTypeT", (int)svLogger.IPack.IPackType).Printable + "\r\n";
                    text += App.GetUIString("IPack") + " " + App.GetUIString("SerialNumberText") + ":\t" + svLogger.IPack.SerialNumber + "\r\n";
                    text += App.GetUIString("IPack") + " " + App.GetUIString("Firmware") + ":\t\t" + PortalStrings.StringsManager.GetFirmwareName(svLogger.IPack.FWVersion) + "\r\n";
                }
            }

            _messageBoxPresenter.ShowMessageBox(text, App.GetUIString("FileHeaderInfo"), MessageBoxButton.OK);
        }

        private void menuExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens another raw file in this same window, starting in the configured raw-data folder.
        /// Cancelling the dialog changes nothing.
        /// </summary>
        private void menuOpen_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = ".rld",
                InitialDirectory = UserSettings.RawDataPath.Value,
                Filter = "Raw Logger Data Files (*.rld)|*.rld|All files (*.*)|*.*"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                ((QVViewModel)DataContext).LoadFile(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Copies the current table, including headers, to the clipboard as text. Precision is set
        /// to 0 and the file reloaded before the table is read, then the earlier precision is
        /// restored with a second reload.
        /// </summary>
        private void MenuCopy_Click(object sender, RoutedEventArgs e)
        {
            var vm = (QVViewModel)DataContext;

            int tempPrecision = vm.Precision;
            if (tempPrecision != 0)
            {
                vm.Precision = 0;
                vm.LoadFile(vm.CurrentFile);
            }

            // One extra row holds the headers, and there is one column per grid column. Example: 3
            // channels, details hidden and 10 timestamps give a 4 by 11 array.
            var copyValues = new string[vm.CurrentTable.Count + 1, GridData.Columns.Count];

            int col = 0;
            foreach (var column in GridData.Columns)
            {
                // Timestamp headers contain a line break, which is replaced by a space so each
                // header stays on one line.
                copyValues[0, col] = column.Header.ToString().Replace("\r\n", " ");
                col++;
            }

            int row = 1;
            foreach (var data in vm.CurrentTable)
            {
                copyValues[row, 0] = data.RowHeader;
                col = 1;

                // Detail values fill columns 1 to 7, in the order FinishLoadingFile adds them, and
                // data starts at column 8. Without details, data starts at column 1.
                if (vm.ShowAdditionalChannelDetails)
                {
                    copyValues[row, 1] = data.SerialNumber;
                    copyValues[row, 2] = data.Height;
                    copyValues[row, 3] = data.BoomBearing;
                    copyValues[row, 4] = data.Scale;
                    copyValues[row, 5] = data.Offset;
                    copyValues[row, 6] = data.CommPort;
                    copyValues[row, 7] = data.ClientAddress;

                    col = 8;
                }

                foreach (var value in data.Data)
                {
                    copyValues[row, col] = value;
                    col++;
                }
                row++;
            }

            string clipText = vm.ConvertArrayToString(copyValues);

            // An exception from the clipboard is caught and discarded, and the method goes on to
            // restore the precision.
            try
            {
                Clipboard.SetDataObject(clipText);
            }
            catch { }

            // vm.Precision is 0 here if it was changed above, so the restore and second reload run
            // only when the precision was altered.
            if (tempPrecision != vm.Precision)
            {
                vm.Precision = tempPrecision;
                vm.LoadFile(vm.CurrentFile);
            }

            _messageBoxPresenter.ShowMessageBox(App.GetUIString("CopyCompleted"), App.GetUIString("Success"), MessageBoxButton.OK);
        }

        /// <summary>
        /// Opens the events list as a modal dialog that shares this view model. A null or empty
        /// list shows a message instead.
        /// </summary>
        private void MenuEvents_Click(object sender, RoutedEventArgs e)
        {
            var model = (QVViewModel)DataContext;
            if (model.EventList != null && model.EventList.Count > 0)
            {
                var evtWindow = new QVEvents();
                evtWindow.DataContext = model;
                evtWindow.ShowDialog();
            }
            else
            {
                _messageBoxPresenter.ShowMessageBox(App.GetUIString("NoEventsInFile"),
                    App.GetUIString("NoEvents"),
                    MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Imports the file shown in this window. The busy message covers loading the site list,
        /// which happens only when no sites are loaded yet, and is cleared before the import window
        /// opens.
        /// </summary>
        private async void MenuImportFile_ClickAsync(object sender, RoutedEventArgs e)
        {
            var vm = (QVViewModel)DataContext;
            vm.IsBusy = true;
            vm.BusyMessage = App.GetUIString("StartingImport");

            if (!Models.SymProAppContext.Instance.SymPROSiteManager.AllSites.Any())
            {
                await Models.SymProAppContext.Instance.LoadSitesAsync();
            }

            var files = new List<string> { vm.CurrentFile };

            vm.IsBusy = false;
            vm.BusyMessage = string.Empty;

            Models.SymProAppContext.Instance.ShowImportDataWindow(files.ToArray());
        }

        private void MenuAbout_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            Models.SymProAppContext.Instance.ShowAboutWindow();
        }

        /// <summary>
        /// Dropped files go to the shared utility rather than being opened here.
        /// </summary>
        private void Window_Drop(object sender, System.Windows.DragEventArgs e)
        {
            AppCode.Utilities.ProcessDroppedFiles(e, false);
        }

        /// <summary>
        /// The precision comes from the menu item's Tag. A Tag that does not parse sets the
        /// precision to 0.
        /// </summary>
        private void MenuPrecision_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            var vm = (QVViewModel)DataContext;
            Int32.TryParse(((FrameworkElement)sender).Tag.ToString(), out int precision);
            vm.Precision = precision;
        }

        /// <summary>
        /// F1 to F5 switch the table type through the menu handler: F1 Average, F2 SD, F3 Max, F4
        /// Min and F5 TI. The IsChecked value set here is overwritten by the handler, which
        /// unchecks every item and rechecks the matching one.
        /// </summary>
        private void QVMainWindow_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                MenuAvg.IsChecked = true;
                menuSubType_Click(MenuAvg, new RoutedEventArgs());
            }

            if (e.Key == Key.F2)
            {
                MenuSd.IsChecked = true;
                menuSubType_Click(MenuSd, new RoutedEventArgs());
            }

            if (e.Key == Key.F3)
            {
                MenuMax.IsChecked = true;
                menuSubType_Click(MenuMax, new RoutedEventArgs());
            }

            if (e.Key == Key.F4)
            {
                MenuMin.IsChecked = true;
                menuSubType_Click(MenuMin, new RoutedEventArgs());
            }

            if (e.Key == Key.F5)
            {
                MenuTi.IsChecked = true;
                menuSubType_Click(MenuTi, new RoutedEventArgs());
            }
        }
    }
}
