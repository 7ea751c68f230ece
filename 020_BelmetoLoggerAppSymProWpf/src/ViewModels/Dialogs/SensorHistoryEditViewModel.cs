/*
 * Backs a modal dialog that edits an existing sensor history entry for one logger channel, or
 * prepares a new one. Either constructor copies the starting values into properties and then
 * registers those properties for change tracking and validation. DisplayEditor shows the dialog
 * with this object as its data context and waits until the dialog closes. If the confirm path of
 * ChangeHistoryCommand ran, it builds a new SensorHistory from the edited values. Numeric fields
 * come in pairs, a typed value and the text the user types, and each setter keeps its partner in
 * step. The channel number decides which fields and choices apply: 1–12, 13–26, 27–99 (Modbus) and
 * 100 or more (calculated).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Data;
using log4net;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Models;
using Telerik.Windows.Controls;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon.Objects;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using Utilities = Belmeto.LoggerApp.SymPro.Wpf.AppCode.Utilities;
using Belmeto.LoggerApp.SymPro.Wpf.Dialogs;
using Belmeto.LoggerApp.SymPro.Wpf.Models;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    /// <summary>
    /// Overrides several base flags with fixed answers for the sensor-history dialog: never cached,
    /// always connected, never connected-and-not-sensor-history. Views bound to the shared base
    /// therefore show the editing layout.
    /// </summary>
    public class SensorHistoryEditViewModel : ChannelRatesCalculatedBase
    {
        /// <summary>
        /// Pairs a localized label with the data type it stands for, so ChannelModes can offer
        /// readable choices while the selection still yields an SVDataType.
        /// </summary>
        public class EnumString
        {
            public string PrettyPrint { get; set; }

            public SVDataType Value { get; set; }

            public EnumString(string prettyprint, SVDataType value)
            {
                this.PrettyPrint = prettyprint;
                this.Value = value;
            }
        }

        /// <summary>
        /// Only affects the window title that the first constructor builds; both modes otherwise
        /// load the same values.
        /// </summary>
        public enum DisplayModeEnum
        {
            Edit,
            Add
        }

        /// <summary>
        /// Starts true and no code here clears it, so IsSensorHistory reads true unless an outside
        /// caller sets it to false.
        /// </summary>
        bool _isSensorHistory = true;

        readonly ISymPROSite _site;
        /// <summary>
        /// Assigned only in DisplayEditor. OnChangeHistory closes this window, so the command can
        /// only run while a dialog opened by DisplayEditor is showing.
        /// </summary>
        SensorHistoryEdit _editModal;
        /// <summary>
        /// Filled on the first read of ChannelModes and then reused. Later changes to Channel or
        /// DataType do not rebuild the list.
        /// </summary>
        ObservableCollection<EnumString> _channelModes;
        byte _exportChannel;

        /// <summary>
        /// Loads every editable field from an existing entry. DataType is assigned before
        /// SetWatchProperties, so the Offset range registered there already matches the entry's
        /// vane kind.
        /// </summary>
        public SensorHistoryEditViewModel(SensorHistory sensorHistory, ISymPROSite site, DisplayModeEnum displayMode)
        {
            _isSensorHistory = true;
            // Keeps only the data-type entries whose display name equals the MODBUS_REGISTER name,
            // so the Modbus data-type choice shows that single value.
            ModbusDataTypes = Utilities.Generate(EnumDataSource.FromType<SVDataType>().Where(x => x.DisplayName == SVDataType.MODBUS_REGISTER.ToString()));

            this._site = site;
            // The stored boom angle becomes Bearing. That setter also fills BearingDisplay, so the
            // text box starts with the same number.
            this.Bearing = sensorHistory.BoomAngle;
            this.VaneMountingAngle = sensorHistory.VaneMountingAngle;
            this.Channel = sensorHistory.Channel;
            this.ExportChannel = sensorHistory.ExportChannel;
            this.Description = sensorHistory.Description;
            this.Height = sensorHistory.Height;
            // On an old vane type this setter forces SCMType to cup anemometer. SCMType is
            // assigned from the stored entry a few lines later, so the stored value wins.
            this.DataType = (SVDataType)sensorHistory.DataType;
            this.Offset = sensorHistory.Offset;
            this.VaneMountingAngle = sensorHistory.VaneMountingAngle;
            this.Slope = sensorHistory.ScaleFactor;
            this.ReferenceVoltage = (ChannelReferenceVoltage)sensorHistory.Voltage;
            // A missing SCM type becomes 0 before the enum cast.
            this.SCMType = (SVSCMTYPE)(sensorHistory.SCMType.HasValue ? sensorHistory.SCMType.Value : 0);
            this.SerialNum = sensorHistory.SerialNumber;
            var timeZone = site.DataStore.Descriptor.Location.TimeZoneOffset;
            // Stored times are shifted by the site's offset for display. For example, 12:00 with
            // offset -5 shows as 07:00. DisplayEditor subtracts the same offset, so saving without
            // edits gives back 12:00.
            this.TimeStamp = sensorHistory.TimeStamp.AddHours(timeZone);
            this.Units = sensorHistory.Units;
            this.IsMetric = true;
            this.MinDate = SVConstants.MIN_DATE;
            this.MaxDate = SVConstants.MAX_DATE;
            this.MathType = (ChannelMathType)sensorHistory.MathType;
            // Explicit double-to-decimal casts throw OverflowException for NaN, infinity or values
            // beyond the decimal range.
            this.ThermistorA = (decimal)sensorHistory.ThermistorA;
            this.ThermistorB = (decimal)sensorHistory.ThermistorB;
            this.ThermistorC = (decimal)sensorHistory.ThermistorC;
            this.Excitation = (SVChannelExcitation)sensorHistory.ExcitationValue;
            this.ExcitationMode = (SVChannelExcitationMode)sensorHistory.ExcitationMode;
            this.AnalogMode = (SVAnalogMode)sensorHistory.AnalogMode;
            this.Coil = sensorHistory.SignalType;
            this.Pullup = sensorHistory.EnabledInternalPullUp;
            // Dead bands are turned into text with the current culture. DisplayEditor parses them
            // back with the same culture, so a value survives a round trip.
            this.DeadBandEast = sensorHistory.DeadBandEastSide.ToString(CultureInfo.CurrentCulture);
            this.DeadBandWest = sensorHistory.DeadBandWestSide.ToString(CultureInfo.CurrentCulture);
            this.DataMode = sensorHistory.DataMode;

            // Edit mode and Add mode differ only in which resource string starts the title.
            var editTitle = displayMode == DisplayModeEnum.Edit ? App.GetUIString("SHEditWindowTitle") : App.GetUIString("SHAddWindowTitle");
            // ChannelDesc reads Channel, which was set above, so the title carries the channel
            // number.
            this.WindowTitle = editTitle + " - " + App.GetUIString("ChanLabel") + " " + ChannelDesc;

            // WatchProperty receives each property's current value, so this call must come after
            // all the assignments above.
            SetWatchProperties();

            // Only channels 27 to 99 load serial port, slave address, device and measurand data.
            if (IsModbusChannel)
            {
                this.SerialPort = (Rs485SerialPort)sensorHistory.CommPort;
                this.SlaveAddress = sensorHistory.SlaveAddress.ToString();
                _sensorConfigurationFactory = new SensorConfigurationFactory();
                // Reads the sensor definitions from the path in the user settings. Until this
                // runs, SensorDefinitions returns an empty list.
                _sensorConfigurationFactory.LoadConfigurations(string.Empty, UserSettings.SensorConfigurationsPath.Value);
                this.Device = _sensorConfigurationFactory.GetSerialConfiguration(sensorHistory.DeviceId);
                // Finds the channel definition by device id and starting register address of the
                // stored entry.
                this.Measurand = _sensorConfigurationFactory.GetSerialChannelDefinition(sensorHistory.DeviceId, sensorHistory.RegisterAddress);
            }

            // Channels 100 and above show which source channels feed the calculation.
            if (this.IsCalculatedChannel)
            {
                this.Channel = sensorHistory.Channel;
                this.CalculationType = sensorHistory.CalculatedFunction;

                // Each source is shown as the localized channel label plus its number. For
                // example, GHI channel 5 shows as the label followed by " 5".
                this.GhiSourceChannelDisplay = $"{App.GetUIString("Channel")} {sensorHistory.CalculatedGHIChannel}";
                this.DifSourceChannelDisplay = $"{App.GetUIString("Channel")} {sensorHistory.CalculatedDIFChannel}";
                this.NumeratorSourceChannelDisplay = $"{App.GetUIString("Channel")} {sensorHistory.NumeratorChannel}";
                this.DenominatorSourceChannelDisplay = $"{App.GetUIString("Channel")} {sensorHistory.DenominatorChannel}";
                this.InputSourceChannelDisplay = $"{App.GetUIString("Channel")} {sensorHistory.InputChannel}";

                // The stored function's resource key selects the localized name of the calculation
                // type.
                this.CalculationTypeDisplay = App.GetUIString(sensorHistory.CalculatedFunction.GetResourceKeyID());
            }
        }

        /// <summary>
        /// Prepares a blank entry for a given channel and time. Neutral defaults are used: zero
        /// angles and offset, slope 1, no SCM type and empty text.
        /// </summary>
        public SensorHistoryEditViewModel(DateTime timeStamp, byte channel, ISymPROSite site)
        {
            this._site = site;
            this.Bearing = 0;
            this.VaneMountingAngle = 0;
            this.Channel = channel;
            this.ExportChannel = channel;
            this.Description = String.Empty;
            this.Height = 0;

            // For channels 1–12 DataType stays null. IsOldVaneType is then false, Offset gets the
            // wide ±900000 range and DisplaySlopeAndOffset is true.
            if (channel > 12)
                this.DataType = SVDataType.ExtendedAnalog;

            this.Offset = 0;
            this.Slope = 1;
            this.SCMType = SVSCMTYPE.None;
            this.SerialNum = String.Empty;
            var timeZone = site.DataStore.Descriptor.Location.TimeZoneOffset;
            // Uses the same site offset shift as the other constructor, so DisplayEditor's reverse
            // shift restores the given time.
            this.TimeStamp = timeStamp.AddHours(timeZone);
            this.Units = String.Empty;
            this.MinDate = SVConstants.MIN_DATE;
            this.MaxDate = SVConstants.MAX_DATE;

            // Unlike the other constructor, this uses the edit title resource as a format string
            // with the channel number as its argument.
            this.WindowTitle = string.Format(App.GetUIString("SHEditWindowTitle"), this.Channel);

            // _isSensorHistory keeps its initializer value of true here.
            this.SetWatchProperties();
        }

        /// <summary>
        /// Registers each editable property with its current value and, for numeric ones, a range
        /// rule. The typed value and its display text get the same rule, so both report the same
        /// error. The Offset rule is chosen here from the current vane kind, and the DataType
        /// setter replaces it later. The handler is attached at the end, and each constructor calls
        /// this method once.
        /// </summary>
        private void SetWatchProperties()
        {
            var heightRange = new DoubleRangeValidationRule(0, 500, 2);
            var angleRange = new DoubleRangeValidationRule(0, 359.9, 1);
            var vaneMountingAngleRange = new DoubleRangeValidationRule(0, 359.9, 1);
            var slopeRange = new DoubleRangeValidationRule(-900000, 900000, 5);
            // Old vane types read offsets as an angle from 0 to 359.9. Every other type allows
            // -900000 to 900000.
            var offsetRange = IsOldVaneType() ? new DoubleRangeValidationRule(0, 359.9, 1) : new DoubleRangeValidationRule(-900000, 900000, 5);

            WatchProperty(Bearing, "Bearing", angleRange);
            WatchProperty(BearingDisplay, "BearingDisplay", angleRange);

            WatchProperty(DataType, "DataType");
            WatchProperty(Description, "Description");
            WatchProperty(SerialNum, "SerialNum");

            WatchProperty(Height, "Height", heightRange);
            WatchProperty(HeightDisplay, "HeightDisplay", heightRange);

            WatchProperty(Offset, "Offset", offsetRange);
            WatchProperty(VaneMountingAngle, "VaneMountingAngle", vaneMountingAngleRange);
            WatchProperty(VaneMountingAngleDisplay, "VaneMountingAngleDisplay", vaneMountingAngleRange);
            WatchProperty(OffsetDisplay, "OffsetDisplay", offsetRange);

            WatchProperty(Slope, "Slope", slopeRange);
            WatchProperty(SlopeDisplay, "SlopeDisplay", slopeRange);
            WatchProperty(Units, "Units");

            WatchProperty(SCMType, "SCMType");
            WatchProperty(ExportChannel, "ExportChannel");

            WatchProperty(DataMode, "DataMode");

            WatchProperty(SerialPort, "SerialPort");
            // Modbus unicast slave addresses run from 1 to 247.
            WatchProperty(SlaveAddress, "SlaveAddress", new IntegerRangeValidationRule(1, 247));
            WatchProperty(Device, "Device");
            WatchProperty(Measurand, "Measurand");
            WatchProperty(CalculationType, nameof(CalculationType));

            // Attached after all watches are registered. Every later PropertyChanged on this
            // object reaches the dirty-tracking handler.
            PropertyChanged += DirtyableObject_PropertyChanged;
        }

        /// <summary>
        /// A null DataType counts as not an old vane.
        /// </summary>
        private bool IsOldVaneType()
        {
            return DataType.HasValue ? DataType.Value.IsOldVane() : false;
        }

        public bool IsAnyVaneType
        {
            get
            {
                // False while no data type is chosen. The DataType setter raises a change for this
                // property.
                return DataType.HasValue ? DataType.Value.IsAnyVane() : false;
            }
        }

        public bool IsNewVane
        {
            get
            {
                // True only for ExtendedAnalog; a null DataType gives false.
                return this.DataType.HasValue && this.DataType == SVDataType.ExtendedAnalog;
            }
        }

        /// <summary>
        /// Starts from the connected logger's firmware support, or false with no logger.
        /// ExtendedAnalog and Calculated then force true, while Vane and Generic force false. Any
        /// other type, or null, keeps the firmware answer. For example, with no logger and IEPE the
        /// result is false.
        /// </summary>
        public bool IsExtendedAnalog
        {
            get
            {
                var result = false;
                if (_site?.ConnectedDevices?.Logger != null)
                {
                    result = _site.ConnectedDevices.Logger.FirmwareSupportsExtendedAnalog();
                }

                if (this.DataType == SVDataType.ExtendedAnalog ||
                    this.DataType == SVDataType.Calculated)
                {
                    result = true;
                }
                else if (this.DataType == SVDataType.Vane ||
                    this.DataType == SVDataType.Generic)
                {
                    result = false;
                }

                return result;
            }
        }

        /// <summary>
        /// Builds a new list of allowed export targets on each read: channels 1–26, fewer on one
        /// wiring panel type, then only those in the same group as Channel. For example, Channel 15
        /// on panel type 2 gives 13–17 and 20–22. Modbus and calculated channels fall in the
        /// above-12 group.
        /// </summary>
        public IEnumerable<byte> ExportChannels
        {
            get
            {
                var channels = new byte[26];

                for (byte i = 0; i < 26; i++)
                {
                    channels[i] = (byte)(i + 1);
                }

                // Wiring panel type 2 removes ten channel numbers from the choice.
                if (_site.DataStore.GetSiteProperty().WiringPanelType.Equals((byte)2))
                {
                    var omittedChannels = new byte[] { 9, 10, 11, 12, 18, 19, 23, 24, 25, 26 };
                    channels = channels.Where(c => !omittedChannels.Contains(c)).ToArray();
                }

                var maxDigitalChannel = 12;

                // Channels up to 12 may only export to 1–12, and all others only to 13 and above,
                // so an export never crosses the two groups.
                if (this.Channel <= maxDigitalChannel)
                {
                    channels = channels.Where(c => c <= maxDigitalChannel).ToArray();
                }
                else
                {
                    channels = channels.Where(c => c > maxDigitalChannel).ToArray();
                }

                return channels;
            }
        }

        public byte ExportChannel
        {
            get { return _exportChannel; }
            set
            {
                _exportChannel = value;
                // Raised on every assignment, even when the value is the same.
                this.RaisePropertyChanged("ExportChannel");
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged. They carry the loaded values unchanged
        /// into the SensorHistory that DisplayEditor builds.
        /// </summary>
        public SVChannelExcitationMode ExcitationMode { get; set; }
        public SVChannelExcitation Excitation { get; set; }

        /// <summary>
        /// Kept as text and parsed only in DisplayEditor. Text that is empty or does not parse
        /// leaves the new entry's default.
        /// </summary>
        public string DeadBandEast { get; set; }
        public string DeadBandWest { get; set; }

        public SVAnalogMode AnalogMode { get; set; }
        public ChannelReferenceVoltage ReferenceVoltage { get; set; }
        public ChannelMathType MathType { get; set; }
        public decimal ThermistorA { get; set; }
        public decimal ThermistorB { get; set; }
        public decimal ThermistorC { get; set; }

        public bool Coil { get; set; }
        public bool Pullup { get; set; }

        /// <summary>
        /// DisplayEditor turns this mode into the separate statistical and raw sample flags.
        /// </summary>
        public SVDataMode DataMode { get; set; }

        double? _bearing;
        public double? Bearing
        {
            get { return _bearing; }
            set
            {
                // The value is stored without a range check; only text entered through
                // BearingDisplay is checked.
                _bearing = value;
                this.RaisePropertyChanged("Bearing");
                this.RaisePropertyChanged("TotalVaneDirectionOffset");
                // The display text is replaced only when it is blank or parses to a different
                // number. Text such as "45.0" therefore stays as typed while Bearing is 45. This
                // check also ends the loop between the two setters.
                if (string.IsNullOrWhiteSpace(BearingDisplay) || _bearing != double.Parse(BearingDisplay))
                    BearingDisplay = _bearing.ToString();
            }
        }

        private string _bearingDisplay;
        public string BearingDisplay
        {
            get { return _bearingDisplay; }
            set
            {
                // Storing and raising only on a real change stops the display setter and
                // SetBoomAngle from calling each other forever.
                if (value != _bearingDisplay)
                {
                    _bearingDisplay = value;
                    this.RaisePropertyChanged("BearingDisplay");

                    // Valid text also updates Bearing. Text that fails the 0–359.9 rule stays on
                    // screen while Bearing keeps its old value.
                    SetBoomAngle(value);
                }
            }
        }
        
        public string TotalVaneDirectionOffset
        {
            get
            {
                // Adds the three angles and wraps at 360, with one decimal. For example, 10 + 300
                // + 90 = 400 gives "40.0". C# % keeps the sign, so an offset of -100 with zero
                // angles gives "-100.0". Reading this throws InvalidOperationException if any of
                // the three is null.
                return ((Offset.Value + VaneMountingAngle.Value + Bearing.Value) % 360).ToString("0.0");
            }
        }
        
        byte _channel;
        public byte Channel
        {
            get { return _channel; }
            set { 
                _channel = value;
                
                this.RaisePropertyChanged("Channel");
                // DisplayExcitation depends only on the channel number, so it is raised here.
                // Other channel-based flags are not raised.
                this.RaisePropertyChanged("DisplayExcitation");
            }
        }

        /// <summary>
        /// Modbus channels 27–99 fall through to Analog, since only 12 and below and 100 and above
        /// have their own cases.
        /// </summary>
        public SVChannelType ChannelType
        {
            get
            {
                if (this.Channel <= 12)
                    return Belmeto.SymProCommon.Enums.SVChannelType.Digital;

                if (this.Channel >= 100)
                    return Belmeto.SymProCommon.Enums.SVChannelType.Calculation;

                // Default return type
                return Belmeto.SymProCommon.Enums.SVChannelType.Analog;
            }
        }

        public string ChannelDesc
        {
            get { return this.Channel.ToString(); }
        }

        string _description;
        public string Description
        {
            get { return _description; }
            set { _description = value; this.RaisePropertyChanged("Description"); }
        }
        
        decimal? _height;
        public decimal? Height
        {
            get { return _height; }
            set
            {
                // Stored without the 0–500 check; that check only applies to text entered through
                // HeightDisplay.
                _height = value;

                this.RaisePropertyChanged("Height");

                // Same sync as Bearing: the text is rewritten only when it is blank or names a
                // different number, so "2.50" is kept for a height of 2.5.
                if (String.IsNullOrWhiteSpace(HeightDisplay) || _height != Decimal.Parse(HeightDisplay))
                    HeightDisplay = _height.ToString();
            }
        }

        private string _heightDisplay;
        public string HeightDisplay
        {
            get { return _heightDisplay; }
            set
            {
                if (value != _heightDisplay)
                {
                    _heightDisplay = value;
                    this.RaisePropertyChanged("HeightDisplay");

                    // SetHeight validates the text and, if it passes, writes Height. Height's
                    // setter then sees equal values and leaves this text alone.
                    SetHeight(value);
                }
            }
        }

        SVDataType? _dataType;
        public SVDataType? DataType
        {
            get { return _dataType; }
            set
            {
                _dataType = value;

                // Clearing the type skips the SCM default and the rule rebuild, but the
                // notifications below still fire.
                if (_dataType != null)
                {
                    // Choosing an old vane type sets the SCM type to cup anemometer.
                    if (IsOldVaneType()) SCMType = SVSCMTYPE.CUP_ANEMOMETER;

                    // Set validation rule that is dependent on DataType at the time of watch setup
                    if (this.WatchList.Count > 0)
                    {
                        var offsetItem = this.WatchList.FirstOrDefault(i => i.Key == "Offset");
                        var offsetDisplayItem = this.WatchList.FirstOrDefault(i => i.Key == "OffsetDisplay");

                        // FirstOrDefault gives an entry with a null key when Offset is not
                        // watched. Offset and OffsetDisplay are registered together, so the
                        // display entry is present whenever this one is.
                        if (offsetItem.Key != null)
                        {
                            offsetItem.Value.ValidationRules.Clear();
                            offsetDisplayItem.Value.ValidationRules.Clear();

                            // Both rule lists are cleared, then rebuilt: the 0–359.9 rule for old
                            // vane types, and the ±900000 rule whenever the type is not Vane.
                            if (IsOldVaneType())
                            {
                                offsetItem.Value.ValidationRules.Add(new DoubleRangeValidationRule(0, 359.9, 1));
                                offsetDisplayItem.Value.ValidationRules.Add(new DoubleRangeValidationRule(0, 359.9, 1));
                            }
                            if (DataType != SVDataType.Vane)
                            {
                                offsetItem.Value.ValidationRules.Add(new DoubleRangeValidationRule(-900000, 900000, 5));
                                offsetDisplayItem.Value.ValidationRules.Add(new DoubleRangeValidationRule(-900000, 900000, 5));
                            }

                            // Raising both names makes the current offset be checked again against
                            // the new rules.
                            this.RaisePropertyChanged("Offset");
                            this.RaisePropertyChanged("OffsetDisplay");
                        }
                    }
                }

                // These properties all depend on DataType, so the view refreshes them.
                this.RaisePropertyChanged("DataType");
                this.RaisePropertyChanged("IsAnyVaneType");
                this.RaisePropertyChanged("DisplaySlopeAndOffset");
                this.RaisePropertyChanged("DisplayThirdPane");
            }
        }
        
        double? _offset;
        public double? Offset
        {
            get { return _offset; }
            set
            {
                // A null assignment is stored as 0, so after any assignment Offset has a value and
                // DisplayEditor copies it.
                _offset = value.GetValueOrDefault(0);
                this.RaisePropertyChanged("Offset");
                this.RaisePropertyChanged("TotalVaneDirectionOffset");
                // Same sync pattern as Bearing: blank text or a different number is replaced by
                // the stored value's text.
                if (string.IsNullOrWhiteSpace(OffsetDisplay) || _offset != double.Parse(OffsetDisplay))
                    OffsetDisplay = _offset.ToString();
            }
        }

        private string _offsetDisplay;
        public string OffsetDisplay
        {
            get { return _offsetDisplay; }
            set
            {
                if (value != _offsetDisplay)
                {
                    _offsetDisplay = value;
                    this.RaisePropertyChanged("OffsetDisplay");

                    // SetOffset checks the text against the current vane kind before updating
                    // Offset.
                    SetOffset(value);
                }
            }
        }

        double? _vaneMountingAngle;
        // Vanes mounting angle, aka Orientation
        public double? VaneMountingAngle
        {
            get { return _vaneMountingAngle; }
            set
            {
                // A null assignment is stored as 0.
                _vaneMountingAngle = value.GetValueOrDefault(0);
                this.RaisePropertyChanged("VaneMountingAngle");
                this.RaisePropertyChanged("TotalVaneDirectionOffset");
                if (string.IsNullOrWhiteSpace(VaneMountingAngleDisplay) || _vaneMountingAngle != double.Parse(VaneMountingAngleDisplay))
                    VaneMountingAngleDisplay = _vaneMountingAngle.ToString();
            }
        }

        private string _vaneMountingAngleDisplay;
        public string VaneMountingAngleDisplay
        {
            get { return _vaneMountingAngleDisplay; }
            set
            {
                if (value != _vaneMountingAngleDisplay)
                {
                    _vaneMountingAngleDisplay = value;
                    // Unlike the other display setters, this updates the typed value before
                    // raising its own change, and it also refreshes the summed vane direction.
                    SetVaneMountingAngle(_vaneMountingAngleDisplay);
                    this.RaisePropertyChanged("VaneMountingAngleDisplay");
                    this.RaisePropertyChanged("TotalVaneDirectionOffset");
                }
            }
        }

        double? _slope;
        public double? Slope
        {
            get { return _slope; }
            set
            {
                // A null assignment becomes 1.0. Blank text in SlopeDisplay goes through
                // SetScaleFactor as "0", so clearing the box sets the slope to 0, not 1.
                _slope = value.GetValueOrDefault(1.0);
                this.RaisePropertyChanged("ScaleFactor");
                if (string.IsNullOrWhiteSpace(SlopeDisplay) || _slope != double.Parse(SlopeDisplay))
                    SlopeDisplay = _slope.ToString();
            }
        }

        private string _slopeDisplay;
        public string SlopeDisplay
        {
            get { return _slopeDisplay; }
            set
            {
                if (value != _slopeDisplay)
                {
                    _slopeDisplay = value;
                    this.RaisePropertyChanged("ScaleFactorDisplay");
                    // Text that fails the ±900000 rule stays shown while Slope keeps its previous
                    // value.
                    SetScaleFactor(value);
                }
            }
        }

        SVSCMTYPE _scmType;
        public SVSCMTYPE SCMType
        {
            get { return _scmType; }
            set
            {
                _scmType = value;
                this.RaisePropertyChanged("SCMType");
                // DisplayCalculation depends on the SCM type, so it is raised with every change.
                this.RaisePropertyChanged("DisplayCalculation");
            }
        }

        string _serialNum;
        public string SerialNum
        {
            get { return _serialNum; }
            set { _serialNum = value; this.RaisePropertyChanged("SerialNumber"); }
        }

        /// <summary>
        /// Holds site-local time; both constructors add the site offset and DisplayEditor removes
        /// it.
        /// </summary>
        DateTime _timestamp;
        public DateTime TimeStamp
        {
            get { return _timestamp; }
            set { _timestamp = value; this.RaisePropertyChanged("TimeStamp"); }
        }

        string _units;
        public string Units
        {
            get { return _units; }
            set { _units = value; this.RaisePropertyChanged("Units"); }
        }

        /// <summary>
        /// The first constructor sets this to true and nothing else here reads it.
        /// </summary>
        bool _isMetric;
        public bool IsMetric
        {
            get { return _isMetric; }
            set
            {
                _isMetric = value;

                this.RaisePropertyChanged("IsMetric");
            }
        }

        bool _changeSensorHistory;
        /// <summary>
        /// Set by OnChangeHistory just before the dialog closes. DisplayEditor reads it to decide
        /// whether to return an entry or null.
        /// </summary>
        public bool ChangeSensorHistory
        {
            get { return _changeSensorHistory; }
            set { _changeSensorHistory = value; this.RaisePropertyChanged("ChangeSensorHistory"); }
        }

        public bool IsChannelMergeModeOn
        {
            get
            {
                // True when any active advanced mode has the channel-merge code.
                return AdvancedModesContainer.AdvancedModeCollection.Any(mode => mode.Code.Equals(BELMETOAdvancedMode.BelmetoChannelMerge));
            }
        }

        public bool IsSensorAdvancedModeOn
        {
            get
            {
                // True when any active advanced mode has the sensor code. This enables
                // DisplayAnalogMode and always shows the third pane.
                return this.AdvancedModesContainer.AdvancedModeCollection.Any(mode => mode.Code.Equals(BELMETOAdvancedMode.nrgsensor));
            }
        }

        RelayCommand<bool> _changeHistoryCommand;
        public ICommand ChangeHistoryCommand
        {
            // Created on first read and reused afterwards, so every binding shares one command.
            get
            {
                if (this._changeHistoryCommand != null)
                {
                    return _changeHistoryCommand;
                }

                this._changeHistoryCommand = new RelayCommand<bool>(OnChangeHistory);
                return this._changeHistoryCommand;
            }
        }
        /// <summary>
        /// A true argument confirms and a false one cancels. Confirming with any validation message
        /// shows the message and keeps the dialog open. Cancelling skips validation and closes with
        /// ChangeSensorHistory set to false.
        /// </summary>
        public void OnChangeHistory(bool changeHistory)
        {
            if (changeHistory && this.ValidationMessage() != string.Empty)
            {
                Belmeto.LoggerApp.SymPro.Wpf.Models.SymProAppContext.Instance.ShowMessageBox(this.ValidationMessage());
                return;
            }
            this.ChangeSensorHistory = changeHistory;
            _editModal.Close();
        }

        public bool DisplaySlopeAndOffset
        {
            get
            {
                // A null DataType also counts as not Generic, so slope and offset show until
                // Generic is chosen.
                return this.DataType != SVDataType.Generic;
            }
        }

        public bool DisplayCalculation
        {
            get
            {
                // Shown for the two listed combined sensor SCM types, or whenever the data type is
                // Calculated.
                return (SCMType == SVSCMTYPE.HYBVANE024A || SCMType == SVSCMTYPE.VECMET_2D024A) || this.DataType == SVDataType.Calculated;
            }
        }

        public bool DisplayThirdPane
        {
            get
            {
                // True when any part of the third pane applies. Every channel up to 12 shows
                // signal type, so those channels always get the pane.
                return DisplaySignalType || DisplayExcitation || DisplayCalculation || IsSensorAdvancedModeOn;
            }
        }
        public bool DisplayExcitation
        {
            get
            {
                // Only channels 13 to 19 show excitation; 20 and above do not.
                return this.Channel > 12 && this.Channel < 20;
            }
        }

        public bool DisplaySignalType
        {
            get
            {
                return this.Channel <= 12;
            }
        }

        public bool DisplayAnalogMode
        {
            get
            {
                // Needs both an analog channel (above 12) and the sensor advanced mode.
                return this.Channel > 12 && IsSensorAdvancedModeOn;
            }
        }

        /// <summary>
        /// Get-only, so the title is fixed once a constructor has built it.
        /// </summary>
        public string WindowTitle { get; }
        public DateTime MinDate { get; set; }
        public DateTime MaxDate { get; set; }
        public DateTime EndDate { get; set; }

        /// <summary>
        /// Chosen once on first read. Channels up to 12 get UINT_32 and Frequency. Above 12 with
        /// extended analog, channels 20 and up also get Calculated besides ExtendedAnalog, IEPE and
        /// ANALOG_MATH, and 13–19 get three entries. Without extended analog the choices are
        /// Generic, Vane, IEPE and ANALOG_MATH. For example, channel 21 on supporting firmware gets
        /// four entries. IsExtendedAnalog is read at that first moment, so the current DataType
        /// affects the result.
        /// </summary>
        public ObservableCollection<EnumString> ChannelModes
        {
            get
            {
                if (this._channelModes != null)
                {
                    return this._channelModes;
                }

                if (this.Channel <= 12)
                {
                    this._channelModes = new ObservableCollection<EnumString>
                    {
                        new EnumString(App.GetUIString(SVDataType.UINT_32.GetResourceKeyID()), SVDataType.UINT_32),
                        new EnumString(App.GetUIString(SVDataType.Frequency.GetResourceKeyID()), SVDataType.Frequency)
                    };
                }
                else
                {
                    if (this.IsExtendedAnalog)
                    {
                        if (this.Channel >= 20)
                        {
                            this._channelModes = new ObservableCollection<EnumString>
                            {
                                new EnumString(App.GetUIString(SVDataType.ExtendedAnalog.GetResourceKeyID()), SVDataType.ExtendedAnalog),
                                new EnumString(App.GetUIString(SVDataType.IEPE.GetResourceKeyID()), SVDataType.IEPE),
                                new EnumString(App.GetUIString(SVDataType.ANALOG_MATH.GetResourceKeyID()), SVDataType.ANALOG_MATH),
                                new EnumString(App.GetUIString(SVDataType.Calculated.GetResourceKeyID()), SVDataType.Calculated)
                            };
                        }
                        else
                        {
                            this._channelModes = new ObservableCollection<EnumString>
                            {
                                new EnumString(App.GetUIString(SVDataType.ExtendedAnalog.GetResourceKeyID()), SVDataType.ExtendedAnalog),
                                new EnumString(App.GetUIString(SVDataType.IEPE.GetResourceKeyID()), SVDataType.IEPE),
                                new EnumString(App.GetUIString(SVDataType.ANALOG_MATH.GetResourceKeyID()), SVDataType.ANALOG_MATH)
                            };
                        }
                    }
                    else
                    {
                        this._channelModes = new ObservableCollection<EnumString>
                        {
                            new EnumString(App.GetUIString(SVDataType.Generic.GetResourceKeyID()), SVDataType.Generic),
                            new EnumString(App.GetUIString(SVDataType.Vane.GetResourceKeyID()), SVDataType.Vane),
                            new EnumString(App.GetUIString(SVDataType.IEPE.GetResourceKeyID()), SVDataType.IEPE),
                            new EnumString(App.GetUIString(SVDataType.ANALOG_MATH.GetResourceKeyID()), SVDataType.ANALOG_MATH)
                        };
                    }

                }

                return this._channelModes;
            }
        }

        IAdvancedModesContainer _advancedModesContainer;
        public IAdvancedModesContainer AdvancedModesContainer
        {
            // Falls back to the application context on first read and keeps it. The internal
            // setter can supply another container, which then takes the place of that default.
            get { return this._advancedModesContainer ?? (this._advancedModesContainer = SymProAppContext.Instance); }
            internal set { this._advancedModesContainer = value; }
        }

        /// <summary>
        /// Opens a new modal window owned by the main window, with this object as its data context.
        /// ShowDialog blocks until the window closes. An entry comes back only if the confirm path
        /// set ChangeSensorHistory; cancelling returns null.
        /// </summary>
        public SensorHistory DisplayEditor()
        {
            this._editModal = new SensorHistoryEdit
            {
                Owner = Application.Current.MainWindow,
                DataContext = this
            };

            this._editModal.ShowDialog();

            if (this.ChangeSensorHistory)
            {
                // Subtracting the same site offset that the constructors added returns TimeStamp
                // to the stored time basis.
                var timeZone = _site.DataStore.Descriptor.Location.TimeZoneOffset;

                var sensorHistory = new SensorHistory
                {
                    AnalogMode = (byte)AnalogMode,
                    BoomAngle = this.Bearing,
                    Channel = this.Channel,
                    EnabledInternalPullUp = this.Pullup,
                    ExcitationMode = (byte)ExcitationMode,
                    ExcitationValue = (byte)Excitation,
                    ExportChannel = ExportChannel,
                    Description = this.Description,
                    Height = this.Height,
                    MathType = (byte)this.MathType,
                    SCMType = (byte)this.SCMType,
                    SerialNumber = this.SerialNum,
                    SignalType = Coil,
                    ThermistorA = (double)ThermistorA,
                    ThermistorB = (double)ThermistorB,
                    ThermistorC = (double)ThermistorC,
                    TimeStamp = this.TimeStamp.AddHours(-timeZone),
                    Units = this.Units,
                    Voltage = (byte)ReferenceVoltage
                };

                // Nullable values are copied only when present; a missing one leaves the new
                // entry's default.
                if (DataType.HasValue) sensorHistory.DataType = (short)DataType.Value;
                if (Offset.HasValue) sensorHistory.Offset = (double)Offset.Value;
                if (Slope.HasValue) sensorHistory.ScaleFactor = (double)Slope.Value;
                if (VaneMountingAngle.HasValue) sensorHistory.VaneMountingAngle = (double)VaneMountingAngle.Value;

                // Statistical gives only the stat flag, Raw gives only the raw flag and
                // StatisticalAndRaw gives both. Any other mode gives neither.
                sensorHistory.StatDataEnable = (this.DataMode == SVDataMode.Statistical || this.DataMode == SVDataMode.StatisticalAndRaw);
                sensorHistory.RawSampleEnable = (this.DataMode == SVDataMode.StatisticalAndRaw || this.DataMode == SVDataMode.Raw);

                double value;

                // Text that is empty or does not parse leaves the new entry's default dead band.
                if (!string.IsNullOrEmpty(this.DeadBandEast) && double.TryParse(this.DeadBandEast, out value))
                    sensorHistory.DeadBandEastSide = value;

                if (!string.IsNullOrEmpty(this.DeadBandWest) && double.TryParse(this.DeadBandWest, out value))
                    sensorHistory.DeadBandWestSide = value;

                return sensorHistory;
            }

            return null;
        }

        RelayCommand<object> _helpClickCommand;
        public ICommand HelpClickCommand
        {
            get
            {
                // Created once and reused; the click is passed to the application's shared help
                // handler.
                if (_helpClickCommand != null)
                    return _helpClickCommand;

                _helpClickCommand = new RelayCommand<object>(Belmeto.LoggerApp.SymPro.Wpf.Models.SymProAppContext.OnHelpClickCommand);
                return _helpClickCommand;
            }
        }

        /// <summary>
        /// Blank text counts as "0". Old vane types accept 0 to 360 and all others ±900000. Failing
        /// text leaves Offset unchanged; for example, "365" on an old vane changes nothing.
        /// </summary>
        private void SetOffset(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                value = "0";

            var rule = new DoubleRangeValidationRule(-900000, 900000, 5);

            if (IsOldVaneType())
            {
                rule = new DoubleRangeValidationRule(0, 360, 5);
            }

            if (rule.Validate(value, null) == ValidationResult.ValidResult)
                Offset = Double.Parse(value);
        }

        /// <summary>
        /// Blank text counts as 0. Text outside 0 to 360 leaves the current angle as it is.
        /// </summary>
        private void SetVaneMountingAngle(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                value = "0";

            var rule = new DoubleRangeValidationRule(0, 360, 5);

            if (rule.Validate(value, null) == ValidationResult.ValidResult)
                VaneMountingAngle = Double.Parse(value);
        }

        /// <summary>
        /// Blank text counts as "0", so it sets the slope to 0. Out-of-range or non-numeric text
        /// changes nothing.
        /// </summary>
        private void SetScaleFactor(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                value = "0";

            var rule = new DoubleRangeValidationRule(-900000, 900000, 5);

            if (rule.Validate(value, null) == ValidationResult.ValidResult)
                Slope = Double.Parse(value);
        }

        /// <summary>
        /// Parses to decimal after the 0–500 check; blank text sets height 0.
        /// </summary>
        private void SetHeight(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                value = "0";

            var rule = new DoubleRangeValidationRule(0, 500, 2);

            if (rule.Validate(value, null) == ValidationResult.ValidResult)
                Height = Decimal.Parse(value);
        }

        /// <summary>
        /// Blank text sets the bearing to 0. Values above 359.9 or non-numeric text leave Bearing
        /// unchanged.
        /// </summary>
        private void SetBoomAngle(string value)
        {
            if (String.IsNullOrWhiteSpace(value))
                value = "0";

            var rule = new DoubleRangeValidationRule(0, 359.9, 1);

            if (rule.Validate(value, null) == ValidationResult.ValidResult)
                Bearing = Double.Parse(value);
        }

        public bool IsModbusChannel
        {
            get
            {
                // Channels 27 to 99 only; 26 and 100 are excluded.
                return this.Channel > 26 && this.Channel < 100;
            }
        }

        public override bool IsCalculatedChannel
        {
            get
            {
                // The same 100 threshold that ChannelType uses for Calculation.
                return this.Channel >= 100;
            }
        }

        public bool IsNotModbusOrCalculatedChannel
        {
            get
            {
                // True for channels 1 to 26.
                return !this.IsModbusChannel && !this.IsCalculatedChannel;
            }
        }
        /// <summary>
        /// Assigned only by the first constructor, and only for Modbus channels; otherwise they
        /// keep their defaults.
        /// </summary>
        public Rs485SerialPort SerialPort { get; set; }
        public string SlaveAddress { get; set; }

        public override bool IsCached
        {
            // Fixed false for this dialog; the setter discards assignments.
            get
            {
                return false;
            }
            set
            {
            }
        }

        public override bool IsConnected
        {
            // Fixed true for this dialog; assignments are ignored.
            get
            {
                return true;
            }
            set
            {
            }
        }

        public bool IsChannelRates
        {
            get
            {
                return false;
            }
        }

        public override bool IsSensorHistory
        {
            get
            {
                // Reads and writes the field that starts true.
                return _isSensorHistory;
            }
            set
            {
                _isSensorHistory = value;
            }
        }

        public override bool IsConnectedAndNotSensorHistory
        {
            // Always false, so parts bound to a connected non-history state stay hidden.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// This dialog never shows pyranometer or fan and heater control options, so these flags
        /// are constant.
        /// </summary>
        public bool IsPyro
        {
            get
            {
                return false;
            }
        }

        public List<EnumMemberCultureViewModel> ModbusDataTypes { get; set; }

        public bool IsFanControlChannel
        {
            get
            {
                return false;
            }
        }

        public bool IsHeaterControlChannel
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Set in the first constructor for Modbus channels from the loaded definitions; otherwise
        /// null.
        /// </summary>
        public SerialSensorConfiguration Device { get; set; }
        public SerialSensorChannelDefinition Measurand { get; set; }
        public override int ChannelNumber { get; }
        /// <summary>
        /// Loaded from the stored entry only for calculated channels; otherwise it keeps its
        /// default.
        /// </summary>
        public override CalculatedMathFunction CalculationType
        {
            get;
            set;
        }
        public virtual string GhiSourceChannelDisplay { get; set; }
        public virtual string DifSourceChannelDisplay { get; set; }
        public virtual string NumeratorSourceChannelDisplay { get; set; }
        public virtual string DenominatorSourceChannelDisplay { get; set; }
        public virtual string InputSourceChannelDisplay { get; set; }
        public virtual string CalculationTypeDisplay { get; set; }
        public List<SerialSensorChannelDefinition> SerialSensorChannelDefinitions
        {
            // Requires Device to be set, as for a Modbus channel whose device id matched a loaded
            // definition; with no device this read throws NullReferenceException.
            get { return this.Device.SensorChannels; }
        }

        public List<SerialSensorConfiguration> SensorDefinitions
        {
            get
            {
                // Non-Modbus channels never create the factory, so they get an empty list.
                if (_sensorConfigurationFactory == null) return new List<SerialSensorConfiguration>();

                return _sensorConfigurationFactory.ExistingSerialConfigurations;
            }
        }

        public string BaudRate
        {
            get
            {
                if (Device == null) return string.Empty;

                // Shows the device's baud rate as a localized label, or an empty string when no
                // device is set.
                return App.GetUIString(this.Device.BaudRate.GetResourceKeyID());
            }
        }

        public int RegisterAddress
        {
            get
            {
                if (Measurand == null) return 0;

                // 0 when no measurand matched; otherwise the definition's starting register.
                return Measurand.StartingRegister;
            }
        }

        public int NumberOfRegisters
        {
            get
            {
                if (Measurand == null) return 0;

                return Measurand.NumberOfRegisters;
            }
        }

        /// <summary>
        /// Created and loaded only by the first constructor, and only for Modbus channels.
        /// </summary>
        private SensorConfigurationFactory _sensorConfigurationFactory;
    }
}
