/*
 * Backs the modal prompt for a T60 sensor serial number. The view binds SerialNumber, and the OK
 * command receives the owning Window and closes it. ModalControl names the dialog and Title gives
 * its heading; neither changes after construction.
 */
using GalaSoft.MvvmLight.Command;
using System.Windows;
using System.Windows.Input;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.Logger.Communication;
using System.Web;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class T60SerialNumberPromptViewModel : BaseViewModel
    {

        #region Private
        private string _SerialNumber;
        private RelayCommand _ShowDetails;
        private RelayCommand<Window> _OK;
        #endregion

        #region Public Read-Only Properties
        public string ModalControl { get; }
        public string Title { get; }
        #endregion

        #region Public Constructor
        public T60SerialNumberPromptViewModel()
        {
            this.ModalControl = "T60SerialNumberPrompt";
            this.Title = "BELMETO T60 Sensor Serial Number";
        }
        #endregion

        #region Public Properties
        public string SerialNumber
        {
            get { return _SerialNumber; }
            set 
            {
                // Notification is raised only on a real change, so assigning the same string again
                // does not fire PropertyChanged.
                if (_SerialNumber != value)
                {
                    _SerialNumber = value;
                    this.RaisePropertyChanged("SerialNumber");
                }
            }
        }
        #endregion

        #region Commands
        public ICommand ShowDetails
        {
            get
            {
                // The command is created on first read and then reused, so every binding gets the
                // same instance.
                if (_ShowDetails != null)
                    return _ShowDetails;

                this._ShowDetails = new RelayCommand(this.OnShowDetails);
                return this._ShowDetails;
            }
        }

        public void OnShowDetails()
        {

        }

        public ICommand OK
        {
            get
            {
                if (_OK != null)
                    return _OK;

                this._OK = new RelayCommand<Window>(this.OnOk);
                return this._OK;
            }
        }

        /// <summary>
        /// Any exception thrown while closing is caught here and reported with a generic message
        /// box, so it does not reach the command caller.
        /// </summary>
        public void OnOk(Window window)
        {
            try
            {
                this.CloseWindow(window);
            }
            catch
            {
                SymProAppContext.Instance.ShowMessageBox("Error closing window.");
            }
        }

        private void CloseWindow(Window window)
        {
            // A null command parameter, for example when the view passes no window, makes OK do
            // nothing.
            if(window != null)
            {
                window.Close();
            }
        }
        #endregion
    }
}
