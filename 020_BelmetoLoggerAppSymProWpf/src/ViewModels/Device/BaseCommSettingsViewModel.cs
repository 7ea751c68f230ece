/*
 * Holds the communication settings of one logger as InstrumentSetting objects for email,
 * logger-initiated calls, logger listening and time service, each with a CurrentValue and an
 * OldValue baseline. Reset copies every OldValue back into CurrentValue, and Saved copies every
 * CurrentValue into OldValue. After the settings objects are in place,
 * SetUpSettingsPropertiesHandlers subscribes to their PropertyChanged events. From then on, edits
 * recompute the next email, next call and listening window times and the per-group dirty flags,
 * and CommSettingIsDirty broadcasts the overall state on the messenger. Times of day are converted
 * between logger local time and UTC using LoggerTimeZoneOffset, which UpdateTimeZoneOffset sets
 * and which must be correct before any next-time calculation runs.
 */
using System;
using System.ComponentModel.Design;
using System.Linq;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Models.Ini;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.LoggerApp.SymPro.Wpf.ViewModels;
using Belmeto.SymProCommon;
using MessageBoxResult = System.Windows.MessageBoxResult;
using Belmeto.Common;
using Belmeto.LoggerApp.Diagnostics;
using Belmeto.SymProCommon.Interfaces;
using GalaSoft.MvvmLight;
using System.Collections.ObjectModel;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
  /// <summary>
  /// Base view model that derived device views bind to; it only keeps state and derives values, and
  /// the settings objects it starts with are empty InstrumentSetting instances.
  /// </summary>
  public class BaseCommSettingsViewModel : BaseViewModel
  {
    #region Private Members
    /// <summary>
    /// Mirrors whether the messenger's advanced-mode list contains the email password mode; it is
    /// refreshed in the constructor and in HandleAdvancedModeChange.
    /// </summary>
    private bool _CommSettingsAdvancedMode;
    /// <summary>
    /// The four group flags below are recomputed together in SetIsDirtyValues from the IsDirty
    /// state of the settings in each group.
    /// </summary>
    private bool _EmailIsDirty;
    private bool _TimeServiceIsDirty;
    private bool _LoggerListeningIsDirty;
    private bool _CommSettingIsDirty;
    private bool _LoggerInitiatedIsDirty;
    /// <summary>
    /// Starts as true, so the view treats the firmware as newer until a caller sets it otherwise.
    /// </summary>
    private bool _HasFirmwareVersionGreaterThan1 = true;
    private bool _isCached;
    private bool _isConnected;
    private bool _IsOffline;
    private ISymPROSite _SymPROSite;
    protected readonly IMessageLogger Messagelogger =
        new MessageLogger();
    /// <summary>
    /// The field starts as true, but the constructor sets it to false, so a new instance reports
    /// false unless a caller sets it again.
    /// </summary>
    private bool _IsSiteViewMode=true;

    /// <summary>
    /// Each setting starts as a fresh empty object; property setters can replace it, and the event
    /// handlers are attached only to whichever instance is present when
    /// SetUpSettingsPropertiesHandlers runs.
    /// </summary>
    private InstrumentSetting _CcEmailInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _CcEmailSecondaryInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EmailFrequencyInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EmailTimeInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EnableBackupInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EnableGpsInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EnableSntpInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _HostName1InstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _HostName2InstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _LoggerInitiatedFrequencyInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _LoggerInitiatedTimeInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _LoggerListeningFrequencyInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _LoggerListeningTimeInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _LoggerListeningDurationInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _NextEmailInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _NextLoggerInitiatedInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _NextLoggerListeningInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _EndLoggerListeningInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _PasswordInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _Port1InstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _Port2InstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _RecipientsEmailInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _RecipientsNameInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SendersEmailInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SendersNameInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SmtpPortInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SmtpServerInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SubjectLineInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _SntpServerInstrumentSetting = new InstrumentSetting();
    private InstrumentSetting _UserNameInstrumentSetting = new InstrumentSetting();

    #endregion

    /// <summary>
    /// Subscribes to advanced-mode broadcasts before reading the current mode list, so a change
    /// sent later still reaches HandleAdvancedModeChange.
    /// </summary>
    public BaseCommSettingsViewModel()
    {
      MessengerInstance.Register<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
      IsSiteViewMode = false;
      // The initial flag comes from the application-wide mode collection; later updates come only
      // through the messenger.
      CommSettingsAdvancedMode = SymProAppContext.Instance.AdvancedModeCollection.Any(x => x.Code == BELMETOAdvancedMode.nrgemailpassword);
    }
    /// <summary>
    /// Empty hook; calling it on this class has no effect.
    /// </summary>
    public virtual void Initialize()
    {


    }

    /// <summary>
    /// Unregisters the same message type and handler that the constructor registered, which stops
    /// advanced-mode broadcasts from reaching this instance.
    /// </summary>
    public override void Uninitialize()
    {
      base.Uninitialize();
      MessengerInstance.Unregister<ObservableCollection<AdvancedMode>>(this, MessengerType.AdvancedModeChange, HandleAdvancedModeChange);
    }

    #region Public Members
    public bool IsCached
    {
      get { return _isCached; }
      set
      {
        // Also notifies IsConnectedOrCached because that getter is computed from this flag and has
        // no setter of its own.
        _isCached = value; RaisePropertyChanged("IsCached");
        RaisePropertyChanged("IsConnectedOrCached");
      }
    }
    public bool IsConnected
    {
      get { return _isConnected; }
      set
      {
        // Changing the connection state affects both computed properties below, so both are
        // notified.
        _isConnected = value;  RaisePropertyChanged("IsConnected");
        RaisePropertyChanged("IsConnectedOrCached");
        RaisePropertyChanged("IsConnectedOrOffline");
      }
    }
    /// <summary>
    /// Read-only and computed on each get; it only updates in the view because the IsCached and
    /// IsConnected setters raise its name.
    /// </summary>
    public bool IsConnectedOrCached
    {
      get { return IsCached || IsConnected; }
    }
    /// <summary>
    /// Same pattern: the IsOffline and IsConnected setters raise this name.
    /// </summary>
    public bool IsConnectedOrOffline
    {
      get { return IsOffline || IsConnected; }
    }
    public bool IsOffline
    {
      get { return _IsOffline; }
      set
      {
        _IsOffline = value;
        RaisePropertyChanged("IsOffline");
        RaisePropertyChanged("IsConnectedOrOffline");
      }
    }
    public bool HasFirmwareVersionGreaterThan1
    {
      get { return _HasFirmwareVersionGreaterThan1; }
      set
      {
        _HasFirmwareVersionGreaterThan1 = value;
        RaisePropertyChanged("HasFirmwareVersionGreaterThan1");
      }
    }

    /// <summary>
    /// Offset of the logger clock from UTC, added when converting UTC to logger time and subtracted
    /// when converting logger time to UTC; it raises no change notification.
    /// </summary>
    public TimeSpan LoggerTimeZoneOffset { get; set; }

    public bool IsSiteViewMode
    {
      get { return _IsSiteViewMode; }
      set { 
        _IsSiteViewMode = value;
        RaisePropertyChanged("IsSiteViewMode");
      }
    }

    public bool CommSettingsAdvancedMode
    {
      get { return _CommSettingsAdvancedMode; }
      set { _CommSettingsAdvancedMode = value; RaisePropertyChanged("CommSettingsAdvancedMode"); }
    }

    /// <summary>
    /// Set by SetIsDirtyValues from the email, SMTP, account, sender, recipient, cc and subject
    /// settings.
    /// </summary>
    public bool EmailIsDirty
    {
      get { return _EmailIsDirty; }
      set { _EmailIsDirty = value; RaisePropertyChanged("EmailIsDirty"); }
    }

    public bool TimeServiceIsDirty
    {
      get { return _TimeServiceIsDirty; }
      set { _TimeServiceIsDirty = value; RaisePropertyChanged("TimeServiceIsDirty"); }
    }

    /// <summary>
    /// Computed through SymPROSite on every read, so a site must be assigned before the view binds
    /// this property; no change notification is raised for it.
    /// </summary>
    public bool HasIPack
    {
      get { return SymPROSite.HasIPack(); }
    }

    public bool LoggerListeningIsDirty
    {
      get { return _LoggerListeningIsDirty; }
      set { _LoggerListeningIsDirty = value; RaisePropertyChanged("LoggerListeningIsDirty"); }
    }

    /// <summary>
    /// Each assignment sends CommSettingChange, even when the value is unchanged.
    /// </summary>
    public bool CommSettingIsDirty
    {
      get { return _CommSettingIsDirty; }
      set { _CommSettingIsDirty = value; RaisePropertyChanged("CommSettingIsDirty");
      // The broadcast carries the new flag value itself, so listeners learn both that a recompute
      // happened and whether any group is dirty.
      MessengerInstance.Send(value, MessengerType.CommSettingChange);
      }
    }

    public bool LoggerInitiatedIsDirty
    {
      get { return _LoggerInitiatedIsDirty; }
      set { _LoggerInitiatedIsDirty = value; RaisePropertyChanged("LoggerInitiatedIsDirty"); }
    }


    /// <summary>
    /// Assigning a new site does not raise HasIPack, so views bound to HasIPack do not refresh from
    /// this setter.
    /// </summary>
    public ISymPROSite SymPROSite
    {
      get { return _SymPROSite; }
      set { _SymPROSite = value; RaisePropertyChanged("SymPROSite"); }
    }

    /// <summary>
    /// Each settings property setter only swaps the object and notifies; it does not move event
    /// subscriptions, so replacing a setting after SetUpSettingsPropertiesHandlers leaves the new
    /// object unwatched until that method runs again.
    /// </summary>
    public InstrumentSetting CcEmailInstrumentSetting
    {
      get { return _CcEmailInstrumentSetting; }
      set { _CcEmailInstrumentSetting = value; RaisePropertyChanged("CcEmailInstrumentSetting"); }
    }

    public InstrumentSetting CcEmailSecondaryInstrumentSetting
    {
      get { return _CcEmailSecondaryInstrumentSetting; }
      set { _CcEmailSecondaryInstrumentSetting = value; RaisePropertyChanged("CcEmailSecondaryInstrumentSetting"); }
    }

    public InstrumentSetting EmailFrequencyInstrumentSetting
    {
      get { return _EmailFrequencyInstrumentSetting; }
      set { _EmailFrequencyInstrumentSetting = value; RaisePropertyChanged("EmailFrequencyInstrumentSetting"); }
    }

    public InstrumentSetting EmailTimeInstrumentSetting
    {
      get { return _EmailTimeInstrumentSetting; }
      set { _EmailTimeInstrumentSetting = value; RaisePropertyChanged("EmailTimeInstrumentSetting"); }
    }

    public InstrumentSetting EnableBackupInstrumentSetting
    {
      get { return _EnableBackupInstrumentSetting; }
      set { _EnableBackupInstrumentSetting = value; RaisePropertyChanged("EnableBackupInstrumentSetting"); }
    }

    public InstrumentSetting EnableGpsInstrumentSetting
    {
      get { return _EnableGpsInstrumentSetting; }
      set { _EnableGpsInstrumentSetting = value; RaisePropertyChanged("EnableGpsInstrumentSetting"); }
    }

    public InstrumentSetting EnableSntpInstrumentSetting
    {
      get { return _EnableSntpInstrumentSetting; }
      set { _EnableSntpInstrumentSetting = value; RaisePropertyChanged("EnableSntpInstrumentSetting"); }
    }

    public InstrumentSetting HostName1InstrumentSetting
    {
      get { return _HostName1InstrumentSetting; }
      set { _HostName1InstrumentSetting = value; RaisePropertyChanged("HostName1InstrumentSetting"); }
    }

    public InstrumentSetting HostName2InstrumentSetting
    {
      get { return _HostName2InstrumentSetting; }
      set { _HostName2InstrumentSetting = value; RaisePropertyChanged("HostName2InstrumentSetting"); }
    }

    public InstrumentSetting LoggerInitiatedFrequencyInstrumentSetting
    {
      get { return _LoggerInitiatedFrequencyInstrumentSetting; }
      set { _LoggerInitiatedFrequencyInstrumentSetting = value; RaisePropertyChanged("LoggerInitiatedFrequencyInstrumentSetting"); }
    }

    public InstrumentSetting LoggerInitiatedTimeInstrumentSetting
    {
      get { return _LoggerInitiatedTimeInstrumentSetting; }
      set { _LoggerInitiatedTimeInstrumentSetting = value; RaisePropertyChanged("LoggerInitiatedTimeInstrumentSetting"); }
    }

    public InstrumentSetting LoggerListeningFrequencyInstrumentSetting
    {
      get { return _LoggerListeningFrequencyInstrumentSetting; }
      // Besides its own name, this setter raises a notification named NextEmailLoggerListening.
      set { _LoggerListeningFrequencyInstrumentSetting = value; RaisePropertyChanged("LoggerListeningFrequencyInstrumentSetting"); RaisePropertyChanged("NextEmailLoggerListening");
      }
    }

    public InstrumentSetting LoggerListeningTimeInstrumentSetting
    {
      get { return _LoggerListeningTimeInstrumentSetting; }
      set { _LoggerListeningTimeInstrumentSetting = value; RaisePropertyChanged("LoggerListeningTimeInstrumentSetting"); }
    }

    public InstrumentSetting LoggerListeningDurationInstrumentSetting
    {
      get { return _LoggerListeningDurationInstrumentSetting; }
      set { _LoggerListeningDurationInstrumentSetting = value; RaisePropertyChanged("LoggerListeningDurationInstrumentSetting"); }
    }

    /// <summary>
    /// Derived value: CheckNextEmail writes the next email time here, in logger time, from the
    /// email frequency and time settings.
    /// </summary>
    public InstrumentSetting NextEmailInstrumentSetting
    {
      get { return _NextEmailInstrumentSetting; }
      set { _NextEmailInstrumentSetting = value; RaisePropertyChanged("NextEmailInstrumentSetting"); }
    }

    public InstrumentSetting NextLoggerInitiatedInstrumentSetting
    {
      get { return _NextLoggerInitiatedInstrumentSetting; }
      set { _NextLoggerInitiatedInstrumentSetting = value; RaisePropertyChanged("NextLoggerInitiatedInstrumentSetting"); }
    }

    /// <summary>
    /// Derived by CheckNextLoggerListening, which also fills EndLoggerListeningInstrumentSetting
    /// below from the listening duration.
    /// </summary>
    public InstrumentSetting NextLoggerListeningInstrumentSetting
    {
      get { return _NextLoggerListeningInstrumentSetting; }
      set { _NextLoggerListeningInstrumentSetting = value; RaisePropertyChanged("NextLoggerListeningInstrumentSetting"); }
    }
    /// <summary>
    /// Null when listening is continuous or when no next listening start can be computed.
    /// </summary>
    public InstrumentSetting EndLoggerListeningInstrumentSetting
    {
      get { return _EndLoggerListeningInstrumentSetting; }
      set { _EndLoggerListeningInstrumentSetting = value; RaisePropertyChanged("EndLoggerListeningInstrumentSetting"); }
    }

    public InstrumentSetting PasswordInstrumentSetting
    {
      get { return _PasswordInstrumentSetting; }
      set { _PasswordInstrumentSetting = value; RaisePropertyChanged("PasswordInstrumentSetting"); }
    }

    public InstrumentSetting Port1InstrumentSetting
    {
      get { return _Port1InstrumentSetting; }
      set { _Port1InstrumentSetting = value; RaisePropertyChanged("Port1InstrumentSetting"); }
    }

    public InstrumentSetting Port2InstrumentSetting
    {
      get { return _Port2InstrumentSetting; }
      set { _Port2InstrumentSetting = value; RaisePropertyChanged("Port2InstrumentSetting"); }
    }

    public InstrumentSetting RecipientsEmailInstrumentSetting
    {
      get { return _RecipientsEmailInstrumentSetting; }
      set { _RecipientsEmailInstrumentSetting = value; RaisePropertyChanged("RecipientsEmailInstrumentSetting"); }
    }

    public InstrumentSetting RecipientsNameInstrumentSetting
    {
      get { return _RecipientsNameInstrumentSetting; }
      set { _RecipientsNameInstrumentSetting = value; RaisePropertyChanged("RecipientsNameInstrumentSetting"); }
    }

    public InstrumentSetting SendersEmailInstrumentSetting
    {
      get { return _SendersEmailInstrumentSetting; }
      set { _SendersEmailInstrumentSetting = value; RaisePropertyChanged("SendersEmailInstrumentSetting"); }
    }

    public InstrumentSetting SendersNameInstrumentSetting
    {
      get { return _SendersNameInstrumentSetting; }
      set { _SendersNameInstrumentSetting = value; RaisePropertyChanged("SendersNameInstrumentSetting"); }
    }

    public InstrumentSetting SmtpPortInstrumentSetting
    {
      get { return _SmtpPortInstrumentSetting; }
      set { _SmtpPortInstrumentSetting = value; RaisePropertyChanged("SmtpPortInstrumentSetting"); }
    }

    public InstrumentSetting SmtpServerInstrumentSetting
    {
      get { return _SmtpServerInstrumentSetting; }
      set { _SmtpServerInstrumentSetting = value; RaisePropertyChanged("SmtpServerInstrumentSetting"); }
    }

    public InstrumentSetting SubjectLineInstrumentSetting
    {
      get { return _SubjectLineInstrumentSetting; }
      set { _SubjectLineInstrumentSetting = value; RaisePropertyChanged("SubjectLineInstrumentSetting"); }
    }

    public InstrumentSetting SntpServerInstrumentSetting
    {
      get { return _SntpServerInstrumentSetting; }
      set { _SntpServerInstrumentSetting = value; RaisePropertyChanged("SntpServerInstrumentSetting"); }
    }

    public InstrumentSetting UserNameInstrumentSetting
    {
      get { return _UserNameInstrumentSetting; }
      set { _UserNameInstrumentSetting = value; RaisePropertyChanged("UserNameInstrumentSetting"); }
    }
    #endregion

    #region Protected Members
    /// <summary>
    /// Same test as in the constructor, applied to the collection carried by the broadcast rather
    /// than the application-wide one.
    /// </summary>
    protected void HandleAdvancedModeChange(ObservableCollection<AdvancedMode> modes)
    {
      CommSettingsAdvancedMode = modes.Any(x => x.Code == BELMETOAdvancedMode.nrgemailpassword);
    }

    /// <summary>
    /// Reverts every setting to its baseline by copying OldValue over CurrentValue; the view
    /// model's own dirty flags change only if these assignments cause SetIsDirtyValues to run
    /// through the subscribed handlers.
    /// </summary>
    public void Reset()
    {
      SmtpPortInstrumentSetting.CurrentValue = SmtpPortInstrumentSetting.OldValue;
      SmtpServerInstrumentSetting.CurrentValue = SmtpServerInstrumentSetting.OldValue;
      SntpServerInstrumentSetting.CurrentValue = SntpServerInstrumentSetting.OldValue;
      SendersEmailInstrumentSetting.CurrentValue = SendersEmailInstrumentSetting.OldValue;
      SendersNameInstrumentSetting.CurrentValue = SendersNameInstrumentSetting.OldValue;
      RecipientsNameInstrumentSetting.CurrentValue = RecipientsNameInstrumentSetting.OldValue;
      RecipientsEmailInstrumentSetting.CurrentValue = RecipientsEmailInstrumentSetting.OldValue;
      Port1InstrumentSetting.CurrentValue = Port1InstrumentSetting.OldValue;
      Port2InstrumentSetting.CurrentValue = Port2InstrumentSetting.OldValue;
      PasswordInstrumentSetting.CurrentValue = PasswordInstrumentSetting.OldValue;
      // The derived Next and End settings are restored before the frequency, time and duration
      // lines, so any handler triggered by those later assignments recomputes them from the
      // restored inputs.
      NextLoggerListeningInstrumentSetting.CurrentValue = NextLoggerListeningInstrumentSetting.OldValue;
      EndLoggerListeningInstrumentSetting.CurrentValue = EndLoggerListeningInstrumentSetting.OldValue;
      NextLoggerInitiatedInstrumentSetting.CurrentValue = NextLoggerInitiatedInstrumentSetting.OldValue;
      NextEmailInstrumentSetting.CurrentValue = NextEmailInstrumentSetting.OldValue;
      LoggerListeningDurationInstrumentSetting.CurrentValue = LoggerListeningDurationInstrumentSetting.OldValue;
      LoggerListeningTimeInstrumentSetting.CurrentValue = LoggerListeningTimeInstrumentSetting.OldValue;
      LoggerListeningFrequencyInstrumentSetting.CurrentValue = LoggerListeningFrequencyInstrumentSetting.OldValue;
      LoggerInitiatedTimeInstrumentSetting.CurrentValue = LoggerInitiatedTimeInstrumentSetting.OldValue;
      LoggerInitiatedFrequencyInstrumentSetting.CurrentValue = LoggerInitiatedFrequencyInstrumentSetting.OldValue;
      HostName1InstrumentSetting.CurrentValue = HostName1InstrumentSetting.OldValue;
      HostName2InstrumentSetting.CurrentValue = HostName2InstrumentSetting.OldValue;
      EnableSntpInstrumentSetting.CurrentValue = EnableSntpInstrumentSetting.OldValue;
      EnableGpsInstrumentSetting.CurrentValue = EnableGpsInstrumentSetting.OldValue;
      EnableBackupInstrumentSetting.CurrentValue = EnableBackupInstrumentSetting.OldValue;
      EmailTimeInstrumentSetting.CurrentValue = EmailTimeInstrumentSetting.OldValue;
      EmailFrequencyInstrumentSetting.CurrentValue = EmailFrequencyInstrumentSetting.OldValue;
      CcEmailInstrumentSetting.CurrentValue = CcEmailInstrumentSetting.OldValue;
      CcEmailSecondaryInstrumentSetting.CurrentValue = CcEmailSecondaryInstrumentSetting.OldValue;
      UserNameInstrumentSetting.CurrentValue = UserNameInstrumentSetting.OldValue;
      SubjectLineInstrumentSetting.CurrentValue = SubjectLineInstrumentSetting.OldValue;
    }

    /// <summary>
    /// Makes the current values the new baselines for every setting, typically after they were
    /// written to the logger; this method does not call SetIsDirtyValues itself.
    /// </summary>
    public void Saved()
    {
      // Email
      EmailFrequencyInstrumentSetting.OldValue = EmailFrequencyInstrumentSetting.CurrentValue;
      EmailTimeInstrumentSetting.OldValue = EmailTimeInstrumentSetting.CurrentValue;
      NextEmailInstrumentSetting.OldValue = NextEmailInstrumentSetting.CurrentValue;
      LoggerInitiatedFrequencyInstrumentSetting.OldValue = LoggerInitiatedFrequencyInstrumentSetting.CurrentValue;
      LoggerInitiatedTimeInstrumentSetting.OldValue = LoggerInitiatedTimeInstrumentSetting.CurrentValue;
      NextLoggerInitiatedInstrumentSetting.OldValue = NextLoggerInitiatedInstrumentSetting.CurrentValue;
      LoggerListeningFrequencyInstrumentSetting.OldValue = LoggerListeningFrequencyInstrumentSetting.CurrentValue;
      LoggerListeningTimeInstrumentSetting.OldValue = LoggerListeningTimeInstrumentSetting.CurrentValue;
      NextLoggerListeningInstrumentSetting.OldValue = NextLoggerListeningInstrumentSetting.CurrentValue;
      EndLoggerListeningInstrumentSetting.OldValue = EndLoggerListeningInstrumentSetting.CurrentValue;
      LoggerListeningDurationInstrumentSetting.OldValue = LoggerListeningDurationInstrumentSetting.CurrentValue;
      SmtpServerInstrumentSetting.OldValue = SmtpServerInstrumentSetting.CurrentValue;
      SmtpPortInstrumentSetting.OldValue = SmtpPortInstrumentSetting.CurrentValue;
      UserNameInstrumentSetting.OldValue = UserNameInstrumentSetting.CurrentValue;
      PasswordInstrumentSetting.OldValue = PasswordInstrumentSetting.CurrentValue;
      SendersEmailInstrumentSetting.OldValue = SendersEmailInstrumentSetting.CurrentValue;
      SendersNameInstrumentSetting.OldValue = SendersNameInstrumentSetting.CurrentValue;
      RecipientsEmailInstrumentSetting.OldValue = RecipientsEmailInstrumentSetting.CurrentValue;
      RecipientsNameInstrumentSetting.OldValue = RecipientsNameInstrumentSetting.CurrentValue;
      CcEmailInstrumentSetting.OldValue = CcEmailInstrumentSetting.CurrentValue;
      CcEmailSecondaryInstrumentSetting.OldValue = CcEmailSecondaryInstrumentSetting.CurrentValue;
      SubjectLineInstrumentSetting.OldValue = SubjectLineInstrumentSetting.CurrentValue;
      HostName1InstrumentSetting.OldValue = HostName1InstrumentSetting.CurrentValue;
      Port1InstrumentSetting.OldValue = Port1InstrumentSetting.CurrentValue;
      HostName2InstrumentSetting.OldValue = HostName2InstrumentSetting.CurrentValue;
      Port2InstrumentSetting.OldValue = Port2InstrumentSetting.CurrentValue;
      EnableBackupInstrumentSetting.OldValue = EnableBackupInstrumentSetting.CurrentValue;
      EnableSntpInstrumentSetting.OldValue = EnableSntpInstrumentSetting.CurrentValue;
      EnableGpsInstrumentSetting.OldValue = EnableGpsInstrumentSetting.CurrentValue;
      SntpServerInstrumentSetting.OldValue = SntpServerInstrumentSetting.CurrentValue;
    }

    /// <summary>
    /// Attaches the recompute handlers to the settings objects currently held: frequency, time and
    /// duration settings feed the CheckNext methods, and the remaining editable settings feed
    /// SetIsDirtyValues directly.
    /// </summary>
    protected void SetUpSettingsPropertiesHandlers()
    {
      // Removing before adding makes repeated calls leave exactly one subscription of this handler
      // on the same object, instead of stacking duplicates that would run the recompute several
      // times per change.
      EmailFrequencyInstrumentSetting.PropertyChanged -= CheckNextEmail;
      EmailFrequencyInstrumentSetting.PropertyChanged += CheckNextEmail;

      EmailTimeInstrumentSetting.PropertyChanged -= CheckNextEmail;
      EmailTimeInstrumentSetting.PropertyChanged += CheckNextEmail;

      // The CheckNext handlers end by calling SetIsDirtyValues, so these settings also update the
      // dirty flags without a second subscription.
      LoggerInitiatedFrequencyInstrumentSetting.PropertyChanged -= CheckNextLoggerInitiated;
      LoggerInitiatedFrequencyInstrumentSetting.PropertyChanged += CheckNextLoggerInitiated;

      LoggerInitiatedTimeInstrumentSetting.PropertyChanged -= CheckNextLoggerInitiated;
      LoggerInitiatedTimeInstrumentSetting.PropertyChanged += CheckNextLoggerInitiated;

      LoggerListeningFrequencyInstrumentSetting.PropertyChanged -= CheckNextLoggerListening;
      LoggerListeningFrequencyInstrumentSetting.PropertyChanged += CheckNextLoggerListening;

      LoggerListeningTimeInstrumentSetting.PropertyChanged -= CheckNextLoggerListening;
      LoggerListeningTimeInstrumentSetting.PropertyChanged += CheckNextLoggerListening;

      // Duration feeds the listening recompute because the end of the listening window is the next
      // start plus this duration.
      LoggerListeningDurationInstrumentSetting.PropertyChanged -= CheckNextLoggerListening;
      LoggerListeningDurationInstrumentSetting.PropertyChanged += CheckNextLoggerListening;

      // The derived Next and End settings are deliberately not subscribed, so recomputing them
      // does not trigger another recompute.
      SmtpServerInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SmtpServerInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      SmtpPortInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SmtpPortInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      UserNameInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      UserNameInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      PasswordInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      PasswordInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      SendersEmailInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SendersEmailInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      SendersNameInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SendersNameInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      RecipientsEmailInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      RecipientsEmailInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      RecipientsNameInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      RecipientsNameInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      CcEmailInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      CcEmailInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      CcEmailSecondaryInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      CcEmailSecondaryInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      SubjectLineInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SubjectLineInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      HostName1InstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      HostName1InstrumentSetting.PropertyChanged += SetIsDirtyValues;

      Port1InstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      Port1InstrumentSetting.PropertyChanged += SetIsDirtyValues;

      HostName2InstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      HostName2InstrumentSetting.PropertyChanged += SetIsDirtyValues;

      Port2InstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      Port2InstrumentSetting.PropertyChanged += SetIsDirtyValues;

      EnableBackupInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      EnableBackupInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      EnableSntpInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      EnableSntpInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      EnableGpsInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      EnableGpsInstrumentSetting.PropertyChanged += SetIsDirtyValues;

      SntpServerInstrumentSetting.PropertyChanged -= SetIsDirtyValues;
      SntpServerInstrumentSetting.PropertyChanged += SetIsDirtyValues;
    }

    /// <summary>
    /// Rebuilds each group flag from scratch as an OR of the IsDirty state of its settings, then
    /// combines them; any group flag is true if at least one member differs from its baseline.
    /// </summary>
    protected void SetIsDirtyValues(object sender, EventArgs e)
    {
      EmailIsDirty = EmailFrequencyInstrumentSetting.IsDirty ||
                      EmailTimeInstrumentSetting.IsDirty ||
                      SmtpServerInstrumentSetting.IsDirty ||
                      SmtpPortInstrumentSetting.IsDirty ||
                      UserNameInstrumentSetting.IsDirty ||
                      PasswordInstrumentSetting.IsDirty ||
                      SendersEmailInstrumentSetting.IsDirty ||
                      SendersNameInstrumentSetting.IsDirty ||
                      RecipientsEmailInstrumentSetting.IsDirty ||
                      RecipientsNameInstrumentSetting.IsDirty ||
                      CcEmailInstrumentSetting.IsDirty ||
                      CcEmailSecondaryInstrumentSetting.IsDirty ||
                      SubjectLineInstrumentSetting.IsDirty;

      // The listening duration setting counts toward this flag as well as toward
      // LoggerListeningIsDirty.
      LoggerInitiatedIsDirty = LoggerInitiatedFrequencyInstrumentSetting.IsDirty ||
                                LoggerInitiatedTimeInstrumentSetting.IsDirty ||
                                LoggerListeningDurationInstrumentSetting.IsDirty ||
                                HostName1InstrumentSetting.IsDirty ||
                                Port1InstrumentSetting.IsDirty ||
                                HostName2InstrumentSetting.IsDirty ||
                                Port2InstrumentSetting.IsDirty ||
                                EnableBackupInstrumentSetting.IsDirty;

      LoggerListeningIsDirty = LoggerListeningFrequencyInstrumentSetting.IsDirty ||
                              LoggerListeningTimeInstrumentSetting.IsDirty ||
                              LoggerListeningDurationInstrumentSetting.IsDirty;

      // Time-service group: the SNTP and GPS switches and the SNTP server name.
      TimeServiceIsDirty = EnableSntpInstrumentSetting.IsDirty ||
                            EnableGpsInstrumentSetting.IsDirty ||
                            SntpServerInstrumentSetting.IsDirty;





      // Assigning this property always sends a CommSettingChange message, so every settings
      // property change that reaches this method produces one broadcast.
      CommSettingIsDirty = EmailIsDirty ||
                            LoggerInitiatedIsDirty ||
                            LoggerListeningIsDirty ||
                            TimeServiceIsDirty;
    }

    /// <summary>
    /// Recomputes the next email time whenever the email frequency or time setting raises
    /// PropertyChanged, then refreshes the dirty flags.
    /// </summary>
    protected void CheckNextEmail(object sender, EventArgs e)
    {
      // Null when either input is missing; otherwise NextConnection returns a UTC instant and the
      // offset is added to show it in logger time.
      var nextConnection = EmailFrequencyInstrumentSetting.CurrentValue == null || EmailTimeInstrumentSetting.CurrentValue == null ? null :
      (DateTime?)NextConnection((FrequencyInterval)EmailFrequencyInstrumentSetting.CurrentValue,
                                (TimeSpan?)EmailTimeInstrumentSetting.CurrentValue) + LoggerTimeZoneOffset;

      // When the user has edited the inputs, only CurrentValue changes, so the derived time
      // follows the edit and Reset can still restore its baseline.
      if (EmailFrequencyInstrumentSetting.IsDirty
           || EmailTimeInstrumentSetting.IsDirty)
      {
        NextEmailInstrumentSetting.CurrentValue = nextConnection;
        
      }
      else
      {
        // When neither input is edited, the computed time is passed in both value positions, so
        // the displayed next time keeps moving with the clock without the inputs counting as
        // changed.
        NextEmailInstrumentSetting.SetInstrumentSetting(nextConnection, nextConnection, true, "NextEmailInstrumentSetting");

      }

      SetIsDirtyValues(sender, e);
    }

    /// <summary>
    /// Same scheme as CheckNextEmail, for the logger-initiated call frequency and time.
    /// </summary>
    protected void CheckNextLoggerInitiated(object sender, EventArgs e)
    {
      var nextConnection = LoggerInitiatedFrequencyInstrumentSetting.CurrentValue == null || LoggerInitiatedTimeInstrumentSetting.CurrentValue == null ? null :
      (DateTime?)NextConnection((FrequencyInterval)LoggerInitiatedFrequencyInstrumentSetting.CurrentValue,
                                (TimeSpan?)LoggerInitiatedTimeInstrumentSetting.CurrentValue) + LoggerTimeZoneOffset;


      if (LoggerInitiatedFrequencyInstrumentSetting.IsDirty
      || LoggerInitiatedTimeInstrumentSetting.IsDirty)
      {
        NextLoggerInitiatedInstrumentSetting.CurrentValue = nextConnection;
      }
        else
      {
        NextLoggerInitiatedInstrumentSetting.SetInstrumentSetting(nextConnection, nextConnection, true, "NextLoggerInitiatedInstrumentSetting");

      }

        SetIsDirtyValues(sender, e);

    }

    /// <summary>
    /// Same scheme as CheckNextEmail, for the listening window, but it also derives the window end
    /// from the duration setting.
    /// </summary>
    protected void CheckNextLoggerListening(object sender, EventArgs e)
    {
      var nextConnection = LoggerListeningFrequencyInstrumentSetting.CurrentValue == null || 
                           LoggerListeningTimeInstrumentSetting.CurrentValue == null ? null :
      (DateTime?)NextConnection((FrequencyInterval)LoggerListeningFrequencyInstrumentSetting.CurrentValue, (TimeSpan?)LoggerListeningTimeInstrumentSetting.CurrentValue) + LoggerTimeZoneOffset;
      // The end uses nextConnection, which is already in logger time, so the end is in logger time
      // too; a disabled frequency gives a null start and therefore a null end.
      DateTime? endLoggerListeningInstrumentSetting = LoggerListeningFrequencyInstrumentSetting.CurrentValue == null ||
                           LoggerListeningTimeInstrumentSetting.CurrentValue == null ? null :
      EndConnection(nextConnection, (Duration)LoggerListeningDurationInstrumentSetting.CurrentValue);

        // Duration is not part of this test, so a duration edit alone takes the else branch and
        // rewrites both the start and end values through SetInstrumentSetting.
        if (LoggerListeningFrequencyInstrumentSetting.IsDirty
        ||LoggerListeningTimeInstrumentSetting.IsDirty)
        {
          NextLoggerListeningInstrumentSetting.CurrentValue = nextConnection;
          EndLoggerListeningInstrumentSetting.CurrentValue = endLoggerListeningInstrumentSetting;
        }
        else
        {
          NextLoggerListeningInstrumentSetting.SetInstrumentSetting(nextConnection, nextConnection, true, "NextLoggerListeningInstrumentSetting");
          EndLoggerListeningInstrumentSetting.SetInstrumentSetting(endLoggerListeningInstrumentSetting, endLoggerListeningInstrumentSetting, true, "EndLoggerListeningInstrumentSetting");

        }

        SetIsDirtyValues(sender, e);
    }

    /// <summary>
    /// Returns the first instant strictly after now on a repeating grid that starts at the given
    /// UTC time of day on 1970-01-01 and steps by the frequency, or null when disabled or when no
    /// time is given.
    /// </summary>
    protected DateTime? NextConnection(FrequencyInterval frequency, TimeSpan? time)
    {
      // The time argument is a logger-local time of day; it is converted to UTC first because the
      // grid is built from seconds since the epoch in UTC.
      TimeSpan? timeToUse = LoggerTimeToUtc(time);

      if (frequency == FrequencyInterval.Disabled || !timeToUse.HasValue)
      {
        return null;
      }
      // ConvertToInt is treated as minutes, and multiplying by 60 gives the step in seconds,
      // matching the second-based arithmetic below; for example, a value of 60 gives a 3600-second
      // step.
      int intFrequency = frequency.ConvertToInt() * 60;
      int utcTime = Convert.ToInt32(timeToUse.Value.TotalSeconds);
      DateTime now, epochStart;
      now = DateTime.UtcNow;
      // The epoch is the origin for both the current time and the grid, so both are counted in
      // whole seconds from it.
      epochStart = new DateTime(1970, 1, 1);

      TimeSpan difference = now - epochStart;
      int currentTime = Convert.ToInt32(difference.TotalSeconds);

      // Integer division counts whole steps already past the anchor, and +1 moves to the next one.
      // Example: anchor 5400 s (01:30), step 3600 s, now 10000 s gives (4600/3600)+1 = 2. If now
      // is exactly 9000 s, the result is still 2, so a boundary that equals now is skipped.
      int div = ((currentTime - utcTime) / intFrequency) + 1;

      int next = utcTime + (div * intFrequency);

      // Continuing the example, 5400 + 2*3600 = 12600 s, which is 03:30 on the epoch day; the
      // result carries no UTC kind, and callers add LoggerTimeZoneOffset themselves.
      return epochStart.AddSeconds(next);
    }

    /// <summary>
    /// Computes the end of a listening window as start plus duration, or null when there is no
    /// start or the duration is Continuous.
    /// </summary>
    protected DateTime? EndConnection(DateTime? nextConnection, Duration duration)
    {
      DateTime? endConnection;
      if (!nextConnection.HasValue || duration == Duration.Continuous)
      {
        endConnection = null;
        return endConnection;
      }

      endConnection = nextConnection;

      // ConvertToInt of the duration is read as minutes; for example, a value of 30 turns a 02:00
      // start into a 02:30 end.
      TimeSpan minutes = TimeSpan.FromMinutes(duration.ConvertToInt());
      return endConnection + minutes;

    }

    /// <summary>
    /// Shifts a UTC time of day into logger time and wraps it back into a single day; null stays
    /// null. Example: 23:00 with an offset of +2:00 gives 25:00, which wraps to 01:00.
    /// </summary>
    public TimeSpan? UtcToLoggerTime(TimeSpan? time)
    {
      if (!time.HasValue) return null;

      time += LoggerTimeZoneOffset;

      // The test is strictly greater than, so a result of exactly 24:00 is left as is. A single
      // wrap in either direction is enough as long as the offset stays within one day.
      if (time > new TimeSpan(24, 0, 0))
      {
        time -= new TimeSpan(24, 0, 0);
      }
      if (time < new TimeSpan(0))
      {
        time += new TimeSpan(24, 0, 0);
      }

      return time;

    }

    /// <summary>
    /// Inverse of UtcToLoggerTime. Example: logger time 01:00 with an offset of +2:00 gives -01:00,
    /// which the negative branch wraps to 23:00 UTC.
    /// </summary>
    public TimeSpan? LoggerTimeToUtc(TimeSpan? time)
    {
      if (!time.HasValue) return null;
      time -= LoggerTimeZoneOffset;

      if (time > new TimeSpan(24, 0, 0))
      {
        time -= new TimeSpan(24, 0, 0);
      }
      if (time < new TimeSpan(0))
      {
        time += new TimeSpan(24, 0, 0);
      }

      return time;

    }

    /// <summary>
    /// Accepts an untyped value, for example a setting's CurrentValue; anything that is not a
    /// TimeSpan, including null, gives TimeSpan.Zero instead of throwing.
    /// </summary>
    public TimeSpan GetUtcTimeSpan(object value)
    {
      var valueAsTimeSpan = value as TimeSpan?;
      valueAsTimeSpan = LoggerTimeToUtc(valueAsTimeSpan);
      return valueAsTimeSpan ?? TimeSpan.Zero;
    }

    /// <summary>
    /// Turns a fractional hour offset into hours and minutes. Convert.ToInt32 on a decimal rounds
    /// half to even, so the minutes can be negative and still sum correctly: 5.5 gives 6 hours and
    /// -30 minutes, which is 5:30; -5.5 gives -6 hours and 30 minutes, which is -5:30.
    /// </summary>
    public void UpdateTimeZoneOffset(decimal loggerTimeZone)
    {
      int hoursOffset = Convert.ToInt32(loggerTimeZone);
      int minutesOffset =
        Convert.ToInt32((loggerTimeZone - Convert.ToInt32(loggerTimeZone))*60m);

      // Only the stored offset changes here; next times already computed keep the old offset until
      // a CheckNext handler runs again.
      LoggerTimeZoneOffset = new TimeSpan(hoursOffset, minutesOffset, 0);
    }

    #endregion
  }
}
