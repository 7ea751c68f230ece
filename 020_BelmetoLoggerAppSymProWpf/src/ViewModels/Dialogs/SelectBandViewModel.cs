/*
 * Backs the dialog that chooses the cellular band of the connected iPack. The constructor picks a
 * fixed list of bands from the iPack model, or else from its modem type. Each band is stored under
 * its localized display name, and the band whose name matches the device's current band is
 * preselected. SetBandCommand writes the selected band to the device in the background while a
 * busy overlay is shown. Communication errors are mapped to specific messages, and the dialog
 * closes either on success or when the device is gone. Success also raises BandSelected.
 */
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Logger.Communication.SymphoniePro.Constants;
using GalaSoft.MvvmLight.Command;

using Belmeto.LoggerApp.Diagnostics;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class SelectBandViewModel : BaseViewModel
    {
        protected readonly IMessageLogger MessageLogger = new MessageLogger(MessageLogMode.Logger);

        #region Fields

        private ISymPROSite _SymPROSite;
        /// <summary>
        /// Keys are localized display names and values are the band enums, so the selection can be
        /// matched against the display name reported by the device.
        /// </summary>
        private ObservableDictionary<string, IPackModemBand> _Bands = new ObservableDictionary<string, IPackModemBand>();
        private KeyValuePair<string, IPackModemBand> _SelectedBand;
        private RelayCommand<IPackModemBand> _SetBand;

        #endregion

        #region Constructors

        /// <summary>
        /// Exact model matches are checked first; the modem type is only consulted when none of
        /// them matches. Any other device gets the default list.
        /// </summary>
        public SelectBandViewModel(ISymPROSite site)
        {
            ModalControl = "SelectBand";
            Title = App.GetUIString("SelectBandTitle");
            SymPROSite = site;

            if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.IPackGpsLteDual)
            {
                Bands.Add(App.GetUIString(IPackModemBand.LteB4.GetResourceKeyID()), IPackModemBand.LteB4);
                Bands.Add(App.GetUIString(IPackModemBand.LteB13.GetResourceKeyID()), IPackModemBand.LteB13);
                Bands.Add(App.GetUIString(IPackModemBand.LteB17.GetResourceKeyID()), IPackModemBand.LteB17);
                Bands.Add(App.GetUIString(IPackModemBand.LteBorB.GetResourceKeyID()), IPackModemBand.LteBorB);
                Bands.Add(App.GetUIString(IPackModemBand.LteB30.GetResourceKeyID()), IPackModemBand.LteB30);
                Bands.Add(App.GetUIString(IPackModemBand.TddB46.GetResourceKeyID()), IPackModemBand.TddB46);
                Bands.Add(App.GetUIString(IPackModemBand.TddB42.GetResourceKeyID()), IPackModemBand.TddB42);
                Bands.Add(App.GetUIString(IPackModemBand.TddB48Atl2v1.GetResourceKeyID()), IPackModemBand.TddB48Atl2v1);
                Bands.Add(App.GetUIString(IPackModemBand.LteB66GSync.GetResourceKeyID()), IPackModemBand.LteB66GSync);
                Bands.Add(App.GetUIString(IPackModemBand.LteB12.GetResourceKeyID()), IPackModemBand.LteB12);
                Bands.Add(App.GetUIString(IPackModemBand.LteBcaorBB.GetResourceKeyID()), IPackModemBand.LteBcaorBB);
                Bands.Add(App.GetUIString(IPackModemBand.LteB8.GetResourceKeyID()), IPackModemBand.LteB8);
                Bands.Add(App.GetUIString(IPackModemBand.LteB2.GetResourceKeyID()), IPackModemBand.LteB2);
            }
            else if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.IPackGpsLte3GCat1Cdc ||
                     SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.iPackGpsLteTdd)
            {
                // Called for both the Cat1Cdc model and the TDD model; they share one band list.
                LoadBandsForIPackGpsLteTddOrIPackGpsLteG();
            }
            else if (SymPROSite.ConnectedDevices.IPack.Descriptor.Model == IPackModel.iPackGpsLteAtt)
            {
                LoadBandsForIPackGpsLteAtt();
            }
            else if (SymPROSite.ConnectedDevices.IPack.Descriptor.ModemType == Belmeto.Logger.Communication.SymphoniePro.Constants.Enums.ModemTypes.IPackLte)
            {
                Bands.Add(App.GetUIString(IPackModemBand.LteB4.GetResourceKeyID()), IPackModemBand.LteB4);
                Bands.Add(App.GetUIString(IPackModemBand.LteB13.GetResourceKeyID()), IPackModemBand.LteB13);
                Bands.Add(App.GetUIString(IPackModemBand.LteB17.GetResourceKeyID()), IPackModemBand.LteB17);
                Bands.Add(App.GetUIString(IPackModemBand.LteBorB.GetResourceKeyID()), IPackModemBand.LteBorB);
                Bands.Add(App.GetUIString(IPackModemBand.LteB30.GetResourceKeyID()), IPackModemBand.LteB30);
            }
            else
            {
                Bands.Add(App.GetUIString(IPackModemBand.LteB4.GetResourceKeyID()), IPackModemBand.LteB4);
                Bands.Add(App.GetUIString(IPackModemBand.LteB3.GetResourceKeyID()), IPackModemBand.LteB3);
                Bands.Add(App.GetUIString(IPackModemBand.Cat1B4.GetResourceKeyID()), IPackModemBand.Cat1B4);
                Bands.Add(App.GetUIString(IPackModemBand.Cat1B3.GetResourceKeyID()), IPackModemBand.Cat1B3);
                Bands.Add(App.GetUIString(IPackModemBand.LteB5.GetResourceKeyID()), IPackModemBand.LteB5);
                Bands.Add(App.GetUIString(IPackModemBand.LteB17.GetResourceKeyID()), IPackModemBand.LteB17);
                Bands.Add(App.GetUIString(IPackModemBand.LteBorB.GetResourceKeyID()), IPackModemBand.LteBorB);
                Bands.Add(App.GetUIString(IPackModemBand.LteB30.GetResourceKeyID()), IPackModemBand.LteB30);
            }
            // The match compares the localized name with the device's CellularBand string. With no
            // match, FirstOrDefault yields a default pair with a null key. The Add calls above
            // bypass the Bands setter, so the first entry is not selected automatically.
            SelectedBand = Bands.FirstOrDefault(b => b.Key == site.ConnectedDevices.IPack.Descriptor.CellularBand);
        }

        private void LoadBandsForIPackGpsLteTddOrIPackGpsLteG()
        {
	        List<IPackModemBand> bands = new List<IPackModemBand>
	        {
		        IPackModemBand.LteB4,          IPackModemBand.Cat1B30,  IPackModemBand.Cat1B29,
		        IPackModemBand.Cat1B26,        IPackModemBand.Cat1B25,  IPackModemBand.Cat1B24,
		        IPackModemBand.Cat1B27,        IPackModemBand.Cat1B28,  IPackModemBand.Cat1B14,
		        IPackModemBand.Cat1B18,        IPackModemBand.Cat1B13,  IPackModemBand.Cat1B3,
		        IPackModemBand.Cat1B4
	        };
	        foreach (var band in bands)
		        Bands.Add(App.GetUIString(band.GetResourceKeyID()), band);
        }

        private void LoadBandsForIPackGpsLteAtt()
        {
	        // This model offers only LteB4.
	        List<IPackModemBand> bands = new List<IPackModemBand>();
	        bands.Add(IPackModemBand.LteB4);
	        foreach (var band in bands)
		        Bands.Add(App.GetUIString(band.GetResourceKeyID()), band);
        }

		#endregion

		#region properties

		/// <summary>
		/// Name of the control to be displayed within ModelDialogControl on AppContext
		/// </summary>
		public string ModalControl { get; private set; }

        public string Title { get; private set; }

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

        /// <summary>
        /// Collection of bands supported by the IPack
        /// </summary>
        public ObservableDictionary<string, IPackModemBand> Bands
        {
            // Replacing the whole dictionary selects its first entry when it is not empty; adding
            // entries to the existing dictionary does not.
            get { return _Bands; }
            set
            {
                _Bands = value;
                RaisePropertyChanged("Bands");

                if (_Bands.Count > 0)
                    SelectedBand = _Bands.First();
            }
        }

        /// <summary>
        /// Currently selected cellular band
        /// </summary>
        public KeyValuePair<string, IPackModemBand> SelectedBand
        {
            get { return _SelectedBand; }
            set
            {
                _SelectedBand = value;
                RaisePropertyChanged("SelectedBand");
            }
        }

        #endregion 

        #region Commands

        public ICommand SetBandCommand
        {
            get
            {
                // The async lambda lets the command return while the device call runs. The band
                // sent to the device is SelectedBand.Value.
                return _SetBand ?? (_SetBand = new RelayCommand<IPackModemBand>(async arg => await SetBandAsync(arg)));
            }
        }

        private async Task SetBandAsync(IPackModemBand band)
        {
            // Set only after the device call succeeds, so that the finally block closes the dialog
            // on success alone.
            var bandSet = false;
            try
            {

                // The busy state and overlay are set before the awaited call, and the finally
                // block clears them on every exit path, including the early return below.
                IsBusy = true;
                BusyMessage = App.GetUIString("SaveToiPack");
                MessengerInstance.Send(App.GetUIString("SavingToIPack"), MessengerType.Overlay);
                App.AnalyticsMonitor.TrackFeature("iPack.SetBand");

                await SymPROSite.ConnectedDevices.IPack.SetIPackCellularBandAsync(SelectedBand.Value);
                bandSet = true;
                // Raised before the finally block closes the dialog, so handlers run while the
                // dialog is still open.
                RaiseBandSelected();
            }
            catch (Belmeto.Logger.Communication.SymphoniePro.SymComException err)
            {
                MessageLogger.LogException(err);
                // If the USB link is lost or the iPack is off, the dialog closes without a
                // message. The finally block still clears the busy state, and bandSet stays false,
                // so the dialog is not closed a second time.
                if (err.IsUSBUnpluggedError() || err.Error == ErrorCodes.SVCMDPR_IPACK_OFF_ERR)
                {
                    // Device is gone, unplugged error. Turn off busy popup and close this dialog.
                    SymProAppContext.Instance.CloseModalDialog();
                    return;
                }
                // The inner exception is checked only when it is a SymComException.
                if ((err.InnerException as Belmeto.Logger.Communication.SymphoniePro.SymComException)?.Error == ErrorCodes.SRVIPACK_RSP_TIMEOUT_ERR)
                {
                    // This is SymPro's generic timeout exception, which occurs if it has trouble communicating
                    // with the iPack while trying to set the band
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackTimeoutMsg"),
                                                             App.GetUIString("IPackTimeoutMsgTitle"));
                }
                else if (err.Error == ErrorCodes.UTMDM_NOT_OK_ERR || ((err.InnerException as Belmeto.Logger.Communication.SymphoniePro.SymComException)?.Error == ErrorCodes.UTMDM_NOT_OK_ERR))
                {
                    SymProAppContext.Instance.ShowMessageBox(App.GetUIString("IPackBandUnavailableMsg"),
                                                             App.GetUIString("IPackBandUnavailableTitle"));
                }
                else
                {
                    // Every other communication error gets the generic error display.
                    SymProAppContext.Instance.ShowCommError(err);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs after both success and failure, so the overlay never stays up.
                IsBusy = false;
                MessengerInstance.Send<bool>(true, MessengerType.ClearOverlay);
                if (bandSet)
                {
                    SymProAppContext.Instance.CloseModalDialog();
                }
            }
        }

		#endregion

		#region events

		public event EventHandler BandSelected;
		/// <summary>
		/// Handlers run synchronously with this view model as sender. With no subscribers, nothing
		/// happens.
		/// </summary>
		internal void RaiseBandSelected()
		{
			if (BandSelected != null)
				BandSelected(this, EventArgs.Empty);
		}
		#endregion
	}
}
