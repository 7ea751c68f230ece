/*
 * Holds the editable network, modem and Modbus settings of an IPack device for a WPF view, and
 * decides which of those fields the view shows or enables. Each setting is an InstrumentSetting
 * with a CurrentValue and an OldValue: Reset copies OldValue back, Saved copies CurrentValue
 * forward, and UpdateIsIPackDirty rolls the settings' IsDirty flags up into four group flags and
 * IPackIsDirty, which it broadcasts on the messenger. InitializeControls reads the descriptor's
 * model, offline mode, advanced mode and connection type, and from them sets the Show and Enable
 * flags. Changing CurrentIPackModel writes the model to the descriptor, then calls Reset and then
 * InitializeControls. Edits are tracked only after the Set...Handlers methods have run, and
 * IsSiteViewMode must already be false when SetIPackNetworkSettingsHandlers runs if model changes
 * are to be tracked.
 */
namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Command;

    using Belmeto.LoggerApp.Diagnostics;
    using Belmeto.LoggerApp.SymPro.AppCode;
    using Belmeto.LoggerApp.SymPro.Interfaces;
    using Belmeto.LoggerApp.SymPro.Models;
    using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
    using Belmeto.LoggerApp.SymPro.Wpf.Models;
    using Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device;
    using Belmeto.SymProCommon;

    using Telerik.Windows.Data;

    /// <summary>
    /// Base view model for IPack settings. The constructor subscribes to advanced-mode messages,
    /// Uninitialize removes that subscription, and derived classes can override Initialize.
    /// </summary>
    public class BaseIPackViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for Modbus. The constructor fills it, and Reset, Saved and the Modbus
        /// handler methods dereference it directly, so it has to stay non-null.
        /// </summary>
        private BaseModbusViewModel _Modbus;

        /// <summary>
        /// Read by InitializeControls, Reset and the Modbus toggle to choose between offline
        /// defaults and behaviour that depends on the connected device.
        /// </summary>
        private bool _IsOfflineMode;

        /// <summary>
        /// Derived rather than set by the view. SetIsOnlineModeAndNetworkControlsEnabled keeps it
        /// equal to "not offline and EnableNetworkControls".
        /// </summary>
        private bool _IsOnlineModeAndNetworkControlsEnabled;

        /// <summary>
        /// Stored flag that InitializeControls sets true only for the three access models. Unlike
        /// IsIPackAccessWithModem, it is not recomputed from the live descriptor on each read.
        /// </summary>
        private bool _IsIPackAccess;

        private ISymPROSite _SymPROSite;

        /// <summary>
        /// Last model applied through the CurrentIPackModel setter. It holds the enum's default
        /// value until that setter first runs with a different model.
        /// </summary>
        private Belmeto.SymProCommon.Enums.IPackModel _CurrentIPackModel;

        private bool _ShowCarrierAndBands;

        /// <summary>
        /// InitializeControls sets this to true by default and hides it for the access models and
        /// IPackProA202Rev0.
        /// </summary>
        private bool _ShowModemStatusControls;

        private bool _IPackAdvancedMode;

        /// <summary>
        /// Backing field for EnableIPackStatusCommands. InitializeControls clears it and sets it
        /// again only for the two carrier-and-bands model groups.
        /// </summary>
        private bool _ipackStatusCommandsEnabled;

        /// <summary>
        /// Visibility flags for the modem fields. InitializeControls resets them to a default
        /// layout and then lets the model switch adjust them.
        /// </summary>
        private bool _ShowISPUsername;

        private bool _ShowISPPassword;

        private bool _ShowGSMAPN;

        private bool _ShowPin;

        private bool _ShowDialString;

        private bool _ShowDHCP;

        private bool _ShowModemID;

        private bool _ShowCDMAProvision;

        /// <summary>
        /// Only ever set to true, inside InitializeControls. Nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool _isIPackAccessOrGpsOnlineMode;

        /// <summary>
        /// Roll-up of the four group dirty flags below. UpdateIsIPackDirty writes it last.
        /// </summary>
        private bool _IPackIsDirty;

        /// <summary>
        /// The group dirty flags are written together by UpdateIsIPackDirty, and each one is
        /// recomputed from scratch on every call rather than accumulated.
        /// </summary>
        private bool _IPackNetworkIsDirty;

        private bool _IPackGsmNetworkIsDirty;

        private bool _IPackModbusSecurityIsDirty;

        private bool _IPackModbusConfigIsDirty;

        #region Private Fields

        /// <summary>
        /// Created once per instance with MessageLogMode.None and exposed to derived classes.
        /// </summary>
        protected readonly Belmeto.SymProCommon.Interfaces.IMessageLogger MessageLogger =
            new MessageLogger(MessageLogMode.None);

        /// <summary>
        /// Starts true, which keeps SelectedIPackModel out of both the handler wiring and the
        /// network dirty flag until a caller sets it to false.
        /// </summary>
        private bool _IsSiteViewMode = true;

        #region *** IPack Properties ***

        /// <summary>
        /// Replaced in the constructor by the result of GetIPackModelList. The empty list only
        /// covers the time before that call.
        /// </summary>
        private List<EnumMemberCultureViewModel> _IPackModelList = new List<EnumMemberCultureViewModel>();

        /// <summary>
        /// Starts true. InitializeControls overwrites it at its end whenever an IPack is present.
        /// </summary>
        private bool _enableNetworkControls = true;

        /// <summary>
        /// Each InstrumentSetting field starts as a fresh instance, so the getters return null only
        /// if a caller assigns null through a setter.
        /// </summary>
        private InstrumentSetting _SelectedIPackModel = new InstrumentSetting();

        private InstrumentSetting _IspUsername = new InstrumentSetting();

        private InstrumentSetting _IspPassword = new InstrumentSetting();

        private InstrumentSetting _GsmApn = new InstrumentSetting();

        private InstrumentSetting _Pin = new InstrumentSetting();

        private InstrumentSetting _DialString = new InstrumentSetting();

        private InstrumentSetting _IPAddress = new InstrumentSetting();

        private InstrumentSetting _PrimaryDNSServer = new InstrumentSetting();

        private InstrumentSetting _SecondaryDNSServer = new InstrumentSetting();

        private InstrumentSetting _Gateway = new InstrumentSetting();

        private InstrumentSetting _SubnetMask = new InstrumentSetting();

        private InstrumentSetting _EnableDHCP = new InstrumentSetting();

        private InstrumentSetting _BGAN = new InstrumentSetting();
        #endregion

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Registers for advanced-mode messages under the AdvancedModeChange token, builds the
        /// model list, then creates the Modbus view model. No InstrumentSetting handlers are wired
        /// here; the Set...Handlers methods do that.
        /// </summary>
        public BaseIPackViewModel()
        {
            // Uninitialize unregisters with the same message type, token and handler.
            this.MessengerInstance.Register<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                HandleAdvancedModeChange);

            this.IPackModelList = this.GetIPackModelList();

            // Reset, Saved and the handler methods all reach into this object's settings, so it
            // must exist before any of them runs.
            this.Modbus = new BaseModbusViewModel();
        }

        #endregion

        /// <summary>
        /// Builds the model choices for the view. It keeps 13 models from the enum's data source,
        /// sorts them by DisplayName and passes the sequence to Utilities.Generate. Because sorting
        /// is by display text, the order follows the shown names rather than the enum values.
        /// </summary>
        internal List<EnumMemberCultureViewModel> GetIPackModelList()
        {
            return AppCode.Utilities.Generate(
                EnumDataSource.FromType<Belmeto.SymProCommon.Enums.IPackModel>()
                    .Where(
                        x =>
                        {
                            // Value holds the enum member, and the cast recovers it so it can be
                            // compared.
                            var model = (Belmeto.SymProCommon.Enums.IPackModel)x.Value;
                            // Models not named here, such as LVCDMA, LVLTE, LS300P3G or Satellite,
                            // are left out of the list, even though InitializeControls and Reset
                            // have cases for some of them.
                            return model == Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS
                                || model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessCdma
                                || model == Belmeto.SymProCommon.Enums.IPackModel.IPackA201Rev0
                                || model == Belmeto.SymProCommon.Enums.IPackModel.C6
                                || model == Belmeto.SymProCommon.Enums.IPackModel.C6z
                                || model == Belmeto.SymProCommon.Enums.IPackModel.LS300P4G
                                || model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessLs300
                                || model == Belmeto.SymProCommon.Enums.IPackModel.LS300P1
                                || model == Belmeto.SymProCommon.Enums.IPackModel.IPackProA202Rev0
                                || model == Belmeto.SymProCommon.Enums.IPackModel.LS300T3G
                                || model == Belmeto.SymProCommon.Enums.IPackModel.LVLTEB2
                                || model == Belmeto.SymProCommon.Enums.IPackModel.LS300T4G
                                || model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessPro;
                        })
                    .OrderBy(x => x.DisplayName));
        }

        #region *** Public Properties ***

        /// <summary>
        /// Checked by Reset. When true, offline default dial strings are not filled in.
        /// </summary>
        public bool LgrFileLoaded { get; set; }

        /// <summary>
        /// InitializeControls clears it, and nothing in this class sets it true. It raises no
        /// change notification.
        /// </summary>
        public bool IsIPackACCESSOnlineMode { get; set; }

        /// <summary>
        /// Setting Modbus replaces the object whose settings Reset, Saved and the handler methods
        /// use. Handlers wired to the old object stay attached to it, so SetModbusConfigHandlers
        /// and SetModbusSecurityHandlers need to run again for the new one.
        /// </summary>
        public BaseModbusViewModel Modbus
        {
            get
            {
                return this._Modbus;
            }

            set
            {
                this._Modbus = value;
                this.RaisePropertyChanged("Modbus");
            }
        }

        /// <summary>
        /// Set this before calling SetIPackNetworkSettingsHandlers. That method reads it once when
        /// wiring handlers, while UpdateIsIPackDirty reads it on every call.
        /// </summary>
        public bool IsSiteViewMode
        {
            get
            {
                return this._IsSiteViewMode;
            }

            set
            {
                this._IsSiteViewMode = value;
                this.RaisePropertyChanged("IsSiteViewMode");
            }
        }

        /// <summary>
        /// Each set also recomputes IsOnlineModeAndNetworkControlsEnabled. It does not re-run
        /// InitializeControls, so the Show flags keep their last values until that method is
        /// called.
        /// </summary>
        public bool IsOfflineMode
        {
            get
            {
                return this._IsOfflineMode;
            }

            set
            {
                this._IsOfflineMode = value;
                this.RaisePropertyChanged("IsOfflineMode");
                this.SetIsOnlineModeAndNetworkControlsEnabled();
            }
        }

        /// <summary>
        /// When online and network controls are disabled, this sets
        /// IsOnlineModeAndNetworkControlsEnabled to false.
        /// </summary>
        private void SetIsOnlineModeAndNetworkControlsEnabled()
        {
            // Offline takes precedence: offline with EnableNetworkControls true still yields
            // false. When online, the result simply copies EnableNetworkControls.
            if (this.IsOfflineMode)
            {
                this.IsOnlineModeAndNetworkControlsEnabled = false;
                return;
            }

            if (this.EnableNetworkControls)
            {
                this.IsOnlineModeAndNetworkControlsEnabled = true;
            }
            else
            {
                this.IsOnlineModeAndNetworkControlsEnabled = false;
            }

        }

        /// <summary>
        /// Raises a change even when assigned its current value, which
        /// SetIsOnlineModeAndNetworkControlsEnabled does on every call.
        /// </summary>
        public bool IsOnlineModeAndNetworkControlsEnabled
        {
            get
            {
                return this._IsOnlineModeAndNetworkControlsEnabled;
            }

            set
            {
                this._IsOnlineModeAndNetworkControlsEnabled = value;
                this.RaisePropertyChanged("IsOnlineModeAndNetworkControlsEnabled");
            }
        }

        /// <summary>
        /// Set by InitializeControls and read by ShowNetworkSettings and ShowDnsFields.
        /// </summary>
        public bool IsIPackAccess
        {
            get
            {
                return this._IsIPackAccess;
            }

            set
            {
                this._IsIPackAccess = value;
                this.RaisePropertyChanged("IsIPackAccess");
            }
        }

        /// <summary>
        /// Computed on each read from the connected device's descriptor, not from
        /// CurrentIPackModel. With no site or no IPack it is false. In this class only
        /// UpdateIsIPackDirty raises its change notification.
        /// </summary>
        public bool IsIPackAccessWithModem
        {
            get
            {
                if (this.SymPROSite == null)
                {
                    return false;
                }

                // Only IpAccessCdma and IPackA201Rev0 count as access models with a modem. Plain
                // iPackACCESS does not.
                if (this.SymPROSite.HasIPack() && IsModelAccessWithModem(this.SymPROSite.ConnectedDevices.IPack.Descriptor.Model))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Example: IpAccessCdma gives true and plain iPackACCESS gives false.
        /// </summary>
        public static bool IsModelAccessWithModem(Belmeto.SymProCommon.Enums.IPackModel model)
        {
            return (model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessCdma) || (model == Belmeto.SymProCommon.Enums.IPackModel.IPackA201Rev0);
        }

        /// <summary>
        /// Adds plain iPackACCESS to the two modem models, so it is true for exactly the three
        /// models that InitializeControls treats as access models.
        /// </summary>
        public static bool IsModelAccess(Belmeto.SymProCommon.Enums.IPackModel model)
        {
            return model == Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS || IsModelAccessWithModem(model);
        }

        /// <summary>
        /// Assigning the same reference raises nothing. Assigning a new site does not re-run
        /// InitializeControls or Reset.
        /// </summary>
        public ISymPROSite SymPROSite
        {
            get
            {
                return this._SymPROSite;
            }

            set
            {
                if (value != this._SymPROSite)
                {
                    this._SymPROSite = value;
                    this.RaisePropertyChanged("SymPROSite");
                }
            }
        }

        /// <summary>
        /// Returns the live descriptor object, so setting its Model (as CurrentIPackModel does)
        /// changes the connected device's descriptor. Returns null when there is no site or no
        /// IPack, and raises no change notification of its own.
        /// </summary>
        public IPackDescriptor IPack
        {
            get
            {
                if (this.SymPROSite != null && this.SymPROSite.HasIPack())
                {
                    return this.SymPROSite.ConnectedDevices.IPack.Descriptor;
                }

                return null;
            }
        }

        public List<EnumMemberCultureViewModel> Languages { get; set; }

        public List<EnumMemberCultureViewModel> IPackModelList
        {
            get
            {
                return this._IPackModelList;
            }

            set
            {
                this._IPackModelList = value;
                this.RaisePropertyChanged("IPackModelList");
            }
        }

        public Belmeto.SymProCommon.Enums.IPackModel CurrentIPackModel
        {
            get
            {
                return this._CurrentIPackModel;
            }

            set
            {
                // Skips everything when the model is unchanged. ModelIsIPackDirty calls this
                // setter on every property change of SelectedIPackModel, so repeated calls with
                // the same model are common.
                if (this._CurrentIPackModel != value)
                {
                    this._CurrentIPackModel = value;
                    this.RaisePropertyChanged("CurrentIPackModel");

                    // Written before Reset and InitializeControls so that the switch in
                    // InitializeControls, which reads IPack.Model, sees the new model. IPack must
                    // be non-null at this point.
                    this.IPack.Model = this._CurrentIPackModel;

                    // Reset rolls the settings back to OldValue and may fill offline dial defaults
                    // for the new model, then InitializeControls recomputes visibility. Example:
                    // switching an offline site with no logger file to LS300T4G leaves both
                    // DialString values at *99#.
                    this.Reset();
                    this.InitializeControls();
                    // BganAppliesToSelectedIpackType is computed, so its change is raised by hand
                    // here and in the SelectedIPackModel setter.
                    this.RaisePropertyChanged("BganAppliesToSelectedIpackType");
                }
            }
        }

        public bool ShowCarrierAndBands
        {
            get
            {
                return this._ShowCarrierAndBands;
            }

            set
            {
                this._ShowCarrierAndBands = value;
                this.RaisePropertyChanged("ShowCarrierAndBands");
            }
        }

        public bool ShowModemStatusControls
        {
            get
            {
                return this._ShowModemStatusControls;
            }

            set
            {
                this._ShowModemStatusControls = value;
                this.RaisePropertyChanged("ShowModemStatusControls");
            }
        }

        /// <summary>
        /// Every set re-runs InitializeControls, even when the value is unchanged.
        /// HandleAdvancedModeChange sets it on each advanced-mode message.
        /// </summary>
        public bool IPackAdvancedMode
        {
            get
            {
                return this._IPackAdvancedMode;
            }

            set
            {
                this._IPackAdvancedMode = value;
                this.RaisePropertyChanged("IPackAdvancedMode");
                this.InitializeControls();
            }
        }

        /// <summary>
        /// Set at the end of InitializeControls. Each set recomputes
        /// IsOnlineModeAndNetworkControlsEnabled.
        /// </summary>
        public bool EnableNetworkControls
        {
            get { return this._enableNetworkControls; }
            set
            {
                this._enableNetworkControls = value;
                this.RaisePropertyChanged("EnableNetworkControls");
                this.SetIsOnlineModeAndNetworkControlsEnabled();
            }
        }

        /// <summary>
        /// True when network controls are enabled or the connected IPack is one of the two access
        /// models with a modem. Computed on read; this class raises no change notification for it.
        /// </summary>
        public bool EnableModemNetworkControls
        {
            get { return EnableNetworkControls || this.IsIPackAccessWithModem; }
        }

        public bool EnableIPackStatusCommands
        {
            get { return this._ipackStatusCommandsEnabled; }
            set
            {
                this._ipackStatusCommandsEnabled = value;
                this.RaisePropertyChanged("EnableIPackStatusCommands");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show isp username.
        /// </summary>
        public bool ShowISPUsername
        {
            get
            {
                return this._ShowISPUsername;
            }

            set
            {
                this._ShowISPUsername = value;
                this.RaisePropertyChanged("ShowISPUsername");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show isp password.
        /// </summary>
        public bool ShowISPPassword
        {
            get
            {
                return this._ShowISPPassword;
            }

            set
            {
                this._ShowISPPassword = value;
                this.RaisePropertyChanged("ShowISPPassword");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show gsm apn.
        /// </summary>
        public bool ShowGSMAPN
        {
            get
            {
                return this._ShowGSMAPN;
            }

            set
            {
                this._ShowGSMAPN = value;
                this.RaisePropertyChanged("ShowGSMAPN");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show pin.
        /// </summary>
        public bool ShowPin
        {
            get
            {
                return this._ShowPin;
            }

            set
            {
                this._ShowPin = value;
                this.RaisePropertyChanged("ShowPin");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show dial string.
        /// </summary>
        public bool ShowDialString
        {
            get
            {
                return this._ShowDialString;
            }

            set
            {
                this._ShowDialString = value;
                this.RaisePropertyChanged("ShowDialString");
            }
        }

        public bool ShowNetworkSettings
        {
            get
            {
                if (this.IPack == null)
                {
                    return false;
                }

                // Example: an iPackACCESS has IsIPackAccess true after InitializeControls, so with
                // EnableDHCP.CurrentValue false this returns true. An IPackProA202Rev0 has
                // IsIPackAccess false, so it returns false whatever DHCP holds.
                bool isAccessOrProModel = this.IsIPackAccess || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IPackProA202Rev0 
                                             || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IPackProA202Rev1;
                // isAccessOrProModel already requires IsIPackAccess or one of the two Pro revisions, but the final
                // IsIPackAccess test means network settings show only for access models. They also
                // need DHCP to be off or unset; a non-bool CurrentValue throws here.
                return isAccessOrProModel && (this.EnableDHCP.CurrentValue == null || (bool)this.EnableDHCP.CurrentValue == false) && this.IsIPackAccess;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether show dhcp.
        /// </summary>
        public bool ShowDHCP
        {
            get
            {
                return this._ShowDHCP;
            }

            set
            {
                this._ShowDHCP = value;
                this.RaisePropertyChanged("ShowDHCP");
            }
        }

        public bool ShowModemID
        {
            get
            {
                return this._ShowModemID;
            }

            set
            {
                this._ShowModemID = value;
                this.RaisePropertyChanged("ShowModemID");
            }
        }

        public bool ShowCDMAProvision
        {
            get
            {
                return this._ShowCDMAProvision;
            }

            set
            {
                this._ShowCDMAProvision = value;
                this.RaisePropertyChanged("ShowCDMAProvision");
            }
        }

        /// <summary>
        /// Its CurrentValue is expected to hold an EnumMemberCultureViewModel, which
        /// ModelIsIPackDirty casts to get the model. Replacing the instance does not move existing
        /// handlers onto the new one.
        /// </summary>
        public InstrumentSetting SelectedIPackModel
        {
            get
            {
                return this._SelectedIPackModel;
            }

            set
            {
                if (value != this._SelectedIPackModel)
                {
                    this._SelectedIPackModel = value;
                    this.RaisePropertyChanged("SelectedIPackModel");
                    this.RaisePropertyChanged("BganAppliesToSelectedIpackType");
                }
            }
        }

        /// <summary>
        /// The setting setters from here down replace the whole InstrumentSetting and raise a
        /// change only when the reference differs. Handlers attached by
        /// SetIPackNetworkSettingsHandlers stay on the old instance until that method runs again.
        /// </summary>
        public InstrumentSetting IspUsername
        {
            get
            {
                return this._IspUsername;
            }

            set
            {
                if (value != this._IspUsername)
                {
                    this._IspUsername = value;
                    this.RaisePropertyChanged("IspUsername");
                }
            }
        }

        public InstrumentSetting IspPassword
        {
            get
            {
                return this._IspPassword;
            }

            set
            {
                if (value != this._IspPassword)
                {
                    this._IspPassword = value;
                    this.RaisePropertyChanged("IspPassword");
                }
            }
        }

        public InstrumentSetting GsmApn
        {
            get
            {
                return this._GsmApn;
            }

            set
            {
                if (value != this._GsmApn)
                {
                    this._GsmApn = value;
                    this.RaisePropertyChanged("GsmApn");
                }
            }
        }

        public InstrumentSetting Pin
        {
            get
            {
                return this._Pin;
            }

            set
            {
                if (value != this._Pin)
                {
                    this._Pin = value;
                    this.RaisePropertyChanged("Pin");
                }
            }
        }

        public InstrumentSetting DialString
        {
            get
            {
                return this._DialString;
            }

            set
            {
                if (value != this._DialString)
                {
                    this._DialString = value;
                    this.RaisePropertyChanged("DialString");
                }
            }
        }

        public InstrumentSetting IPAddress
        {
            get
            {
                return this._IPAddress;
            }

            set
            {
                if (value != this._IPAddress)
                {
                    this._IPAddress = value;
                    this.RaisePropertyChanged("IPAddress");
                }
            }
        }

        public InstrumentSetting PrimaryDNSServer
        {
            get
            {
                return this._PrimaryDNSServer;
            }

            set
            {
                if (value != this._PrimaryDNSServer)
                {
                    this._PrimaryDNSServer = value;
                    this.RaisePropertyChanged("PrimaryDNSServer");
                }
            }
        }

        public InstrumentSetting SecondaryDNSServer
        {
            get
            {
                return this._SecondaryDNSServer;
            }

            set
            {
                if (value != this._SecondaryDNSServer)
                {
                    this._SecondaryDNSServer = value;
                    this.RaisePropertyChanged("SecondaryDNSServer");
                }
            }
        }

        public InstrumentSetting Gateway
        {
            get
            {
                return this._Gateway;
            }

            set
            {
                if (value != this._Gateway)
                {
                    this._Gateway = value;
                    this.RaisePropertyChanged("Gateway");
                }
            }
        }

        public InstrumentSetting SubnetMask
        {
            get
            {
                return this._SubnetMask;
            }

            set
            {
                if (value != this._SubnetMask)
                {
                    this._SubnetMask = value;
                    this.RaisePropertyChanged("SubnetMask");
                }
            }
        }

        /// <summary>
        /// ShowNetworkSettings casts this setting's CurrentValue to bool, so it must hold either
        /// null or a bool.
        /// </summary>
        public InstrumentSetting EnableDHCP
        {
            get
            {
                return this._EnableDHCP;
            }

            set
            {
                if (value != this._EnableDHCP)
                {
                    this._EnableDHCP = value;
                    this.RaisePropertyChanged("EnableDHCP");
                }
            }
        }

        public InstrumentSetting BGAN
        {
            get
            {
                return this._BGAN;
            }

            set
            {
                if (value != this._BGAN)
                {
                    this._BGAN = value;
                    this.RaisePropertyChanged("BGAN");
                }
            }
        }

        /// <summary>
        /// Raised by InitializeControls for the access models and the online model list there.
        /// Nothing in this class clears it.
        /// </summary>
        public bool IsIPackACCESSOrGpsOnlineMode
        {
            get
            {
                return this._isIPackAccessOrGpsOnlineMode;
            }

            set
            {
                this._isIPackAccessOrGpsOnlineMode = value;
                this.RaisePropertyChanged("IsIPackACCESSOrGpsOnlineMode");
            }
        }

        /// <summary>
        /// Every set, changed or not, raises the property and sends the new value under
        /// MessengerType.IPackChange. UpdateIsIPackDirty sets it on each call.
        /// </summary>
        public bool IPackIsDirty
        {
            get
            {
                return this._IPackIsDirty;
            }

            set
            {
                this._IPackIsDirty = value;
                this.RaisePropertyChanged("IPackIsDirty");
                this.MessengerInstance.Send(value, MessengerType.IPackChange);
            }
        }

        /// <summary>
        /// Set by UpdateIsIPackDirty. A value set here directly is overwritten on the next
        /// recompute.
        /// </summary>
        public bool IPackNetworkIsDirty
        {
            get
            {
                return this._IPackNetworkIsDirty;
            }
            set
            {
                this._IPackNetworkIsDirty = value;
                this.RaisePropertyChanged("IPackNetworkIsDirty");
            }
        }

        public bool IPackGsmNetworkIsDirty
        {
            get
            {
                return this._IPackGsmNetworkIsDirty;
            }
            set
            {
                this._IPackGsmNetworkIsDirty = value;
                this.RaisePropertyChanged("IPackGsmNetworkIsDirty");
            }
        }

        public bool IPackModbusSecurityIsDirty
        {
            get
            {
                return this._IPackModbusSecurityIsDirty;
            }
            set
            {
                this._IPackModbusSecurityIsDirty = value;
                this.RaisePropertyChanged("IPackModbusSecurityIsDirty");
            }
        }

        public bool IPackModbusConfigIsDirty
        {
            get
            {
                return this._IPackModbusConfigIsDirty;
            }
            set
            {
                this._IPackModbusConfigIsDirty = value;
                this.RaisePropertyChanged("IPackModbusConfigIsDirty");
            }
        }

        /// <summary>
        /// Example: an LS300P1 gives true through the first clause. An iPackACCESS fails the first
        /// clause, so it shows DNS only when IsIPackAccess and ShowNetworkSettings both hold, for
        /// instance with DHCP off.
        /// </summary>
        public bool ShowDnsFields
        {
            get
            {
                // This reads IPack.Model and does not guard against a null IPack itself. The DNS
                // fields show for any known model other than iPackACCESS or an access model with a
                // modem, or for access models whose network settings are shown.
                return (this.IPack.IsNotNullOrNoneOrUnknownModel() && this.IPack.Model != Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS && !this.IsIPackAccessWithModem) || 
                            this.IsIPackAccess && this.ShowNetworkSettings;
            }
        }

        /// <summary>
        /// True when there is no IPack or the connected IPack is not an access model with a modem.
        /// For example, IpAccessCdma and IPackA201Rev0 give false and every other model gives true.
        /// It reads the live descriptor, not SelectedIPackModel.
        /// </summary>
        public bool BganAppliesToSelectedIpackType
        {
            get
            {
                if (this.IPack == null || !this.IsIPackAccessWithModem)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion *** Public Properties ***

        #region    *** Protected Methods ***

        /// <summary>
        /// Turns advanced mode on when any entry in the broadcast collection has the nrgipackconfig
        /// code; an empty collection turns it off. The setter then re-runs InitializeControls.
        /// </summary>
        protected void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
        {
            this.IPackAdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgipackconfig);
        }

        #endregion *** Protected Methods ***

        #region    *** Public Methods ***
        /// <summary>
        /// Recomputes every Show and Enable flag from the current descriptor. It clears three
        /// flags, stops if there is no IPack, and applies a default layout that the switch on
        /// IPack.Model then adjusts. After that it applies the online and offline rules and finally
        /// sets EnableNetworkControls. Models without a case keep the default layout.
        /// </summary>
        public void InitializeControls()
        {
            this.IsIPackACCESSOnlineMode = false;
            this.ShowISPUsername = false;
            this.ShowISPPassword = false;

            // With no IPack, only the three flags above change. The remaining flags keep whatever
            // the last run set.
            if (this.IPack == null)
            {
                return;
            }

            this.IsIPackAccess = false;
            this.ShowCDMAProvision = false;
            this.ShowDHCP = false;
            this.ShowDialString = true;
            this.ShowGSMAPN = false;
            this.ShowISPPassword = true;
            this.ShowISPUsername = true;
            this.ShowModemID = true;
            this.ShowPin = true;
            this.EnableIPackStatusCommands = false;
            this.ShowCarrierAndBands = false;

            this.ShowModemStatusControls = true;
            // The cases below only override the defaults. For example, IpAccessPro ends with GSM
            // APN, dial string, ISP fields, PIN and modem ID all shown.
            switch (this.IPack.Model)
            {
                // The three access models hide the modem fields and show DHCP, and when online
                // they also set the Modbus button. SymPROSite is non-null here because IPack was
                // non-null.
                case Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS:
                case Belmeto.SymProCommon.Enums.IPackModel.IpAccessCdma:
                case Belmeto.SymProCommon.Enums.IPackModel.IPackA201Rev0:
                    this.ShowModemStatusControls = false;
                    this.ShowDHCP = true;
                    this.ShowISPUsername = false;
                    this.ShowISPPassword = false;
                    this.ShowPin = false;
                    this.ShowDialString = false;
                    this.ShowModemID = false;
                    this.IsIPackAccess = true;

                    if (!this.IsOfflineMode)
                    {
                        this.IsIPackACCESSOrGpsOnlineMode = true;

                        // Over a connection type other than Network or Wifi, and outside advanced
                        // mode, the Modbus button is disabled.
                        if (this.SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Network
                            || this.SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Wifi
                            || this.IPackAdvancedMode)
                        {
                            // The button is enabled only while the server state is Stopped or
                            // EnabledNotRunning; for example, a running server over Wifi leaves it
                            // disabled. The cast requires Modbus to hold a ModbusViewModel.
                            if (this.SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState == Belmeto.SymProCommon.Enums.ModbusServerState.Stopped
                                || this.SymPROSite.ConnectedDevices.IPack.Descriptor.ModbusServerState == Belmeto.SymProCommon.Enums.ModbusServerState.EnabledNotRunning)
                            {
                                ((ModbusViewModel)this.Modbus).EnableModbusButton = true;
                            }
                            else
                            {
                                ((ModbusViewModel)this.Modbus).EnableModbusButton = false;
                            }
                        }
                        else
                        {
                            ((ModbusViewModel)this.Modbus).EnableModbusButton = false;
                        }
                    }

                    break;

                case Belmeto.SymProCommon.Enums.IPackModel.C6z:
                case Belmeto.SymProCommon.Enums.IPackModel.LVCDMA:
                    this.ShowPin = false;
                    // Of these two models, only LVCDMA shows CDMA provisioning. C6z just hides the
                    // PIN.
                    this.ShowCDMAProvision = this.IPack.Model.Equals(Belmeto.SymProCommon.Enums.IPackModel.LVCDMA) ? true : false;
                    break;

                case Belmeto.SymProCommon.Enums.IPackModel.IpAccessPro:
                    this.ShowGSMAPN = true;
                    break;

                // LVLTE is not offered by GetIPackModelList, but a descriptor reporting it still
                // gets this layout.
                case Belmeto.SymProCommon.Enums.IPackModel.LVLTE:
                    this.ShowGSMAPN = true;
                    this.ShowModemID = false;
                    break;

                case Belmeto.SymProCommon.Enums.IPackModel.IpAccessLs300:
                case Belmeto.SymProCommon.Enums.IPackModel.LS300P1:
                    this.ShowGSMAPN = true;
                    break;

                case Belmeto.SymProCommon.Enums.IPackModel.C6:
                case Belmeto.SymProCommon.Enums.IPackModel.LS300P3G:
                case Belmeto.SymProCommon.Enums.IPackModel.LS300P4G:
                    this.ShowCarrierAndBands = true;
                    this.ShowGSMAPN = true;

                    // Status commands are available in advanced mode or while the modem is not
                    // connected. Example: outside advanced mode with a connected modem, they are
                    // disabled.
                    this.EnableIPackStatusCommands = (this.IPackAdvancedMode || !this.IPack.IsModemConnected());

                    break;

                case Belmeto.SymProCommon.Enums.IPackModel.LS300T3G:
                case Belmeto.SymProCommon.Enums.IPackModel.LS300T4G:
                case Belmeto.SymProCommon.Enums.IPackModel.LVLTEB2:
                    this.ShowCarrierAndBands = true;
                    this.ShowGSMAPN = true;

                    // For this group only advanced mode enables status commands, regardless of
                    // modem connection.
                    this.EnableIPackStatusCommands = this.IPackAdvancedMode;

                    break;

                // IPackProA202Rev1 has no case, so it keeps the default layout.
                case Belmeto.SymProCommon.Enums.IPackModel.IPackProA202Rev0:
                    this.ShowModemStatusControls = false;
                    this.ShowISPUsername = false;
                    this.ShowISPPassword = false;
                    this.ShowPin = false;
                    this.ShowModemID = false;
                    this.ShowDialString = false;
                    break;
            }

            if (!this.IsOfflineMode)
            {
                // A second list of models that raise IsIPackACCESSOrGpsOnlineMode when online. It
                // adds IpAccessPro, LVLTEB2, IpAccessLs300 and LS300P1 to the three access models
                // already handled in the switch.
                if (this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessCdma
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IPackA201Rev0
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessPro
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.LVLTEB2
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.IpAccessLs300
                    || this.IPack.Model == Belmeto.SymProCommon.Enums.IPackModel.LS300P1)
                {
                    this.IsIPackACCESSOrGpsOnlineMode = true;
                }
            }

            // Runs after the switch, so offline overrides the LVCDMA case and CDMA provisioning is
            // hidden whenever offline.
            if (this.IsOfflineMode)
            {
                this.ShowCDMAProvision = false;
            }
            // Setting this recomputes IsOnlineModeAndNetworkControlsEnabled. Example: offline
            // gives EnableNetworkControls true but IsOnlineModeAndNetworkControlsEnabled false.
            // Online over a connection other than Network or Wifi, outside advanced mode, gives
            // false for both.
            this.EnableNetworkControls = this.IsOfflineMode || this.IPackAdvancedMode ||
                this.SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Network ||
                this.SymPROSite.ConnectedDevices.PrimaryConnectionType == Belmeto.SymProCommon.Enums.ConnectionProtocol.Wifi;


        }

        /// <summary>
        /// Discards unsaved edits by copying each OldValue back into CurrentValue for the network
        /// and Modbus settings. SelectedIPackModel is not rolled back, so the model choice that led
        /// here through CurrentIPackModel remains.
        /// </summary>
        public void Reset()
        {
            // Each line rolls one setting back. DialString is handled separately below because
            // offline defaults may replace it.
            this.IspUsername.CurrentValue = this.IspUsername.OldValue;
            this.IspPassword.CurrentValue = this.IspPassword.OldValue;
            this.GsmApn.CurrentValue = this.GsmApn.OldValue;
            this.Pin.CurrentValue = this.Pin.OldValue;
            this.IPAddress.CurrentValue = this.IPAddress.OldValue;
            this.PrimaryDNSServer.CurrentValue = this.PrimaryDNSServer.OldValue;
            this.SecondaryDNSServer.CurrentValue = this.SecondaryDNSServer.OldValue;
            this.EnableDHCP.CurrentValue = this.EnableDHCP.OldValue;
            this.BGAN.CurrentValue = this.BGAN.OldValue;
            this.Gateway.CurrentValue = this.Gateway.OldValue;
            this.SubnetMask.CurrentValue = this.SubnetMask.OldValue;

            // Default dial strings are filled in only when offline with no logger file loaded.
            // OldValue is set to the same value as CurrentValue, so a filled default does not
            // count as an unsaved edit. Models with no case here, and iPackACCESS, keep whatever dial
            // string they already had.
            if (this.IsOfflineMode && !this.LgrFileLoaded)
            {
                // Satellite has a case here although GetIPackModelList does not offer it. Example:
                // with CurrentIPackModel set to LS300P1, both DialString values become *99***1#.
                switch (this.CurrentIPackModel)
                {
                    case Belmeto.SymProCommon.Enums.IPackModel.iPackACCESS:
                        break;
                    case Belmeto.SymProCommon.Enums.IPackModel.Satellite:
                        this.DialString.OldValue = this.DialString.CurrentValue = "0088160000603";
                        break;
                    case Belmeto.SymProCommon.Enums.IPackModel.C6:
                    case Belmeto.SymProCommon.Enums.IPackModel.IpAccessLs300:
                    case Belmeto.SymProCommon.Enums.IPackModel.LS300P3G:
                    case Belmeto.SymProCommon.Enums.IPackModel.LS300P4G:
                    case Belmeto.SymProCommon.Enums.IPackModel.LS300P1:
                        this.DialString.OldValue = this.DialString.CurrentValue = "*99***1#";
                        break;
                    case Belmeto.SymProCommon.Enums.IPackModel.LS300T3G:
                    case Belmeto.SymProCommon.Enums.IPackModel.LS300T4G:
                    case Belmeto.SymProCommon.Enums.IPackModel.IpAccessPro:
                    case Belmeto.SymProCommon.Enums.IPackModel.LVLTEB2:
                        this.DialString.OldValue = this.DialString.CurrentValue = "*99#";
                        break;
                    case Belmeto.SymProCommon.Enums.IPackModel.C6z:
                    case Belmeto.SymProCommon.Enums.IPackModel.LVCDMA:
                        this.DialString.OldValue = this.DialString.CurrentValue = "#777";
                        break;
                }
            }
            else
            {
                // Outside the offline, no-file case, DialString is rolled back like the other
                // settings.
                this.DialString.CurrentValue = this.DialString.OldValue;
            }

            // The Modbus rollback covers every Modbus setting that Saved commits, including all
            // ten addresses.
            this.Modbus.EnableModbus.CurrentValue = this.Modbus.EnableModbus.OldValue;
            this.Modbus.ModbusSlaveAddress.CurrentValue = this.Modbus.ModbusSlaveAddress.OldValue;
            this.Modbus.ModbusPort.CurrentValue = this.Modbus.ModbusPort.OldValue;
            this.Modbus.UseSecureIP.CurrentValue = this.Modbus.UseSecureIP.OldValue;
            this.Modbus.Address1.CurrentValue = this.Modbus.Address1.OldValue;
            this.Modbus.Address2.CurrentValue = this.Modbus.Address2.OldValue;
            this.Modbus.Address3.CurrentValue = this.Modbus.Address3.OldValue;
            this.Modbus.Address4.CurrentValue = this.Modbus.Address4.OldValue;
            this.Modbus.Address5.CurrentValue = this.Modbus.Address5.OldValue;
            this.Modbus.Address6.CurrentValue = this.Modbus.Address6.OldValue;
            this.Modbus.Address7.CurrentValue = this.Modbus.Address7.OldValue;
            this.Modbus.Address8.CurrentValue = this.Modbus.Address8.OldValue;
            this.Modbus.Address9.CurrentValue = this.Modbus.Address9.OldValue;
            this.Modbus.Address10.CurrentValue = this.Modbus.Address10.OldValue;
        }

        /// <summary>
        /// Commits the current values as the new baseline by copying CurrentValue into OldValue,
        /// including SelectedIPackModel, which Reset does not touch. It does not recompute the
        /// dirty flags itself.
        /// </summary>
        public void Saved()
        {
            this.IspUsername.OldValue = this.IspUsername.CurrentValue;
            this.IspPassword.OldValue = this.IspPassword.CurrentValue;
            this.Pin.OldValue = this.Pin.CurrentValue;
            this.GsmApn.OldValue = this.GsmApn.CurrentValue;
            this.DialString.OldValue = this.DialString.CurrentValue;
            this.PrimaryDNSServer.OldValue = this.PrimaryDNSServer.CurrentValue;
            this.SecondaryDNSServer.OldValue = this.SecondaryDNSServer.CurrentValue;
            this.IPAddress.OldValue = this.IPAddress.CurrentValue;
            this.Gateway.OldValue = this.Gateway.CurrentValue;
            this.SubnetMask.OldValue = this.SubnetMask.CurrentValue;
            this.EnableDHCP.OldValue = this.EnableDHCP.CurrentValue;
            this.BGAN.OldValue = this.BGAN.CurrentValue;
            this.SelectedIPackModel.OldValue = this.SelectedIPackModel.CurrentValue;

            this.Modbus.EnableModbus.OldValue = this.Modbus.EnableModbus.CurrentValue;
            this.Modbus.ModbusSlaveAddress.OldValue = this.Modbus.ModbusSlaveAddress.CurrentValue;
            this.Modbus.ModbusPort.OldValue = this.Modbus.ModbusPort.CurrentValue;
            this.Modbus.UseSecureIP.OldValue = this.Modbus.UseSecureIP.CurrentValue;
            this.Modbus.Address1.OldValue = this.Modbus.Address1.CurrentValue;
            this.Modbus.Address2.OldValue = this.Modbus.Address2.CurrentValue;
            this.Modbus.Address3.OldValue = this.Modbus.Address3.CurrentValue;
            this.Modbus.Address4.OldValue = this.Modbus.Address4.CurrentValue;
            this.Modbus.Address5.OldValue = this.Modbus.Address5.CurrentValue;
            this.Modbus.Address6.OldValue = this.Modbus.Address6.CurrentValue;
            this.Modbus.Address7.OldValue = this.Modbus.Address7.CurrentValue;
            this.Modbus.Address8.OldValue = this.Modbus.Address8.CurrentValue;
            this.Modbus.Address9.OldValue = this.Modbus.Address9.CurrentValue;
            this.Modbus.Address10.OldValue = this.Modbus.Address10.CurrentValue;
        }


        /// <summary>
        /// Wires UpdateIsIPackDirty to every network setting. Removing each handler before adding
        /// it keeps it attached only once, even when this method is called repeatedly. Handlers go
        /// onto the instances held now, so replacing a setting later needs another call.
        /// </summary>
        protected void SetIPackNetworkSettingsHandlers()
        {
            this.IspUsername.PropertyChanged -= this.UpdateIsIPackDirty;
            this.IspUsername.PropertyChanged += this.UpdateIsIPackDirty;

            this.IspPassword.PropertyChanged -= this.UpdateIsIPackDirty;
            this.IspPassword.PropertyChanged += this.UpdateIsIPackDirty;

            this.GsmApn.PropertyChanged -= this.UpdateIsIPackDirty;
            this.GsmApn.PropertyChanged += this.UpdateIsIPackDirty;

            this.Pin.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Pin.PropertyChanged += this.UpdateIsIPackDirty;

            this.DialString.PropertyChanged -= this.UpdateIsIPackDirty;
            this.DialString.PropertyChanged += this.UpdateIsIPackDirty;

            this.IPAddress.PropertyChanged -= this.UpdateIsIPackDirty;
            this.IPAddress.PropertyChanged += this.UpdateIsIPackDirty;

            this.Gateway.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Gateway.PropertyChanged += this.UpdateIsIPackDirty;

            this.PrimaryDNSServer.PropertyChanged -= this.UpdateIsIPackDirty;
            this.PrimaryDNSServer.PropertyChanged += this.UpdateIsIPackDirty;

            this.SecondaryDNSServer.PropertyChanged -= this.UpdateIsIPackDirty;
            this.SecondaryDNSServer.PropertyChanged += this.UpdateIsIPackDirty;

            this.SubnetMask.PropertyChanged -= this.UpdateIsIPackDirty;
            this.SubnetMask.PropertyChanged += this.UpdateIsIPackDirty;

            this.EnableDHCP.PropertyChanged -= this.UpdateIsIPackDirty;
            this.EnableDHCP.PropertyChanged += this.UpdateIsIPackDirty;

            this.BGAN.PropertyChanged -= this.UpdateIsIPackDirty;
            this.BGAN.PropertyChanged += this.UpdateIsIPackDirty;

            // Model changes are tracked only outside site view. UpdateIsIPackDirty is subscribed
            // first, so it runs before ModelIsIPackDirty switches CurrentIPackModel on the same
            // event.
            if (!this.IsSiteViewMode)
            {
                this.SelectedIPackModel.PropertyChanged -= this.UpdateIsIPackDirty;
                this.SelectedIPackModel.PropertyChanged += this.UpdateIsIPackDirty;
                this.SelectedIPackModel.PropertyChanged -= this.ModelIsIPackDirty;
                this.SelectedIPackModel.PropertyChanged += this.ModelIsIPackDirty;
            }
        }

        /// <summary>
        /// Tracks the three Modbus configuration settings. UseSecureIP also counts toward
        /// IPackModbusConfigIsDirty but is wired in SetModbusSecurityHandlers.
        /// </summary>
        protected internal void SetModbusConfigHandlers()
        {
            this.Modbus.EnableModbus.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.EnableModbus.PropertyChanged += this.UpdateIsIPackDirty;
            this.Modbus.ModbusSlaveAddress.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.ModbusSlaveAddress.PropertyChanged += this.UpdateIsIPackDirty;
            this.Modbus.ModbusPort.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.ModbusPort.PropertyChanged += this.UpdateIsIPackDirty;
        }

        private RelayCommand _ToggleModbus;

        /// <summary>
        /// Created on first read and cached, so bindings always receive the same command instance.
        /// </summary>
        public System.Windows.Input.ICommand ToggleModbusCommand
        {
            get
            {
                return this._ToggleModbus
                    ?? (this._ToggleModbus = new RelayCommand(this.OnEnableModbusChangedAsync));
            }
        }

        /// <summary>
        /// Runs as async void from the command. When Modbus is enabled it turns off diagnostic
        /// check-in and the SNTP server, then recomputes the dirty flags directly, because a
        /// command invocation raises no PropertyChanged event.
        /// </summary>
        private async void OnEnableModbusChangedAsync()
        {
            var siteVM = SymProAppContext.Instance.GetSiteViewModel();
            // When online, the first toggle for a site loads communication settings together with
            // logger values and marks the data set loaded, so later toggles skip the load.
            if(!this.IsOfflineMode && !siteVM.IsCommunicationDataSetLoaded)
            {
                await siteVM.CommunicationSettingsVM.InitializeAsync(loadLoggerVals : true);
                siteVM.IsCommunicationDataSetLoaded = true;
            }

            // The cast requires EnableModbus.CurrentValue to hold a bool. Turning Modbus off
            // changes nothing else here.
            if ((bool)this.Modbus.EnableModbus.CurrentValue)
            {
                SymProAppContext.Instance.DisableDiagnosticCheckInAndSntpServer(this.IsOfflineMode);
            }

            // UpdateIsIPackDirty ignores both of its arguments, so a throwaway sender and an empty
            // property name are enough.
            this.UpdateIsIPackDirty(new object(), new System.ComponentModel.PropertyChangedEventArgs(string.Empty));
        }

        /// <summary>
        /// Wires UseSecureIP and the ten addresses using the same remove-then-add pattern.
        /// </summary>
        protected internal void SetModbusSecurityHandlers()
        {
            this.Modbus.UseSecureIP.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.UseSecureIP.PropertyChanged += this.UpdateIsIPackDirty;
            this.Modbus.Address1.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address1.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address2.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address2.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address3.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address3.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address4.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address4.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address5.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address5.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address6.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address6.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address7.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address7.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address8.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address8.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address9.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address9.PropertyChanged += this.UpdateIsIPackDirty;

            this.Modbus.Address10.PropertyChanged -= this.UpdateIsIPackDirty;
            this.Modbus.Address10.PropertyChanged += this.UpdateIsIPackDirty;
        }

        /// <summary>
        /// Recomputes all dirty flags from the settings' IsDirty values on every call, whichever
        /// setting raised the event. The five modem fields count as GSM changes for an access model
        /// with a modem and as network changes otherwise. Example: on IpAccessCdma with only Pin
        /// edited, the GSM flag is true, the network flag is false and IPackIsDirty is true.
        /// </summary>
        private void UpdateIsIPackDirty(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // SelectedIPackModel counts only outside site view, matching how its handlers are
            // attached.
            this.IPackNetworkIsDirty = 
                (!this.IsIPackAccessWithModem && (this.IspUsername.IsDirty || this.IspPassword.IsDirty || this.GsmApn.IsDirty || this.Pin.IsDirty || this.DialString.IsDirty)) ||
                (this.SubnetMask.IsDirty || this.PrimaryDNSServer.IsDirty || this.SecondaryDNSServer.IsDirty || this.IPAddress.IsDirty || this.EnableDHCP.IsDirty || this.BGAN.IsDirty || this.Gateway.IsDirty) ||
                (!this.IsSiteViewMode ? this.SelectedIPackModel.IsDirty : false);

            this.IPackGsmNetworkIsDirty = this.IsIPackAccessWithModem && (this.IspUsername.IsDirty || this.IspPassword.IsDirty || this.GsmApn.IsDirty || this.Pin.IsDirty || this.DialString.IsDirty);

            this.IPackModbusConfigIsDirty =
                (this.Modbus.EnableModbus.IsDirty || this.Modbus.ModbusSlaveAddress.IsDirty || this.Modbus.ModbusPort.IsDirty || this.Modbus.UseSecureIP.IsDirty);

            this.IPackModbusSecurityIsDirty =
                (this.Modbus.Address1.IsDirty || this.Modbus.Address2.IsDirty || this.Modbus.Address3.IsDirty 
                || this.Modbus.Address4.IsDirty || this.Modbus.Address5.IsDirty || this.Modbus.Address6.IsDirty 
                || this.Modbus.Address7.IsDirty || this.Modbus.Address8.IsDirty || this.Modbus.Address9.IsDirty 
                || this.Modbus.Address10.IsDirty); 

            // Set last, from the four flags above. Its setter also broadcasts IPackChange,
            // so listeners see the flag only after all of them are up to date.
            this.IPackIsDirty = (this.IPackNetworkIsDirty || this.IPackModbusConfigIsDirty || this.IPackModbusSecurityIsDirty || this.IPackGsmNetworkIsDirty);

            // These three are computed properties. DHCP or model edits can change them, so their
            // changes are raised here.
            this.RaisePropertyChanged("ShowNetworkSettings");
            this.RaisePropertyChanged("ShowDnsFields");
            this.RaisePropertyChanged("IsIPackAccessWithModem");
        }

        /// <summary>
        /// Turns the selected list entry into the model enum and applies it. The cast requires
        /// CurrentValue to be an EnumMemberCultureViewModel whose Value is an IPackModel. The
        /// CurrentIPackModel setter ignores an unchanged model.
        /// </summary>
        private void ModelIsIPackDirty(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.CurrentIPackModel = (Belmeto.SymProCommon.Enums.IPackModel)((EnumMemberCultureViewModel)this.SelectedIPackModel.CurrentValue).Value;
        }

        /// <summary>
        /// Empty hook for derived view models to override.
        /// </summary>
        public virtual void Initialize()
        {

        }

        /// <summary>
        /// Runs base cleanup first, then removes the advanced-mode registration made in the
        /// constructor, so the messenger no longer calls HandleAdvancedModeChange.
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();
            this.MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(
                this,
                MessengerType.AdvancedModeChange,
                this.HandleAdvancedModeChange);
        }

        #endregion *** Public Methods ***
    }
}
