using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using MessageLogger = Belmeto.LoggerApp.Diagnostics.MessageLogger;
using MessageLogMode = Belmeto.LoggerApp.Diagnostics.MessageLogMode;
using Belmeto.LoggerApp.SymPro;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// Dialog view model that lists the carriers the iPack modem reports, with an
    /// automatic-selection entry always placed first, and saves the chosen one to the modem.
    /// </summary>
    public class SelectCarrierViewModel : BaseViewModel
    {

        #region members

        private Interfaces.ISymPROSite _SymPROSite;
        private RelayCommand<string> _SetCarrier;

        protected readonly IMessageLogger MessageLogger = new MessageLogger(MessageLogMode.LogToEventViewer);

        private ObservableCollection<IPackOperator> _Carriers = new ObservableCollection<IPackOperator>();
        private IPackOperator _SelectedCarrier = null;
        private bool _EnableSelect = true;

        #endregion

        #region constructor

        public SelectCarrierViewModel(Interfaces.ISymPROSite site)
        {
            this.ModalControl = "SelectCarrier";
            this.Title = App.GetUIString("SelectCarrierTitle");
            this.SymPROSite = site;
            // Not awaited, since a constructor cannot await; the carrier scan runs after
            // construction and any SymComException it throws is handled inside InitializeAsync.
            this.InitializeAsync();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Async void so it can be started from the constructor; every exception is caught
        /// here, and IsBusy is cleared in every case by the finally block.
        /// </summary>
        public async void InitializeAsync()
        {
            this.IsBusy = true;
            this.BusyMessage = App.GetUIString("SearchingForCarriers");
            try
            {
                var deviceCarriers = await this.SymPROSite.ConnectedDevices.IPack.QueryIPackAvailableCellularCarriersAsync();
                var carriers = new List<IPackOperator>()
                {
                    new IPackOperator()
                    {
                        // The display name doubles as the marker for automatic selection;
                        // SetCarrierAsync compares against this same resource string, so both
                        // places must use the same key.
                        Name = App.GetUIString(EnumExtensions.GetResourceKeyID(IPackModemBand.NRGCOMAutoBand)),
                        AccessType = MobileAccessType.Auto
                    }
                };
                // AddRange throws if the query returns null; that is caught by the general handler
                // below.
                carriers.AddRange(deviceCarriers);
                this.Carriers = new ObservableCollection<IPackOperator>(carriers);
                // Repeats what the Carriers setter already does, so the automatic entry ends up
                // selected by default.
                this.SelectedCarrier = this.Carriers.First();
            }
            catch (SymComException ex)
            {
                this.MessageLogger.LogException(ex);
                // With no carriers found the select button is disabled but the dialog stays open
                // so the message can be read.
                if (ex.Error == ErrorCodes.UTMDM_NO_OPS_ERR)
                {   //Could not find any available carriers
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("NoCellSignal"), App.GetUIString("ErrorFindingCarriers"));
                    this.EnableSelect = false;
                }
                else if (ex.IsUSBUnpluggedError() || ex.Error == ErrorCodes.SVCMDPR_IPACK_OFF_ERR)
                {   //If not ready, do not give any indication to the user.
                    //Just close the form.
                    SymProAppContext.Instance.CloseModalDialog();
                }
                else if((ex.InnerException as SymComException)?.Error == ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR)
                {   //iPack takes a while (30ish seconds) scanning scanning for a network carrier. Give the user
                    //the option to cancel
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(ex);
                }
            }
            catch (Exception ex)
            {
                this.MessageLogger.LogException(ex);
                SymProAppContext.Instance.ShowMessageBox(ex.Message, App.GetUIString("ErrorFindingCarriers"));
            }
            finally
            {
                this.IsBusy = false;
            }
        }

        #endregion

        #region Properties

        public string ModalControl { get; private set; }
        public string Title { get; private set; }

        public Interfaces.ISymPROSite SymPROSite
        {
            get { return _SymPROSite; }
            set
            {
                _SymPROSite = value;
                this.RaisePropertyChanged("SymPROSite");
            }
        }

        public ObservableCollection<IPackOperator> Carriers
        {
            get { return _Carriers; }
            set
            {
                _Carriers = value;
                this.RaisePropertyChanged("Carriers");
                // Replacing the collection always moves the selection to its first item; an empty
                // collection leaves the previous selection in place.
                if(_Carriers.Count > 0)
                {
                    SelectedCarrier = _Carriers.First();
                }
            }
        }
        public IPackOperator SelectedCarrier
        {
            get { return _SelectedCarrier; }
            set
            {
                _SelectedCarrier = value;
                this.RaisePropertyChanged("SelectedCarrier");
            }
        }

        public bool EnableSelect
        {
            get { return _EnableSelect; }
            set
            {
                _EnableSelect = value;
                this.RaisePropertyChanged("EnableSelect");
            }
        }

        #endregion

        #region Commands
        public ICommand SetCarrierCommand
        {
            get
            {
                return _SetCarrier ??
                    (_SetCarrier = new RelayCommand<string>(async arg => await this.SetCarrierAsync(arg)));
            }
        }

        /// <summary>
        /// The argument is not used; the carrier comes from SelectedCarrier.
        /// </summary>
        private async Task SetCarrierAsync(string carrier)
        {
            try
            {
                // With no selection nothing is sent, but the finally block still sends the status
                // message and closes the dialog.
                if(SelectedCarrier != null)
                {
                    this.IsBusy = true;
                    this.BusyMessage = App.GetUIString("SavingToIPack");
                    //Send the software update window a message so that it can display more than 1 status text.
                    MessengerInstance.Send<string>(App.GetUIString("SavingToIPack"), MessengerType.UpdatingFirmwarePrompt);
                    App.AnalyticsMonitor.TrackFeature("iPack.SetCarrier");
                    // Automatic selection is chosen by name, so a device carrier whose name
                    // matched the localized automatic label would be treated as automatic.
                    if(SelectedCarrier.Name == App.GetUIString(EnumExtensions.GetResourceKeyID(IPackModemBand.NRGCOMAutoBand)))
                    {
                        // Automatic selection goes through the band setter rather than the carrier
                        // setter.
                        await this.SymPROSite.ConnectedDevices.IPack.SetIPackCellularBandAsync(IPackModemBand.NRGCOMAutoBand);
                    }
                    else
                    {
                        await this.SymPROSite.ConnectedDevices.IPack.SetIPackCarrierAsync(this.SelectedCarrier);
                    }
                    
                    
                }
            }
            catch(GppiException gppiEx)
            {
                SymProAppContext.Instance.ShowCommError(gppiEx);
            }
            catch (SymComException symEx)
            {
                // The unplugged or not-ready case closes the dialog quietly, matching the handling
                // during the initial scan.
                if (symEx.IsUSBUnpluggedError() || symEx.Error == ErrorCodes.SVCMDPR_IPACK_OFF_ERR)
                {   //If unplugged device or not ready, do not give any indication to the user.
                    //Just close the form.
                    SymProAppContext.Instance.CloseModalDialog();
                }
                else if ((symEx.InnerException as SymComException)?.Error == ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR)
                {   //iPack takes a while (30ish seconds) scanning scanning for a network carrier. Give the user
                    //the option to cancel
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"), App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else
                {
                    SymProAppContext.Instance.ShowCommError(symEx);
                }
            }
            catch (Exception ex)
            {
                this.MessageLogger.LogException(ex);
                SymProAppContext.Instance.ShowMessageBox(ex.Message, App.GetUIString("ErrorSelectingCarrier"));
            }
            finally
            {
                this.IsBusy = false;
                // Always sent, even after a failure, so the software update window stops waiting
                // and shows the iPack status.
                MessengerInstance.Send<bool>(true, MessengerType.UpdatingIPackFirmware);
                //Always close the window on success or failure. The software updates window has a message box that will display the status of the 
                //iPackFirmwareUpdate. 
                SymProAppContext.Instance.CloseModalDialog();
            }
        }

        #endregion

        #region Event Implementation

        public event EventHandler SelectCarrierClosed;

        internal void RaiseSelectCarrierClosed()
        {
            //Makes a copy of the event to be fired. If another object removes itself from the notify list on this event
            //between the if statement and the handler call causing an exception.
            EventHandler changedEvent = SelectCarrierClosed;

            if (changedEvent != null)
                changedEvent(this, EventArgs.Empty);
        }

        #endregion
    }
}
