/*
 * Backs a data-import dialog that holds the chosen site and exposes lazily created cancel and
 * import commands. Cancel closes the modal dialog through the shared app context. Import passes
 * this dialog's own cancel command and a true flag to the app context's ImportData.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// Data import view model
    /// </summary>
    /// <seealso cref="ViewModelBase" />
    public class DataImportViewModel : BaseViewModel
    {
        RelayCommand _CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                if (_CancelCommand != null)
                {
                    return _CancelCommand;
                }

                // The command is created on first read and cached, so every binding gets the same
                // instance.
                _CancelCommand = new RelayCommand(OnCancelCommand);
                return _CancelCommand;
            }
        }

        public void OnCancelCommand()
        {
            SymProAppContext.Instance.CloseModalDialog();
        }

        RelayCommand _ImportDataCommand;
        public ICommand ImportDataCommand
        {
            get
            {
                if (_ImportDataCommand != null)
                {
                    return _ImportDataCommand;
                }

                _ImportDataCommand = new RelayCommand(OnImportData);
                return _ImportDataCommand;
            }
        }

        private ISymPROSite _SymPROSite;
        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                this.RaisePropertyChanged("SymPROSite");
            }
        }

        void OnImportData()
        {
            // The cancel command goes along with the request; the app context decides what
            // ImportData does with it.
            SymProAppContext.Instance.ImportData(this.CancelCommand, true);
        }

        public void InitializeDataImportViewModel(ISymPROSite symPROSite)
        {
            // Going through the setter, not the field, makes bound views receive a SymPROSite
            // change notification.
            this.SymPROSite = symPROSite;
        }
    }
}
