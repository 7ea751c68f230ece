using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using EventItemDetail = Belmeto.Logger.Export.SymphoniePro.EventItemDetail;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    /// <summary>
    /// The quick view of one .rld file: reads it (with the site's stored key, else one the user
    /// enters), and offers its data as tables of averages, deviations, minima, maxima and
    /// turbulence intensities, one row a channel and one column a time stamp.
    /// </summary>
    public class QVViewModel : BaseViewModel
    {
        public enum DataTableType
        {
            Average,
            SD,
            Min,
            Max,
            TI
        }

        private readonly IRawFileReader _rawFileReader;
        private DataTableType _currentTableType = DataTableType.Average;
        private int _precision = 2;
        private bool _showUnusedChannels;
        private bool _showAdditionalChannelDetails = UserSettings.ShowAdditionalChannelDetails.Value;
        private QVDataFormatter _svData;
        private byte[] _enteredKey;

        public event Action CloseWindow;

        public event Action<QVViewModel> FinishLoadingFile;

        public event Action ReloadFile;

        public QVViewModel(string fileName) : this(fileName, new RawFileReader())
        {
        }

        internal QVViewModel(string fileName, IRawFileReader rawFileReader)
        {
            _rawFileReader = rawFileReader;
            CurrentFile = fileName ?? string.Empty;
        }

        public string CurrentFile { get; private set; }

        public IFileReadResult CurrentFileReadResult { get; private set; }

        public List<EventItemDetail> EventList { get; private set; }

        public QVDataFormatter SVData
        {
            get => _svData;
            set
            {
                _svData = value;
                RaisePropertyChanged(nameof(SVData));
                RaisePropertyChanged(nameof(CurrentTable));
            }
        }

        public DataTableType CurrentTableType
        {
            get => _currentTableType;
            set
            {
                _currentTableType = value;
                RaisePropertyChanged(nameof(CurrentTableType));
                RaisePropertyChanged(nameof(TableColumnHeader));
                RaisePropertyChanged(nameof(CurrentTable));
            }
        }

        /// <summary>
        /// The rows of the table of the current type.
        /// </summary>
        public List<QVDataFormatter.SVGridRow> CurrentTable
        {
            get
            {
                if (SVData == null)
                {
                    return new List<QVDataFormatter.SVGridRow>();
                }
                switch (CurrentTableType)
                {
                    case DataTableType.SD:
                        return SVData.TableSd;
                    case DataTableType.Min:
                        return SVData.TableMin;
                    case DataTableType.Max:
                        return SVData.TableMax;
                    case DataTableType.TI:
                        return SVData.TableTI;
                    default:
                        return SVData.TableAverage;
                }
            }
        }

        public string TableColumnHeader
        {
            get
            {
                switch (CurrentTableType)
                {
                    case DataTableType.SD:
                        return App.GetUIString("StandardDeviation");
                    case DataTableType.Min:
                        return App.GetUIString("Minimum");
                    case DataTableType.Max:
                        return App.GetUIString("Maximum");
                    case DataTableType.TI:
                        return App.GetUIString("TurbulenceIntensity");
                    default:
                        return App.GetUIString("Average");
                }
            }
        }

        /// <summary>
        /// Decimal places of the values; a change reloads the file.
        /// </summary>
        public int Precision
        {
            get => _precision;
            set
            {
                if (_precision == value)
                {
                    return;
                }
                _precision = value;
                RaisePropertyChanged(nameof(Precision));
                ReloadFile?.Invoke();
            }
        }

        public bool ShowUnusedChannels
        {
            get => _showUnusedChannels;
            set
            {
                _showUnusedChannels = value;
                RaisePropertyChanged(nameof(ShowUnusedChannels));
                ReloadFile?.Invoke();
            }
        }

        public bool ShowAdditionalChannelDetails
        {
            get => _showAdditionalChannelDetails;
            set
            {
                _showAdditionalChannelDetails = value;
                UserSettings.ShowAdditionalChannelDetails.SetAndSave(value);
                RaisePropertyChanged(nameof(ShowAdditionalChannelDetails));
                ReloadFile?.Invoke();
            }
        }

        /// <summary>
        /// The file has sensor history missing or values out of range, but no error: it is shown
        /// with a warning.
        /// </summary>
        public bool ProblemWithCurrentFileStillAllowViewing =>
            CurrentFileReadResult != null && !CurrentFileReadResult.Errors.Any() &&
            (CurrentFileReadResult.MissingSensorHistory || CurrentFileReadResult.DataPointsOutOfRange);

        /// <summary>
        /// A site file exists for the file's site.
        /// </summary>
        public bool HasSiteFile
        {
            get
            {
                var siteNumber = CurrentFileReadResult?.Header?.SiteNumber;
                return siteNumber != null && SymProAppContext.Instance.SymPROSiteManager.GetSitesBySiteNumber(siteNumber.Value).Any(s => s.HasDataStore());
            }
        }

        public List<int> SavedSelectedRows { get; } = new List<int>();

        public List<string> SavedSelectedRowHeaders { get; } = new List<string>();

        public void SaveSelectedRows(int[] rows)
        {
            SavedSelectedRows.Clear();
            SavedSelectedRows.AddRange(rows);
        }

        public void SaveSelectedRowHeaders(string[] rowHeaders)
        {
            SavedSelectedRowHeaders.Clear();
            SavedSelectedRowHeaders.AddRange(rowHeaders);
        }

        public void RefreshTableBinding()
        {
            RaisePropertyChanged(nameof(CurrentTable));
        }

        /// <summary>
        /// Tab-separated lines of a table of texts, as the clipboard takes them.
        /// </summary>
        public string ConvertArrayToString(string[,] values)
        {
            var text = new StringBuilder();
            for (var row = 0; row < values.GetLength(0); row++)
            {
                for (var col = 0; col < values.GetLength(1); col++)
                {
                    if (col > 0)
                    {
                        text.Append('\t');
                    }
                    text.Append(values[row, col]);
                }
                text.AppendLine();
            }
            return text.ToString();
        }

        /// <summary>
        /// Reads a file, asking for its key while the key tried does not open it; a cancelled
        /// prompt closes the quick view.
        /// </summary>
        public void LoadFile(string fileName)
        {
            IsBusy = true;
            BusyMessage = App.GetUIString("LoadingFile");
            CurrentFile = fileName;
            RaisePropertyChanged(nameof(CurrentFile));

            // Started on a file alone, the program has listed no site files yet; the file's site
            // file gives the stored key and tells whether the file can be imported to it.
            var siteManager = SymProAppContext.Instance.SymPROSiteManager;
            if (!siteManager.AllSites.Any())
            {
                Belmeto.LoggerApp.SymPro.AppCode.AsyncHelpers.RunSync(() => siteManager.RefreshSiteListDBOnlyAsync(Properties.Resources.DatabaseSearch, Properties.Resources.DatabaseExtension));
            }
            var header = _rawFileReader.ReadFileHeaderOnly(fileName);
            var key = _enteredKey ?? StoredKey(header?.SiteNumber);
            var result = _rawFileReader.ReadFile(fileName, UserSettings.RoundDataPointsOnImport.Value, true, key == null ? null : Conversion.KeyBytesToKeyWords(key));
            while (!result.CorrectKey)
            {
                var prompt = new QVEncryptionPrompt { Title = Path.GetFileName(fileName) };
                prompt.ShowDialog();
                if (prompt.Canceled || (string.IsNullOrEmpty(prompt.Passphrase) && string.IsNullOrEmpty(prompt.HexKey)))
                {
                    IsBusy = false;
                    CloseWindow?.Invoke();
                    return;
                }
                key = !string.IsNullOrEmpty(prompt.HexKey) && prompt.HexKey.Length == 32
                    ? Conversion.HexToBytes(prompt.HexKey)
                    : Conversion.PassphraseToKeyBytes(prompt.Passphrase);
                result = _rawFileReader.ReadFile(fileName, UserSettings.RoundDataPointsOnImport.Value, true, Conversion.KeyBytesToKeyWords(key));
                if (result.CorrectKey)
                {
                    _enteredKey = key;
                }
            }

            CurrentFileReadResult = result;
            EventList = result.RootPackage?.Events.Select(e => new EventItemDetail(e)).ToList();
            FinishLoadingFile?.Invoke(this);
        }

        /// <summary>
        /// Keeps a key the user entered in the site file of the file's site.
        /// </summary>
        public void SaveEncryptionKey()
        {
            var siteNumber = CurrentFileReadResult?.Header?.SiteNumber;
            if (_enteredKey == null || siteNumber == null)
            {
                return;
            }
            foreach (var site in SymProAppContext.Instance.SymPROSiteManager.GetSitesBySiteNumber(siteNumber.Value).Where(s => s.HasDataStore()))
            {
                site.DataStore.UpdateSitePropertyEncryptionKey(_enteredKey);
            }
        }

        private static byte[] StoredKey(uint? siteNumber)
        {
            if (siteNumber == null)
            {
                return null;
            }
            var site = SymProAppContext.Instance.SymPROSiteManager.GetSitesBySiteNumber(siteNumber.Value).FirstOrDefault(s => s.HasDataStore());
            return site == null ? null : SymPro.App.BinaryToBytes(site.DataStore.GetSiteProperty().EncryptionKey);
        }
    }
}
