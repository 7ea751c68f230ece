/*
 * Wraps one TunnelConfiguration for editing. Name, server address, token and the startup flag
 * write straight through to the model and raise change notifications, while the port is kept as
 * free text. ValidateConfiguration checks the required fields and the token format and returns
 * localized error messages, and the list is empty when the entry is valid. As a side effect, it
 * writes a parsed port back into the model.
 */
using System;
using System.Collections.Generic;
using Belmeto.LoggerApp.SymPro.Tunnel;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Tunnel
{
    public class TunnelConfigurationViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the text as the user typed it; it is copied into TunnelConfiguration.Port only by
        /// ValidateConfiguration.
        /// </summary>
        private string _port;

        public TunnelConfiguration TunnelConfiguration { get; }

        public TunnelConfigurationViewModel() : this(new TunnelConfiguration())
        {
        }

        public TunnelConfigurationViewModel(TunnelConfiguration tunnelConfiguration)
        {
            TunnelConfiguration = tunnelConfiguration;
            // A missing port is shown as null rather than as empty text.
            Port = TunnelConfiguration.Port.HasValue ? TunnelConfiguration.Port.ToString() : null;
        }

        public string Name
        {
            get => TunnelConfiguration.Name;
            set
            {
                TunnelConfiguration.Name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public string ServerAddress
        {
            get => TunnelConfiguration.ServerAddress;
            set
            {
                TunnelConfiguration.ServerAddress = value;
                RaisePropertyChanged(nameof(ServerAddress));
            }
        }

        public string TunnelToken
        {
            get => TunnelConfiguration.TunnelToken;
            set
            {
                TunnelConfiguration.TunnelToken = value;
                RaisePropertyChanged(nameof(TunnelToken));
            }
        }

        public bool ConnectOnStartup
        {
            get => TunnelConfiguration.LaunchOnStartup;
            set
            {
                TunnelConfiguration.LaunchOnStartup = value;
                RaisePropertyChanged(nameof(ConnectOnStartup));
            }
        }

        public string Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged(nameof(Port));
            }
        }

        public IList<string> ValidateConfiguration()
        {
            var errors = new List<string>();

            CheckForNullOrEmpty(Name, "Name", errors);
            CheckForNullOrEmpty(ServerAddress, "ServerAddress", errors);
            CheckForNullOrEmpty(TunnelToken, "TunnelToken", errors);
            // A blank token has already produced the blank-field error above, so the format check
            // runs only on non-empty text.
            if (!string.IsNullOrEmpty(TunnelToken))
            {
                Guid token;
                if (!Guid.TryParse(TunnelToken, out token))
                {
                    errors.Add(App.GetUIStringFormatted("InvalidToken", false, TunnelToken));
                }
            }

            // Clearing the port field removes the port from the model rather than counting as an
            // error.
            if (string.IsNullOrEmpty(Port))
            {
                TunnelConfiguration.Port = null;
            }
            else
            {
                ushort portNumber;
                // Accepts only whole numbers from 0 to 65535. Text such as "70000" or "80a" adds
                // an InvalidPort error and leaves the model's previous port unchanged.
                if (!ushort.TryParse(Port, out portNumber))
                {
                    errors.Add(App.GetUIStringFormatted("InvalidPort", false, Port));
                }
                else
                {
                    TunnelConfiguration.Port = portNumber;
                }
            }

            return errors;
        }

        /// <summary>
        /// Adds a localized MustNotBeBlank message naming the field when the value is null or
        /// empty; whitespace-only text passes.
        /// </summary>
        internal void CheckForNullOrEmpty(string property, string name, IList<string> errors)
        {
            if (string.IsNullOrEmpty(property))
            {
                errors.Add(App.GetUIStringFormatted("MustNotBeBlank", false, name));                
            }
        }
    }
}
