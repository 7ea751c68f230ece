/*
 * Backs a popup that offers to open the most recently connected site. The constructor stores that
 * site and passes it to ValidateIPack on the app context. The read-only properties derive the
 * name, logger presence and iPack presence from it, and fall back to an empty string or false when
 * it is null. The select-site command navigates to the site at most once per instance, guarded by
 * a flag.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf;
using Belmeto.LoggerApp.SymPro;
using System.Threading.Tasks;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels
{
    /// <summary>
    /// ViewModel for the notify popup.
    /// </summary>
    public class NotifyPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Set before the first await and never reset, so later invocations return at once even
        /// when the navigation failed.
        /// </summary>
        private bool _SelectionHandled;

        private ISymPROSite _LastConnected;
        private RelayCommand _SelectSiteCommand;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="lastConnected"></param>
        public NotifyPopupViewModel(ISymPROSite lastConnected)
        {
            // Assigned through the property so that bindings receive a change notification.
            this.LastConnected = lastConnected;

            SymProAppContext.Instance.ValidateIPack(lastConnected);
        }

        /// <summary>
        /// Get/Set LastConnected
        /// </summary>
        public ISymPROSite LastConnected
        {
            get { return _LastConnected; }
            set
            {
                _LastConnected = value;
                this.RaisePropertyChanged("LastConnected");
            }
        }

        /// <summary>
        /// Get the LastConnected DisplayName value.
        /// </summary>
        public string LastConnectedDisplayName
        {
            get
            {
                // A null site yields an empty name instead of a call on null; the two Has
                // properties below answer false in the same case.
                if (this.LastConnected == null)
                    return string.Empty;
                else
                    return this.LastConnected.GetDisplayName();
            }
        }

        /// <summary>
        /// Get the LastConnectedHasLogger value.
        /// </summary>
        public bool LastConnectedHasLogger
        {
            get
            {
                if (this.LastConnected == null)
                    return false;
                else
                    return this.LastConnected.HasLogger();
            }
        }

        /// <summary>
        /// Get the LastConnectedHasIPack value.
        /// </summary>
        public bool LastConnectedHasIPack
        {
            get
            {
                if (this.LastConnected == null)
                    return false;
                else
                    return this.LastConnected.HasIPack();
            }
        }

        /// <summary>
        /// Select site command.
        /// </summary>
        public ICommand SelectSiteCommand
        {
            get
            {
                if (_SelectSiteCommand == null)
                {
                    // Created on first access only. The async lambda lets RelayCommand start the
                    // navigation without the caller waiting for it.
                    _SelectSiteCommand = new RelayCommand(async () =>
                    {
                        await OnSelectSiteAsync();
                    });
                }

                return _SelectSiteCommand;
            }
        }

        /// <summary>
        /// Select a site from the "Recent Connection" popup. Theory is the popup is shown quickly after the logger is
        /// connected.
        /// </summary>
        public async Task OnSelectSiteAsync()
        {
            if (this._SelectionHandled)
                return;

            // The flag is set synchronously, before awaiting, so a second click that arrives while
            // navigation is still pending is also ignored.
            this._SelectionHandled = true;

            try
            {
                // Navigate to the site.
                await SymProAppContext.Instance.NavigateToSiteAsync(LastConnected);
            }
            catch (GppiException ex)
            {
                // Both communication exception types go to the same error display; any other
                // exception propagates out of this method.
                SymProAppContext.Instance.ShowCommError(ex);
            }
            catch (SymComException ex)
            {
                SymProAppContext.Instance.ShowCommError(ex);
            }
        }
    }
}
