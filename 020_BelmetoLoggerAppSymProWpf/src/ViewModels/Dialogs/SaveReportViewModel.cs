/*
 * Backs the dialog that names a report before it is saved. When the descriptor has no name, the
 * dialog suggests one built from the report type and its channels. Save copies the edited name
 * into the descriptor and asks the app context to save it, and the dialog closes only when that
 * call returns true. Cancel clears the name and closes the dialog without saving. ModalControl and
 * Title tell the app context which dialog to show and what caption to use.
 */
using GalaSoft.MvvmLight.Command;

using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

using System;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class SaveReportViewModel : BaseViewModel
    {
        private ReportDescriptor ReportDescriptor;
        private string _ReportName;
        private ISymPROSite _SymPROSite;
        private RelayCommand _SaveCommand;
        private RelayCommand _CancelCommand;

        /// <summary>
        /// Name of the control to be displayed within ModelDialogControl on AppContext
        /// </summary>
        public string ModalControl { get; private set; }

        public string Title { get; private set; }

        /// <summary>
        /// Sets only the dialog identity, so the site, the descriptor and the name stay unset until
        /// they are assigned.
        /// </summary>
        public SaveReportViewModel()
        {
            ModalControl = "SaveReport";
            Title = App.GetUIString("SaveReport");
        }

        public SaveReportViewModel(ISymPROSite site, ReportDescriptor reportDescriptor)
        {
            SymPROSite = site;
            ReportDescriptor = reportDescriptor;
            // A null or empty descriptor name is replaced with a suggestion; any other name is
            // kept as it is.
            ReportName = string.IsNullOrEmpty(reportDescriptor.ReportName) ? GetSuggestedReportName(reportDescriptor) : reportDescriptor.ReportName;
            ModalControl = "SaveReport";
            Title = App.GetUIString("SaveReport");
        }

        /// <summary>
        /// Builds the localized label for the report type, then a space, then the channel list. For
        /// example, series on channels 1 and 3 give "label Ch1, Ch3". AccelRmsVsTime reports get no
        /// channel list.
        /// </summary>
        internal string GetSuggestedReportName(ReportDescriptor reportDescriptor)
        {
            string name = App.GetUIString(reportDescriptor.Type.GetResourceKeyID()) + " ";

            var channels = string.Empty;
            if (reportDescriptor.Type != ReportType.AccelRmsVsTime)
            {
                foreach (var series in reportDescriptor.DataSeries)
                {
                    channels += "Ch" + series.Channel.ToString() + ", ";
                }
            }
            // TrimEnd removes the ", " left after the last channel, as well as any other trailing
            // commas or spaces.
            name += channels.TrimEnd(',',' ');
            
            return name;
        }

        public string ReportName
        {
            get { return _ReportName; }
            set
            {
                if (value != _ReportName)
                {
                    _ReportName = value;
                    RaisePropertyChanged("ReportName");
                    // NameEntered is computed from ReportName, so bindings to it must be told that
                    // it may have changed too.
                    RaisePropertyChanged("NameEntered");
                }
            }
        }

        public bool NameEntered
        {
            get
            {
                return !String.IsNullOrEmpty(this.ReportName);
            }
        }

        /// <summary>
        /// SymPro site (currently connected device)
        /// </summary>
        public ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                RaisePropertyChanged("SymPROSite");
            }
        }

        public ICommand SaveCommand
        {
            get { return _SaveCommand ?? (_SaveCommand = new RelayCommand(OnSaveCommand)); }
        }
        public void OnSaveCommand()
        {
            // The descriptor is updated before the save call, so the saved descriptor carries the
            // name the user typed.
            ReportDescriptor.ReportName = ReportName;
            if (SymProAppContext.Instance.OnSaveReportCommand(ReportName, ReportDescriptor))
                SymProAppContext.Instance.CloseModalDialog();
        }

        public ICommand CancelCommand
        {
            get { return _CancelCommand ?? (_CancelCommand = new RelayCommand(OnCancelCommand)); }
        }
        public void OnCancelCommand()
        {
            // Clearing the name makes NameEntered false before the dialog closes.
            ReportName = String.Empty;
            SymProAppContext.Instance.CloseModalDialog();
        }
    }
}
