/*
 * Backs the dialog that lists all tunnel configurations and lets the user add, delete and save
 * them. It builds one TunnelConfigurationViewModel per stored configuration. Saving validates each
 * entry, and only when every entry is valid does it write the whole set as XML to the user
 * settings folder and ask the dialog to close. Whether or not the save succeeded, it then has the
 * app context reload its connection gateways and reload the sites.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Serialization;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Tunnel;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Tunnel
{
    public class TunnelConfigurationsViewModel : BaseViewModel
    {
        private readonly IConfiguration _configuration;
        private Interfaces.IMessageBoxPresenter _messageBoxPresenter;
        private int _selectedTunnelIndex;

        public TunnelConfigurationsViewModel() : this(new Configuration())
        {
        }

        public TunnelConfigurationsViewModel(IConfiguration configuration) : this(configuration, SymProAppContext.Instance)
        {
        }

        public TunnelConfigurationsViewModel(IConfiguration configuration, Interfaces.IMessageBoxPresenter messageBoxPresenter)
        {
            // An empty configuration passed in is replaced with the one from ConfigurationFactory,
            // so the dialog starts from stored settings instead of an empty list.
            if (configuration.TunnelConfigurations.Count == 0)
            {
                var factory = new ConfigurationFactory();
                _configuration = factory.GetConfigurations();
            }
            else
            {
                _configuration = configuration;
            }

            MessageBoxPresenter = messageBoxPresenter;
            TunnelConfigurationViewModels = new ObservableCollection<TunnelConfigurationViewModel>();

            foreach (var config in _configuration.TunnelConfigurations)
            {
                TunnelConfigurationViewModels.Add(new TunnelConfigurationViewModel(config));
            }
        }

        /// <summary>
        /// Falls back to a MessageBoxPresenterPresenter created on first use when none was
        /// supplied.
        /// </summary>
        private Interfaces.IMessageBoxPresenter MessageBoxPresenter
        {
            get => _messageBoxPresenter ?? (_messageBoxPresenter = new AppCode.MessageBoxPresenterPresenter());
            set => _messageBoxPresenter = value;
        }

        public ObservableCollection<TunnelConfigurationViewModel> TunnelConfigurationViewModels { get; set; }

        /// <summary>
        /// Raises a change notification only when the index actually changes.
        /// </summary>
        public int SelectedTunnelIndex
        {
            get { return _selectedTunnelIndex; }
            set
            {
                if (_selectedTunnelIndex != value)
                {
                    _selectedTunnelIndex = value;
                    RaisePropertyChanged(nameof(SelectedTunnelIndex));
                }
            }
        }

        private RelayCommand _saveCommand;
        /// <summary>
        /// The lambda awaits SaveConfigurations, but the command itself returns to the caller
        /// before saving finishes.
        /// </summary>
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(async () => { await SaveConfigurations(); }));

        private RelayCommand _deleteCommand;
        public ICommand DeleteCommand => _deleteCommand ?? (_deleteCommand = new RelayCommand(DeleteConfiguration));

        private RelayCommand _addCommand;
        public ICommand AddCommand => _addCommand ?? (_addCommand = new RelayCommand(AddConfiguration)); 

        public event EventHandler OnRequestClose;

        internal async Task SaveConfigurations()
        {
            // A fresh Configuration is filled from the current view models, so deleted entries
            // drop out of what is saved.
            var configuration = new Configuration();
            var validationErrors = new List<string>();

            foreach (var viewModel in TunnelConfigurationViewModels)
            {
                // Validation also writes each parsed port into its model, so the models added next
                // carry the port the user typed.
                validationErrors.AddRange(viewModel.ValidateConfiguration());
                configuration.TunnelConfigurations.Add(viewModel.TunnelConfiguration);
            }

            if (validationErrors.Count > 0)
            {
                // Joins the messages into an indented list, one per line, under the heading text.
                var message = App.GetUIString("FixErrorsBeforeSaving") + "\r\n\r\n\t" + string.Join("\r\n\t", validationErrors);
                MessageBoxPresenter.ShowMessageBox(message, App.GetUIString("InvalidTunnelConfig"));
            }
            else
            {
                var storagePath = Path.Combine(UserSettings.DefaultPath, "TunnelConfiguration.xml");

                // FileMode.Create overwrites any existing file.
                using (var file = GetStream(storagePath))
                {
                    var xmlFormatter = new XmlSerializer(typeof(Configuration));
                    xmlFormatter.Serialize(file, configuration);
                }

                // Raised only after a successful write; listeners close the dialog.
                OnRequestClose?.Invoke(this, new EventArgs());
            }

            SymProAppContext.Instance.ReloadConnectionGateways();
            await SymProAppContext.Instance.LoadSitesAsync(true);

        }

        /// <summary>
        /// Overridable, so a derived class can supply a stream other than the file.
        /// </summary>
        protected virtual Stream GetStream(string tunnelConfigPath)
        {            
            return new FileStream(tunnelConfigPath, FileMode.Create);
        }

        private void AddConfiguration()
        {
            TunnelConfigurationViewModels.Add(new TunnelConfigurationViewModel());
        }

        private void DeleteConfiguration()
        {
            // Does nothing when no valid row is selected, for example when the index is -1.
            if (SelectedTunnelIndex < 0 || SelectedTunnelIndex >= TunnelConfigurationViewModels.Count)
                return;

            TunnelConfigurationViewModels.RemoveAt(SelectedTunnelIndex);
        }
    }
}
