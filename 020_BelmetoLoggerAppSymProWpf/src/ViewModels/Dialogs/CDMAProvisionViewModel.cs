/*
 * Holds the state behind a CDMA provisioning dialog. The constructor stores the site, seeds the
 * log text, and fixes the dialog's modal-control key and localized title. The site and log setters
 * raise change notifications so bound views refresh.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;
using GalaSoft.MvvmLight;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class CDMAProvisionViewModel : BaseViewModel
    {
        ISymPROSite _SypPROSite;
        string _ProvisionLog;

        public CDMAProvisionViewModel(ISymPROSite site)
        {
            SymPROSite = site;
            ProvisionLog = "Testing....";
            // ModalControl and Title have private setters, so these constructor values are the
            // only ones they take.
            this.ModalControl = "CDMAProvision";
            this.Title = App.GetUIString("CDMAProvision");
        }

        public string ModalControl { get; private set; }

        public string Title { get; private set; }

        public ISymPROSite SymPROSite
        {
            get { return _SypPROSite; }
            set
            {
                _SypPROSite = value;
                this.RaisePropertyChanged("SymPROSite");
            }
        }

        public string ProvisionLog
        {
            get { return _ProvisionLog; }
            set
            {
                _ProvisionLog = value;
                this.RaisePropertyChanged("ProvisionLog");
            }
        }
    }
}
