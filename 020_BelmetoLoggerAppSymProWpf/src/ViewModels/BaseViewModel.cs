/*
 * Adds a busy indicator, loading events and a shared help command to MvvmLight's ViewModelBase.
 * OnLoading and OnLoadingComplete are used as a pair around long work. They set IsBusy and
 * BusyMessage and raise Loading and LoadingComplete for listeners.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Wpf.Models;


namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    public class BaseViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Read from UI resources when the instance is created; OnLoading replaces it with the
        /// caller's message.
        /// </summary>
        private string _busyMessage = App.GetUIString("Busy");
        private bool _isBusy;

        #endregion

        #region Delegates

        public delegate void LoadingHandler(object sender, string loadingMessage, EventArgs e);

        #endregion
        #region Events

        public event LoadingHandler Loading;

        public event EventHandler LoadingComplete;

        #endregion


        #region Properties

        public bool IsBusy
        {
            get { return _isBusy; }

            set
            {
                // Notifies only on a real change, so repeated OnLoading calls do not re-raise
                // IsBusy.
                if (value != _isBusy)
                {
                    _isBusy = value;
                    RaisePropertyChanged("IsBusy");
                }
            }
        }

        public string BusyMessage
        {
            get { return _busyMessage; }
            set
            {
                _busyMessage = value;
                RaisePropertyChanged("BusyMessage");
            }
        }

        public void OnLoading(string loadingMessage)
        {
            // Sets the busy state and message before raising Loading, so handlers already see the
            // new values.
            IsBusy = true;
            BusyMessage = loadingMessage;
            Loading?.Invoke(this, loadingMessage, EventArgs.Empty);
        }

        public void OnLoadingComplete()
        {
            // Raised while IsBusy is still true; the flag is cleared only after the handlers have
            // run.
            LoadingComplete?.Invoke(this, EventArgs.Empty);
            IsBusy = false;
        }

        #endregion

        #region Methods
        public virtual void Uninitialize()
        {
            // Cleanup is MvvmLight's teardown hook; overrides of this method should call base.
            Cleanup();
        }
        #endregion

        private RelayCommand<object> _helpClickCommand;

        public ICommand HelpClickCommand
        {
            get
            {
                // Created once and reused, so every binding gets the same command instance.
                if (_helpClickCommand != null) return _helpClickCommand;

                _helpClickCommand = new RelayCommand<object>(SymProAppContext.OnHelpClickCommand);

                return _helpClickCommand;
            }
        }
    }
}
