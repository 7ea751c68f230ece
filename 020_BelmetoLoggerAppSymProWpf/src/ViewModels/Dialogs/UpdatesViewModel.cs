/*
 * Exposes the application's software update list to a dialog and lets the user query it again.
 * Updates is taken from App.SoftwareUpdates at construction, and a refresh also tells the main
 * view model to raise SoftwareUpdates.
 */
using Belmeto.LoggerApp.SymPro.Models.VersionUpdates;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class UpdatesViewModel : BaseViewModel
    {
        #region Public Fields

        private RelayCommand _RefreshUpdatesCommand;

        #endregion

        #region Public Properties

        public string Title { get; private set; }

        public Updates Updates { get; private set; }

        #endregion

        #region Constructor

        public UpdatesViewModel()
        {
            this.Updates = App.SoftwareUpdates;
        }

        #endregion

        #region Protected Methods

        protected virtual void OnPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }

        #endregion

        #region Commands

        public ICommand RefreshUpdatesComamnd
        {
            get
            {
                // Created on first read and reused; the async lambda starts the refresh without
                // the command caller awaiting it.
                return _RefreshUpdatesCommand ??
                    (_RefreshUpdatesCommand = new RelayCommand(async () => await this.OnRefreshUpdatesCommand()));
            }
        }

        /// <summary>
        /// A refresh is not started while any update item reports IsDownloading. After the query,
        /// the main view model raises SoftwareUpdates so its bindings read the list again.
        /// </summary>
        public async Task OnRefreshUpdatesCommand()
        {
            //Make sure we are not already querying for updates.
            if(!this.Updates.UpdateItems.Any(u => u.IsDownloading))
            {
                await this.Updates.QueryUpdatesAsync();
                App.MainVM.RaisePropertyChanged("SoftwareUpdates");
            }
        }

        #endregion
    }
}
