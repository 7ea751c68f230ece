/*
 * Builds the view model for editing a sensor configuration offline: it sets offline flags, gives
 * instrument settings their defaults and fills a new channel collection with a fixed default
 * layout. Initialize does all the setup and is also run from the constructor. It lets the base
 * class initialize first, then replaces ChannelRates, adds 12 RS485 and 14 analog channels, and
 * appends generated serial and calculated channels. It then sets shared flags on every channel,
 * marks the collection saved and wires its events. Two bindable flags, LiveDataIsEnabled and
 * UnscaledColumnIsVisible, notify the view whenever they are set.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;
using Telerik.Windows.Controls;

using log4net;
using Belmeto.Common;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Belmeto.LoggerApp.SymPro.Models;
using Belmeto.LoggerApp.SymPro.Wpf.Models;

using Belmeto.Logger.Communication.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Device
{
    /// <summary>
    /// Offline variant of the sensor configuration view model; its channel defaults are written in
    /// code, and five capability flags decide which data types and lists are set up.
    /// </summary>
    public class OfflineSensorConfigViewModel : BaseSensorConfigViewModel
    {
        /// <summary>
        /// The capability flags are forwarded unchanged to Initialize; SupportsExtendedAnalog is
        /// also assigned here, so it holds the caller's value before any setup runs.
        /// </summary>
        public OfflineSensorConfigViewModel(bool supportsExtendedAnalog, bool supportsIsolationCalculation, bool supportDailySumCalculation, bool supportsMathTypeTotal,bool supportsLongControlStartingAddress) : base()
        {
            // These mode flags are assigned before Initialize runs, so any code it reaches that
            // reads them already sees offline, non-site mode.
            IsSiteViewMode = false;
            IsOfflineMode = true;
            SupportsExtendedAnalog = supportsExtendedAnalog;

            // Because Initialize is sealed, this call from the constructor always reaches the code
            // below and never an override in a further-derived class.
            Initialize(supportsExtendedAnalog, supportsIsolationCalculation, supportDailySumCalculation, supportsMathTypeTotal, supportsLongControlStartingAddress);
        }

        /// <summary>
        /// Resets the view model to the offline defaults. It is public, so it may run again after
        /// construction, and each run discards the previous ChannelRates collection and rebuilds it
        /// from scratch. The order is base setup, then settings, then lists, then channels, then
        /// events, so channel events are attached only to the finished collection.
        /// </summary>
        public sealed override void Initialize(bool supportsExtendedAnalog, bool supportsIsolationCalculation, bool supportsDailySumCalculation, bool supportsMathTypeTotal, bool supportsLongControlStartingAddress)
        {
            // The base class goes first, so the values assigned below take precedence over any it
            // sets for the same properties.
            base.Initialize(supportsExtendedAnalog, supportsIsolationCalculation, supportsDailySumCalculation, supportsMathTypeTotal, supportsLongControlStartingAddress);

            // Battery voltage starts as an empty string and live data starts switched off on every
            // run, including repeated ones.
            BatteryVoltage = string.Empty;
            LiveDataIsEnabled = false;
            // The collection receives the extended-analog flag when it is built; the same flag is
            // copied onto each channel again in the loop near the end.
            ChannelRates = new ChannelRatesCollection(supportsExtendedAnalog);

            // The instrument setting gets _10Minutes as both of its values, as does
            // the ReportingPeriod property below, matching each channel's 600 s period.
            ReportingPeriodSetting.SetInstrumentSetting(SVReportingPeriod._10Minutes,
                                                        SVReportingPeriod._10Minutes,
                                                        true,
                                                        "ReportingPeriod");

            // The wiring panel default follows the same pattern as the reporting period: FourWire
            // for both values, with the flag true and the name "WiringPanel".
            WiringPanelSetting.SetInstrumentSetting(WiringPanelTypeExtended.FourWire,
                                                    WiringPanelTypeExtended.FourWire,
                                                    true,
                                                    "WiringPanel");

            // If the default reporting period changes, this property, the setting above and every
            // DataPointPeriodSec = 600 below must change together, or they will disagree.
            ReportingPeriod = SVReportingPeriod._10Minutes;



            // The type and calculation lists are built before any channel is added, using the same
            // extended-analog flag that chooses the analog data type further down.
            InitializeChannelTypeLists(supportsExtendedAnalog);
            InitializeCalculationTypeList();

            //ARC
            int index = 0;
            // The index counter starts at 0 and only the serial entries advance it, giving them
            // Index 0 to 11. The pulse duration is a single value on the collection, set once
            // before any channel exists.
            ChannelRates.ExcPulseDurationMs = 600;                 // Cannot change on the desktop app

            //Serial Channels
            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 1,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Every serial channel uses the same "No Sensor" placeholder: RS485, no data mode,
            // unknown data type, slope 1, offset 0, excitation NA with mode Off, and a 600 s
            // period. Only Channel and Index differ, and index++ gives channel n the Index n − 1,
            // so channel 2 gets 1.
            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 2,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channel numbers are literals, while Index comes from index++, so the two stay in
            // step only as long as these entries keep their order.
            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 3,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 4,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 5,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 6,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channels 7 and 8 are the only entries that set FastFilter to false explicitly; the
            // other serial channels keep the ChannelRates default.
            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 7,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
                FastFilter = false
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 8,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
                FastFilter = false
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 9,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 10,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 11,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = index++,
                Channel = 12,
                ChannelType = SVChannelType.RS485,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Unknown,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NA,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });


            // Analog Channels
            SVDataType svDataType = supportsExtendedAnalog ? SVDataType.UIntAmpsMilli : SVDataType.UIntADCounts;
            // svDataType is chosen once and applies only to channels 13 to 15: UIntAmpsMilli with
            // extended analog support, otherwise UIntADCounts. Analog Index values are literals
            // that restart at 0, so channels 13 to 26 carry Index 0 to 13, separate from the
            // serial range.
            ChannelRates.Add(new ChannelRates
            {
                Index = 0,
                Channel = 13,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = svDataType,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                IsMetric = true,
                VaneDeadBandEast = 0,
                VaneDeadBandWest = 0,
                Excitation = SVChannelExcitation.ExcitationA,
                ExcitationMode = SVChannelExcitationMode.Excitation_PerReportingPeriod_Sampling_SingleEnded,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channels 13 to 15 share one profile: ExcitationA, sampled single-ended once per
            // reporting period, zero east and west vane dead bands, and no Coil value, unlike the
            // serial channels.
            ChannelRates.Add(new ChannelRates
            {
                Index = 1,
                Channel = 14,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = svDataType,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                IsMetric = true,
                VaneDeadBandEast = 0,
                VaneDeadBandWest = 0,
                Excitation = SVChannelExcitation.ExcitationA,
                ExcitationMode = SVChannelExcitationMode.Excitation_PerReportingPeriod_Sampling_SingleEnded,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 2,
                Channel = 15,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = svDataType,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                IsMetric = true,
                VaneDeadBandEast = 0,
                VaneDeadBandWest = 0,
                Excitation = SVChannelExcitation.ExcitationA,
                ExcitationMode = SVChannelExcitationMode.Excitation_PerReportingPeriod_Sampling_SingleEnded,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channels 16 to 19 switch to Voltage data with excitation NexusBarometricPressure and
            // mode Off, and set Coil to true again.
            ChannelRates.Add(new ChannelRates
            {
                Index = 3,
                Channel = 16,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NexusBarometricPressure,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 4,
                Channel = 17,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NexusBarometricPressure,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 5,
                Channel = 18,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NexusBarometricPressure,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 6,
                Channel = 19,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                Excitation = SVChannelExcitation.NexusBarometricPressure,
                ExcitationMode = SVChannelExcitationMode.Off,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channels 20 to 26 set no excitation and use SCMType DIRECT instead, so Excitation
            // and ExcitationMode keep the ChannelRates defaults.
            ChannelRates.Add(new ChannelRates
            {
                Index = 7,
                Channel = 20,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 8,
                Channel = 21,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 9,
                Channel = 22,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 10,
                Channel = 23,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 11,
                Channel = 24,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            ChannelRates.Add(new ChannelRates
            {
                Index = 12,
                Channel = 25,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            // Channel 26 completes the fixed layout of 12 serial plus 14 analog entries, 26 in
            // all, which are present before the generated channels are appended.
            ChannelRates.Add(new ChannelRates
            {
                Index = 13,
                Channel = 26,
                ChannelType = SVChannelType.Analog,
                IsVisible = true,
                DataMode = SVDataMode.None,
                DataType = SVDataType.Voltage,
                Description = "No Sensor",
                Slope = 1,
                Offset = 0,
                Pullup = false,
                Coil = true,
                IsMetric = true,
                SCMType = SVSCMTYPE.DIRECT,
                DataPointPeriodSec = 600,
                AnalogMode = SVAnalogMode.Unknown,
            });

            //Generate the Serial and Calculated Channels
            ChannelRates.AddRange(SerialChannels.GenerateChannels(null, SymProAppContext.Instance.SensorConfigurationFactory, null, null));
            // The argument is evaluated before AddRange runs, so the calculated generator receives
            // the collection already holding the 26 fixed channels plus the generated serial ones.
            // Moving this line above the serial AddRange would pass it fewer channels. Serial
            // generation gets only the app's sensor configuration factory, with null for its other
            // arguments.
            ChannelRates.AddRange(CalculatedChannels.GenerateChannels(null, null, null, ChannelRates));

            // The loop runs after both generators, so generated serial and calculated channels get
            // the same flags as the fixed ones.
            foreach (ChannelRates ch in ChannelRates)
            {
                // The extended-analog flag goes onto every channel, including RS485 and calculated
                // ones, not only analog inputs.
                ch.IsExtendedAnalogSupported = supportsExtendedAnalog;
                // Every channel is marked connected and uncached, whatever its type.
                ch.IsConnected = true;
                ch.IsCached = false;
            }
            // Saved is called only after all defaults and flags are in place, so this full default
            // state is what gets marked; assignments after this line are not covered by the call.
            ChannelRates.Saved();
            // The view is notified only once the collection is complete, because ChannelRates was
            // replaced with a new instance at the start of Initialize.
            RaisePropertyChanged(() => ChannelRates);

            // Channel events are wired after Saved and after the change notification, so building
            // and flagging the defaults above runs without those handlers attached.
            SetChannelRatesEvents();

            //Handle changing of Live Data
            ReportingPeriodSetting.PropertyChanged -= this.SensorPropertiesChanged;
            // Removing the handler before adding it keeps exactly one SensorPropertiesChanged
            // subscription on ReportingPeriodSetting when Initialize runs more than once; removing
            // a handler that is not attached does nothing.
            ReportingPeriodSetting.PropertyChanged += this.SensorPropertiesChanged;
        }

        /// <summary>
        /// Backing field for LiveDataIsEnabled; Initialize sets it to false on every run.
        /// </summary>
        bool _LiveDataIsEnabled;
        /// <summary>
        /// Bindable flag whose setter stores the value and raises PropertyChanged on every
        /// assignment, even when the value is unchanged.
        /// </summary>
        public bool LiveDataIsEnabled
        {
            get { return _LiveDataIsEnabled; }
            set
            {
                _LiveDataIsEnabled = value;
                RaisePropertyChanged(() => LiveDataIsEnabled);
            }
        }

        /// <summary>
        /// Backing field that starts at the bool default, false; Initialize does not touch it.
        /// </summary>
        bool _UnscaledColumnIsVisible;
        /// <summary>
        /// Follows the same notify-on-every-set pattern as LiveDataIsEnabled, with no equality
        /// check.
        /// </summary>
        public bool UnscaledColumnIsVisible
        {
            get { return _UnscaledColumnIsVisible; }
            set
            {
                _UnscaledColumnIsVisible = value;
                RaisePropertyChanged(() => UnscaledColumnIsVisible);
            }
        }
    }
}
