/*
 * Holds one logger channel's configuration and live reading as a bindable view model. The site
 * constructor copies rate, config and descriptor records into properties, and SetWatchProperties
 * then registers those properties with validation rules. After that, setters cascade into
 * dependent properties, validation-rule resets and change notifications. Live samples arrive
 * through LiveDataViewModel_ChannelValueUpdated, and the LiveDataValueUnscaled setter turns each
 * one into a scaled value that is queued for a 25-point chart series. Modbus channels derive their
 * description, units, slope and offset from the chosen device and measurand, while calculated
 * channels (ChannelNumber 100 and up) pick source channels from AllChannels. The class's own
 * OnPropertyChanged applies the description rules for both kinds of channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Data;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Models.Logger;
using Belmeto.Package.Import.SymPro;
using Belmeto.PortalStrings;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

// ReSharper disable ObjectCreationAsStatement

namespace Belmeto.LoggerApp.SymPro.Models
{
	[DebuggerDisplay("{Description} : {ChannelType}, {DataType}")]
	public partial class ChannelRates : ChannelRatesCalculatedBase
	{
		internal uint RadioId;

		/// <summary>
		/// Site the channel belongs to. Live scaling reads ADC constants through it, chart points
		/// take its time zone offset, and the Device, SensorDefinitions and CalculationSources
		/// firmware checks query its logger. The site constructor assigns it before any other
		/// property.
		/// </summary>
		internal ISymPROSite AppSite;

		/// <summary>
		/// Every channel of the site. CalculationSources scans it to offer source channels to a
		/// calculated channel, so it must hold the sibling channels before that getter runs.
		/// </summary>
		internal readonly ObservableCollection<ChannelRates> AllChannels;

		/// <summary>
		/// Backing delegate for DataModeChangedAnalogOrSerialChannel. The DataMode setter raises it
		/// for channel numbers 12 to 99, and calculated channels subscribe through
		/// CalculationSources so that their source list is rebuilt.
		/// </summary>
		private EventHandler dataModeChangedAnalogOrSerialChannel;

		public event EventHandler DataModeChangedAnalogOrSerialChannel
		{
			// Lock-free subscribe: the combined delegate is stored only if the field still holds
			// the value read at the start. Otherwise CompareExchange returns the newer value and
			// the loop retries with it, so concurrent subscribers never overwrite each other.
			add
			{
				EventHandler oldHandler;
				EventHandler curHander = this.dataModeChangedAnalogOrSerialChannel;

				do
				{
					oldHandler = curHander;
					var newHandler = (EventHandler) Delegate.Combine(oldHandler, value);
					curHander = System.Threading.Interlocked.CompareExchange(ref this.dataModeChangedAnalogOrSerialChannel, newHandler, oldHandler);
				} while (curHander != oldHandler);
			}
			// Same retry loop with Delegate.Remove. Removing a handler that is not subscribed
			// returns the current list unchanged, so the exchange succeeds on the first pass.
			remove
			{
				EventHandler oldHandler;
				EventHandler curHander = this.dataModeChangedAnalogOrSerialChannel;

				do
				{
					oldHandler = curHander;
					var newHandler = (EventHandler) Delegate.Remove(oldHandler, value);
					curHander = System.Threading.Interlocked.CompareExchange(ref this.dataModeChangedAnalogOrSerialChannel, newHandler, oldHandler);
				} while (curHander != oldHandler);
			}
		}

		/// <summary>
		/// The null-conditional reads the field once, so a handler removed on another thread
		/// between the check and the call cannot cause a null dereference.
		/// </summary>
		public void OnDataModeChangedAnalogOrSerialChannel()
		{
			this.dataModeChangedAnalogOrSerialChannel?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Backing delegate for DataModeChangedTotalizerChannel, raised from the DataMode setter
		/// when the channel's DataType is Totalizer. Daily-sum calculated channels listen to it.
		/// </summary>
		private EventHandler dataModeChangedTotalizerChannel;

		public event EventHandler DataModeChangedTotalizerChannel
		{
			// Uses the same compare-and-retry pattern as the analog/serial event above.
			add
			{
				EventHandler oldHandler;
				EventHandler curHander = this.dataModeChangedTotalizerChannel;

				do
				{
					oldHandler = curHander;
					var newHandler = (EventHandler) Delegate.Combine(oldHandler, value);
					curHander = System.Threading.Interlocked.CompareExchange(ref this.dataModeChangedTotalizerChannel, newHandler, oldHandler);
				} while (curHander != oldHandler);
			}
			remove
			{
				EventHandler oldHandler;
				EventHandler curHander = this.dataModeChangedTotalizerChannel;

				do
				{
					oldHandler = curHander;
					var newHandler = (EventHandler) Delegate.Remove(oldHandler, value);
					curHander = System.Threading.Interlocked.CompareExchange(ref this.dataModeChangedTotalizerChannel, newHandler, oldHandler);
				} while (curHander != oldHandler);
			}
		}

		public void OnDataModeChangedTotalizerChannel()
		{
			this.dataModeChangedTotalizerChannel?.Invoke(this, EventArgs.Empty);
		}

		private RelayCommand<object> helpClickCommand;

		/// <summary>
		/// Created on first access and cached, so bindings always receive the same command
		/// instance.
		/// </summary>
		public ICommand HelpClickCommand => this.helpClickCommand ?? (this.helpClickCommand = new RelayCommand<object>(BusinessLayer.Context.RaiseHelpCommand));

		private RelayCommand calibrationReportFileOpenCommand;

		public ICommand CalibrationReportFileOpenCommand => this.calibrationReportFileOpenCommand ?? (this.calibrationReportFileOpenCommand = new RelayCommand(CalibrationReportFileOpenCommandImplementation));

		/// <summary>
		/// Serial number of the most recent calibration report lookup. SetCalibrationReport
		/// compares against it, so a new search runs only when SerialNum changes.
		/// </summary>
		private string currentSerialNumber = String.Empty;

		private string _calibrationReport = String.Empty;

		public bool IsChannelRates => true;

		private bool _isSensorHistory;

		/// <summary>
		/// Only stored. No change notification is raised, so IsConnectedAndNotSensorHistory
		/// refreshes only when IsConnected changes.
		/// </summary>
		public override bool IsSensorHistory
		{
			get { return this._isSensorHistory; }
			set { this._isSensorHistory = value; }
		}

		private bool _isVisible;

		public bool IsVisible
		{
			get { return this._isVisible; }
			set
			{
				this._isVisible = value;
				this.RaisePropertyChanged("IsVisible");
			}
		}

		private bool isCached;

		/// <summary>
		/// Also notifies IsConnectedAndNotCached, whose value depends on this flag.
		/// </summary>
		public override bool IsCached
		{
			get { return this.isCached; }
			set
			{
				this.isCached = value;
				this.RaisePropertyChanged("IsCached");
				this.RaisePropertyChanged("IsConnectedAndNotCached");
			}
		}

		/// <summary>
		/// For example, a Calculation channel at Index 99 has ChannelNumber 100 and counts as
		/// calculated, while Analog and RS485 channels top out below that through the +13 mapping.
		/// </summary>
		public override bool IsCalculatedChannel => this.ChannelNumber >= 100;

		private bool _isConnected;

		/// <summary>
		/// Also notifies IsConnectedAndNotSensorHistory, because that derived value is computed
		/// from this flag.
		/// </summary>
		public override bool IsConnected
		{
			get { return this._isConnected; }
			set
			{
				this._isConnected = value;
				this.RaisePropertyChanged("IsConnected");
				this.RaisePropertyChanged("IsConnectedAndNotSensorHistory");
			}
		}

		public override bool IsConnectedAndNotSensorHistory => this.IsConnected && !this.IsSensorHistory;

		/// <summary>
		/// These fixed decimal counts feed the DoubleRangeValidationRule instances built in
		/// SetWatchProperties and the Reset*ValidationRules methods.
		/// </summary>
		public int HeightDecimals => 2;

		public int BearingDecimals => 1;

		public int ScaleFactorDecimals => 5;

		public int OffsetDecimals => 5;

		public int VaneDecimals => 1;

		public int UnitsMaxLength => 10;

		/// <summary>
		/// The equality guard keeps repeated lookups that return the same path from raising change
		/// notifications.
		/// </summary>
		public string CalibrationReport
		{
			get { return this._calibrationReport; }
			set
			{
				if (this._calibrationReport != value)
				{
					this._calibrationReport = value;
					this.OnPropertyChanged(nameof(CalibrationReport));
				}
			}
		}

		/// <summary>
		/// Refreshes the report when the serial number has changed, then returns whatever path is
		/// stored. The result is empty while another lookup is still in progress.
		/// </summary>
		private async Task<string> GetCalReportLinkAsync()
		{
			await SetCalibrationReport();

			return this.CalibrationReport;
		}

		/// <summary>
		/// Runs with a null or empty SerialNum does nothing, so the previous CalibrationReport
		/// stays in place.
		/// </summary>
		private async Task SetCalibrationReport()
		{
			if (String.IsNullOrEmpty(this.SerialNum) == false)
			{
				//If serial # changed, search for new cal report
				if (!isLocateCalibrationReportInProgress && ((this.CalibrationReport == String.Empty && this.SerialNum.Length > 0 && this.SerialNum != this.currentSerialNumber) || this.SerialNum != this.currentSerialNumber))
				{
					// Set before the await so that SerialNum changes arriving during the search do
					// not start a second, overlapping lookup.
					isLocateCalibrationReportInProgress = true;
					// Clears the old link first so that a report for the previous serial number
					// cannot be opened while the new search runs.
					this.CalibrationReport = String.Empty;
					this.currentSerialNumber = this.SerialNum;

					// The search uses the user-configured reports folder. The result is assigned
					// through the property, so the view is notified.
					var calibrationReport = await Belmeto.SymProCommon.Utilities.LocateCalibrationReportAsync(this.SerialNum, UserSettings.CalibrationReportsPath.Value);
					this.CalibrationReport = calibrationReport;

					isLocateCalibrationReportInProgress = false;
				}
			}
		}

		/// <summary>
		/// async void is required here because RelayCommand takes an Action. Exceptions are handled
		/// inside OpenCalibrationReportAsync.
		/// </summary>
		private async void CalibrationReportFileOpenCommandImplementation()
		{
			await OpenCalibrationReportAsync();
		}

		private async Task OpenCalibrationReportAsync()
		{
			try
			{
				string reportPath = await GetCalReportLinkAsync();
				// UseShellExecute lets the operating system open the report with its associated
				// program instead of treating the path as an executable.
				Process.Start(new ProcessStartInfo(reportPath) { UseShellExecute = true });
			}
			catch (Exception)
			{
				// Any failure, including no report being found (an empty path), ends here with a
				// message box rather than propagating.
				BusinessLayer.Context.RaiseMessageBoxShown(App.GetUIString(Local.UI.resx.ViewModels.Configuration.ConfigurationViewModel.ChannelRatesCalibrationReport));
			}
		}

		/// <summary>
		/// Formats the scaled value with two decimals and appends a unit suffix chosen by channel
		/// and data type. Disabled channels show an empty string.
		/// </summary>
		public string LiveDataValue
		{
			get
			{
				var scaled = String.Empty;

				if ((this.DataMode == SVDataMode.Disabled) == false)
				{
					if (this.ChannelType == SVChannelType.Digital)
					{
						// Digital event and totalizer channels append fixed resource strings,
						// while other digital types show the bare number. For example, a scaled
						// value of 1234.5 renders as "1,234.50" followed by the resource text in
						// an en-US culture.
						if (this.DataType == SVDataType.Event)
						{
							scaled = String.Format("{0} {1}", this.LiveDataValueScaled.ToString("N2"), App.GetUIString(Local.SymPro.resx.Models.ChannelRates.EventPerKilowattHour));
						}
						else if (this.DataType == SVDataType.Totalizer)
						{
							scaled = String.Format("{0} {1}", this.LiveDataValueScaled.ToString("N2"), App.GetUIString(Local.SymPro.resx.Models.ChannelRates.RpmUnits));
						}
						else
						{
							scaled = this.LiveDataValueScaled.ToString("N2");
						}
					}
					else if (this.ChannelType == SVChannelType.Analog || this.ChannelType == SVChannelType.RS485 || this.ChannelType == SVChannelType.Calculation)
					{
						// Analog, serial and calculated channels append the channel's own Units
						// text, which is empty when no units are set.
						scaled = this.LiveDataValueScaled.ToString("N2") + " " + this.Units;
					}
					else
					{
						scaled = this.LiveDataValueScaled.ToString("N2");
					}
				}

				return scaled;
			}
		}

		/// <summary>
		/// Converts a raw sample into LiveDataValueScaled according to channel type, data type and
		/// the channel's slope and offset. Branches that produce no value leave the previous scaled
		/// value in place.
		/// </summary>
		public decimal LiveDataValueUnscaled
		{
			get { return this._liveDataValueUnscaled; }
			set
			{
				// Stored first because every branch below reads the raw value from the field, and
				// the Digital branch rewrites it.
				this._liveDataValueUnscaled = value;

				// Disabled channels skip scaling entirely, but both notifications at the end are
				// still raised.
				if ((this.DataMode == SVDataMode.Disabled) == false)
				{
					switch (this.ChannelType)
					{
						case SVChannelType.Calculation:
							// Reset to 0 first, so a CalculatedDataType with no matching case
							// below yields 0 rather than a stale value.
							this.LiveDataValueScaled = 0;
							var calculatedDataType = CalculatedDataType;
							// Daily sums are always decoded as tenths, whatever CalculatedDataType
							// holds.
							if (this.CalculationType == CalculatedMathFunction.DailySum)
							{
								calculatedDataType = CalculatedDataType.UInt16DivideBy10;
							}

							switch (calculatedDataType)
							{
								case CalculatedDataType.NoScaling:
									this.LiveDataValueScaled = this._liveDataValueUnscaled;
									break;
								case CalculatedDataType.UInt16DivideBy10:
									// For example, a raw 1234 gives 123.4 here and 12.34 with
									// UInt16DivideBy100.
									this.LiveDataValueScaled = this._liveDataValueUnscaled / (decimal)1E1;
									break;
								case CalculatedDataType.UInt16DivideBy100:
									this.LiveDataValueScaled = this._liveDataValueUnscaled / (decimal)1E2;
									break;
							}

							break;
						case SVChannelType.RS485:
							if (this.DataType == SVDataType.ModbusRTU)
							{
								// MathType is Total only for VaneSlope1440 data types (see
								// UpdateCalculationType).
								if (this.MathType == ChannelMathType.Total)
								{
									// LiveDataViewModel_ChannelValueUpdated multiplies Total
									// samples by 10 before they arrive, so a serial sample of 2705
									// reaches this point as 27050 and becomes 270.5 degrees.
									var total = (double)(this._liveDataValueUnscaled / (decimal)1E2);
									const double slope = (double)1;
									// Offset plus Bearing uses lifted nullable arithmetic: when
									// Bearing is null, the sum is null and 0 is passed instead.
									var offset = (this.Offset ?? 0) + this.Bearing;
									
									// The % 360 keeps a positive direction below 360, so a result
									// of 400 becomes 40. A negative result stays negative.
									this.LiveDataValueScaled = (decimal)(RawScaling.TransferFunction(total, slope, offset ?? 0) % 360);
									
								}
								else
								{
									// Finds the device register definition whose StartingRegister
									// equals this channel's RegisterAddress. With no device or no
									// match, the scaled value is left unchanged.
									var sensorChannel = this.Device?.SensorChannels.FirstOrDefault(this.IsMeasandStartingRegister);

									if (sensorChannel != null)
									{
										decimal newValue = 0;

										switch (sensorChannel.DataType)
										{
											case ModbusDataType.Int16DivideBy100:
												newValue = (decimal)DataPointsSVGeneric.ConvertRldDoubleToShort((double)this._liveDataValueUnscaled);
												newValue /= (decimal)1E2;
												break;
											// For example, a raw 10250 gives (10250 - 10000) / 10
											// = 25.0, and a raw 9800 gives -20.0.
											case ModbusDataType.UInt16Subtract10000DivideBy10:
												newValue = (this._liveDataValueUnscaled - (decimal)1E4) / (decimal)1E1;
												break;
											case ModbusDataType.NoScaling:
												newValue = this._liveDataValueUnscaled;
												break;
											// Applies the definition's own data type first, then
											// the power-of-ten factor from ScalingDivisor.
											case ModbusDataType.UseDataTypeAndDivisorScaling:
												var floatValue = GetFloatScaleValue(sensorChannel, this._liveDataValueUnscaled);
												// For example, a value of 1234 with Divide100 gives
												// 12.34, and with Factor10 gives 12340.
												switch (sensorChannel.ScalingDivisor)
												{
													case ScaleDivisor.Factor1:
														newValue = floatValue;
														break;
													case ScaleDivisor.Divide10:
														newValue = floatValue / (decimal)1E1;
														break;
													case ScaleDivisor.Divide100:
														newValue = floatValue / (decimal)1E2;
														break;
													case ScaleDivisor.Divide1000:
														newValue = floatValue / (decimal)1E3;
														break;
													case ScaleDivisor.Factor10:
														newValue = floatValue * (decimal)1E1;
														break;
													case ScaleDivisor.Factor100:
														newValue = floatValue * (decimal)1E2;
														break;
													case ScaleDivisor.Factor1000:
														newValue = floatValue * (decimal)1E3;
														break;
													// A ScalingDivisor outside these seven cases throws,
													// and the exception surfaces in the live data
													// handler that set the raw value.
													default:
														throw new ArgumentOutOfRangeException();
												}

												break;
											default:
												break;
										}

										// Slope and offset are applied only when both are set.
										// Otherwise the decoded newValue is discarded and the
										// previous scaled value remains.
										if (this.Slope != null && this.Offset != null)
										{
											this.LiveDataValueScaled = (decimal)RawScaling.TransferFunction((double)newValue, (double)this.Slope, (double)this.Offset);
										}
									}
								}
							}

							break;
						case SVChannelType.Analog:
							
							switch (this.DataType)
							{
								case SVDataType.VaneWithNoOffset:
								case SVDataType.VaneWithOffset:
								case SVDataType.VaneSlope1440:
									// The raw vane reading is in hundredths, so a raw 18000
									// becomes 180.00 before the offset is added.
									var vaneTotal = (double)(this._liveDataValueUnscaled / (decimal)1E2);
									// When VaneMountingAngle is null, the whole sum is null and
									// the offset falls back to 0, as it does in the RS485 branch.
									var vaneOffset = (this.Bearing ?? 0) + this.VaneMountingAngle;

									this.LiveDataValueScaled = (decimal)(RawScaling.TransferFunction(vaneTotal, (double)1, vaneOffset ?? 0) % 360);
									break;

								case SVDataType.Voltage:
								case SVDataType.VaneSlope144:
									// CommonMode is chosen by UpdateCalculationType for
									// VaneSlope144 data types and SV2C/SV2F signal conditioning.
									if (this.MathType == ChannelMathType.CommonMode)
									{
										// For example, a raw 250 gives 2.5, and with Slope 2 and
										// Offset 1 the scaled value is 6.0.
										var commonMode = this._liveDataValueUnscaled * 0.01m;
										this.LiveDataValueScaled = commonMode * (decimal)this.Slope.Value + (decimal)this.Offset.Value;
									}
									else
									{
										// The raw count is converted to volts using the connected
										// logger's ADC reference (AdcRefUv divided by 1E6) and its
										// maximum ADC value. SCMScale then applies the
										// conditioning for SCMType, and slope and offset are
										// applied after that.
										var scmVolts = RawScaling.RawToVolts((double)this._liveDataValueUnscaled, this.AppSite.ConnectedDevices.Logger.Descriptor.Constants.AdcRefUv / 1E6, (double)this.AppSite.ConnectedDevices.Logger.Descriptor.Constants.MaximumAdcValue);
										var scmScaled = (decimal)RawScaling.SCMScale(scmVolts, (byte)this.SCMType);
										this.LiveDataValueScaled = scmScaled * (decimal)this.Slope.Value + (decimal)this.Offset.Value;
									}

									break;
								
								default:
									// This requires a connected logger on AppSite, because the ADC
									// constants come from its descriptor.
									var volts = RawScaling.RawToVolts((double)this._liveDataValueUnscaled, this.AppSite.ConnectedDevices.Logger.Descriptor.Constants.AdcRefUv / 1E6, (double)this.AppSite.ConnectedDevices.Logger.Descriptor.Constants.MaximumAdcValue);

									// Without signal conditioning, the channel's slope and offset
									// scale the voltage. With conditioning, SCMScale alone
									// produces the value and slope and offset are ignored.
									if (this.SCMType == SVSCMTYPE.None)
									{
										this.LiveDataValueScaled = (decimal)RawScaling.TransferFunction(volts, (double)this.Slope.Value, (double)this.Offset.Value);
									}
									else
									{
										this.LiveDataValueScaled = (decimal)RawScaling.SCMScale(volts, (byte)this.SCMType);
									}

									break;
							}

							break;
						
						case SVChannelType.Digital:

							if (this.DataType == SVDataType.Totalizer)
							{
								// The totalizer count is truncated to a uint before scaling, so
								// any fractional part of the raw value is dropped.
								var temp5 = RawScaling.TransferFunction((uint)this._liveDataValueUnscaled, (double)this.Slope.Value, (double)this.Offset.Value);
								this.LiveDataValueScaled = (decimal)temp5;
							}
							else
							{
								// The 32-bit raw value is split into a high word and a low word
								// counting tenths. For example, 196633 (0x00030019) gives 3 + 25 /
								// 10 = 5.5.
								var temp6 = (uint)this._liveDataValueUnscaled;
								var msb = (ushort)(temp6 >> 16);
								var lsb = ((ushort)temp6) / 10.0;
								
								// The combined value replaces the stored raw value, so
								// LiveDataValueUnscaled and its string show 5.5 rather than
								// 196633.
								this._liveDataValueUnscaled = Convert.ToDecimal(msb + lsb);
								
								var temp7 = RawScaling.TransferFunction((double)this._liveDataValueUnscaled, (double)this.Slope.Value, (double)this.Offset.Value);
								this.LiveDataValueScaled = (decimal)temp7;
							}

							break;
					}
				}

				// Both notifications are raised even for disabled channels, so the unscaled text
				// clears when a channel is turned off.
				OnPropertyChanged(nameof(LiveDataValueUnscaled));
				OnPropertyChanged(nameof(LiveDataValueUnscaledString));
			}
		}

		/// <summary>
		/// For the signed and boolean 16-bit scaling types, the raw double is reinterpreted as a signed
		/// short first. Other types, UInt16 included, pass the value through unchanged.
		/// </summary>
		internal decimal GetFloatScaleValue(SerialSensorChannelDefinition sensorChannel, decimal p)
		{
            decimal value = p;
			if (sensorChannel.ScalingDataType == ScaleDataType.SInt16 ||
                sensorChannel.ScalingDataType == ScaleDataType.BOOLEAN_WITH_SCALE )
			{
				value = (decimal)DataPointsSVGeneric.ConvertRldDoubleToShort((double)p);
			}

			return value;
		}

		/// <summary>
		/// Uses the invariant culture so the raw value always shows '.' as the decimal separator. A
		/// disabled channel shows an empty string.
		/// </summary>
		public string LiveDataValueUnscaledString
		{
			get
			{
				if (this.DataMode == SVDataMode.Disabled)
				{
					return String.Empty;
				}

				return this.LiveDataValueUnscaled.ToString(CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Every assignment appends a chart point, even when the value is unchanged.
		/// </summary>
		public decimal LiveDataValueScaled
		{
			get { return this.liveDataValueScaled; }
			set
			{
				this.liveDataValueScaled = value;

				// Timestamps are UTC now shifted by the site's time zone offset in hours, matching
				// the seed points in LiveDataValueQueue.
				var dataPoint = new SeriesDataPoint
				{
					DataPointDate = DateTime.Now.ToUniversalTime().AddHours(this.AppSite.CommonDescriptor.Location.TimeZoneOffset),
					DataPointValue = (double)this.liveDataValueScaled
				};

				LiveDataValueQueue.Enqueue(dataPoint);

                // Caps the chart window at 25 points by dropping the oldest one after each append.
                if (LiveDataValueQueue.Count > 25) LiveDataValueQueue.Dequeue();

				// LiveDataTimeSeriesDataSource builds a new collection on every read, so raising
				// it makes the chart rebind to a fresh snapshot of the queue.
				OnPropertyChanged(nameof(LiveDataTimeSeriesDataSource));
				OnPropertyChanged(nameof(LiveDataValueScaled));
				OnPropertyChanged(nameof(LiveDataValue));
			}
		}

		private Queue<SeriesDataPoint> liveDataValueQueue;
		/// <summary>
		/// Created lazily once AppSite is set, and pre-filled so the chart starts with a full
		/// 25-point window of zeros.
		/// </summary>
		public Queue<SeriesDataPoint> LiveDataValueQueue
		{
			get
			{
				if (this.liveDataValueQueue == null && this.AppSite != null)
				{
					this.liveDataValueQueue = new Queue<SeriesDataPoint>();
					
                    // Seed points count down from i = 25, so the first one is 50 seconds before
                    // now and the last is 2 seconds before now, oldest first.
                    for (var i = 25; i > 0; --i)
					{
						var dataPoint = new SeriesDataPoint
						{
							DataPointDate = DateTime.Now.ToUniversalTime().AddHours(this.AppSite.CommonDescriptor.Location.TimeZoneOffset).AddSeconds(i * 2 * (-1)),
							DataPointValue = 0.0
						};
						
						this.liveDataValueQueue.Enqueue(dataPoint);
                    }
				}

				return this.liveDataValueQueue;
			}
			set
			{
				this.liveDataValueQueue = value;
				OnPropertyChanged(nameof(LiveDataValueQueue));
			}
		}

		/// <summary>
		/// Copies the queue into a new collection on each read, so the chart never enumerates the
		/// queue while it is being changed. The result is empty when the queue is null.
		/// </summary>
		public ObservableCollection<SeriesDataPoint> LiveDataTimeSeriesDataSource
		{
			get
			{
				var list = new ObservableCollection<SeriesDataPoint>();
				if (this.LiveDataValueQueue != null)
					foreach (var point in this.LiveDataValueQueue)
						list.Add(point);

				return list;
			}
		}

		private decimal _liveDataValueUnscaled;

		private decimal liveDataValueScaled;

		/// <summary>
		/// Picks this channel's raw sample from the measurement arrays using Channel (Index + 1).
		/// For example, analog Index 0 reads AnalogSamples[0], the RS485 channel with Channel 15
		/// reads SerialSamples[0], and the calculated channel with Channel 100 reads
		/// CalculatedSamples[0].
		/// </summary>
		internal void LiveDataViewModel_ChannelValueUpdated(object sender, Belmeto.Logger.Communication.MostRecentMeasurement e)
		{
			var unscaled = 0m;

			if (this.DataMode != SVDataMode.Disabled)
			{
				if (this.ChannelType == SVChannelType.Digital) unscaled = e.DigitalSamples[this.Channel - 1];
				if (this.ChannelType == SVChannelType.Analog) unscaled = (decimal)e.AnalogSamples[this.Channel - 1];
				if (this.ChannelType == SVChannelType.RS485)
				{
					// Total samples are multiplied by 10 here because the Total branch of the
					// LiveDataValueUnscaled setter divides by 100.
					if (this.MathType == ChannelMathType.Total)
					{
						// total
						unscaled = 10 * e.SerialSamples[this.Channel - 14 - 1];
					}
					else
					{
						// none
						unscaled = e.SerialSamples[this.Channel - 14 - 1];
					}
				}

				if (this.ChannelType == SVChannelType.Calculation) unscaled = e.CalculatedSamples[this.Channel - 100];
			}

			// Always assigned, so a disabled channel receives 0, and the setter then skips scaling
			// for it.
			this.LiveDataValueUnscaled = unscaled;
		}

		private LoggerLiveData _liveData;

		public LoggerLiveData LiveData
		{
			get { return this._liveData; }
			set
			{
				this._liveData = value;
				OnPropertyChanged(nameof(LiveData));
			}
		}

		private int channel;

		/// <summary>
		/// Reads as Index + 1 for every channel type, so for analog and RS485 channels it differs
		/// from ChannelNumber by 12. The sample array offsets in
		/// LiveDataViewModel_ChannelValueUpdated depend on this.
		/// </summary>
		public int Channel
		{
			get { return this.intIndex + 1; }
			set
			{
				if (this.channel == value)
					return;
				this.channel = value;
				OnPropertyChanged(nameof(Channel));
			}
		}

		/// <summary>
		/// Uses the same mapping as ChannelNumber, as text. For example, analog Index 0 shows "13"
		/// and digital Index 0 shows "1".
		/// </summary>
		public string ChannelDisplay
		{
			get
			{
				var display = String.Empty;

				var path = this.ChannelType;

				switch (path)
				{
					case SVChannelType.Analog:
					case SVChannelType.RS485:
						display = (this.Index + 13).ToString();
						break;
					default:
						display = (this.Index + 1).ToString();
						break;
				}

				return display;
			}
		}

		/// <summary>
		/// Analog and RS485 channels are numbered from Index + 13 and all others from Index + 1.
		/// For example, RS485 Index 14 is channel 27, the first channel IsModbusChannel accepts.
		/// </summary>
		public override int ChannelNumber
		{
			get
			{
				var serial = ((ChannelType == SVChannelType.Analog) || (ChannelType == SVChannelType.RS485));

				return serial ? this.Index + 13 : this.Index + 1;
			}
		}

		public string ChannelNumberAndDescription => App.GetUIString(Local.SymPro.resx.Models.ChannelRatesExtensions.ChannelColon) + " " + this.ChannelDisplay + ": " + this.Description;

		public bool IsDisabled => this.DataMode == SVDataMode.Disabled;

		private int intIndex = 0;

		/// <summary>
		/// Also notifies ChannelDisplay and ChannelNumber, which are derived from it. Many range
		/// checks in this class go through ChannelNumber, so Index must be set before DataType and
		/// DataMode.
		/// </summary>
		public int Index
		{
			get { return this.intIndex; }
			set
			{
				if (this.intIndex == value)
					return;
				this.intIndex = value;
				OnPropertyChanged(nameof(Index));
				OnPropertyChanged(nameof(ChannelDisplay));
				OnPropertyChanged(nameof(ChannelNumber));
			}
		}

		private SVChannelType type = SVChannelType.Analog;

		/// <summary>
		/// SerialPort is notified as well. ChannelType changes the Index-to-ChannelNumber mapping,
		/// but ChannelNumber itself is not notified here.
		/// </summary>
		public SVChannelType ChannelType
		{
			get { return this.type; }
			set
			{
				if (this.type == value)
					return;

				this.type = value;
				OnPropertyChanged(nameof(ChannelType));
				OnPropertyChanged(nameof(SerialPort));
			}
		}

		public string ChannelGroup => this.ChannelGroupEnum.ToString();

		/// <summary>
		/// Grouping uses Index + 1 rather than ChannelNumber. For example, analog Index 4 gives 5,
		/// which falls in Analog16To19, and that channel's ChannelNumber is 17.
		/// </summary>
		public SVChannelGroup ChannelGroupEnum => SinglePulseCollection(this.intIndex + 1, this.ChannelType);

		public string ChannelGroupResource => App.GetUIString(this.ChannelGroupEnum.GetResourceKeyID(), false);

		private ushort _dataPeriod;

		public ushort DataPointPeriodSec
		{
			get { return this._dataPeriod; }
			set
			{
				if (this._dataPeriod == value) return;
				this._dataPeriod = value;
				OnPropertyChanged(nameof(DataPointPeriodSec));
			}
		}

		private ushort _sampleRate;

		public ushort SampleRateMs
		{
			get { return this._sampleRate; }
			set
			{
				if (this._sampleRate == value) return;
				this._sampleRate = value;
				OnPropertyChanged(nameof(SampleRateMs));
			}
		}

		private SVDataMode _dataMode = SVDataMode.RealTimeValueOnly;

		/// <summary>
		/// Besides notifying, a change tells listening calculated channels to rebuild their sources
		/// and refreshes the validation rules that depend on the mode.
		/// </summary>
		public SVDataMode DataMode
		{
			get { return this._dataMode; }
			set
			{
				if (this._dataMode == value) return;

				this._dataMode = value;
				OnPropertyChanged(nameof(DataMode));
				OnPropertyChanged(nameof(IsDisabled));

				// Channels numbered 12 to 99 notify calculated channels that list analog or serial
				// sources, so a newly disabled channel drops out of their CalculationSources.
				if (this.ChannelNumber >= 12 && this.ChannelNumber < 100)
				{
					OnDataModeChangedAnalogOrSerialChannel();
				}

				// Totalizer channels notify daily-sum calculated channels, whatever their channel
				// number.
				if (this.DataType == SVDataType.Totalizer)
				{
					OnDataModeChangedTotalizerChannel();
				}

				// The SlaveAddress, Device and Measurand rules embed the DataMode, so they are
				// rebuilt for channels 27 to 99 when it changes.
				if (this.ChannelNumber >= 27 && this.ChannelNumber < 100)
				{
					ResetAddedValidationRules();
				}

				// Calculated channels only require source channels while enabled, so their rules
				// are rebuilt on each mode change.
				if (this.ChannelNumber >= 100)
				{
					SetCalculatedChannelValidation();
				}
			}
		}

		private SVChannelExcitation excitation;

		public SVChannelExcitation Excitation
		{
			get { return this.excitation; }
			set
			{
				if (this.excitation == value) return;

				this.excitation = value;
				OnPropertyChanged(nameof(Excitation));
			}
		}

		/// <summary>
		/// True only for channel numbers 13 to 15 when excitation is switched on.
		/// </summary>
		public bool ExcitationConst5V => this.ChannelNumber > 12 && this.ChannelNumber < 16 && this.ExcitationMode == SVChannelExcitationMode.On;

		private SVChannelExcitationMode excitationMode;

		public SVChannelExcitationMode ExcitationMode
		{
			get { return this.excitationMode; }
			set
			{
				if (this.excitationMode == value) return;

				this.excitationMode = value;

				// Evaluated after the new mode is stored, so switching channels 13 to 15 on forces
				// 5 V excitation. During an LGR import the imported Excitation is kept.
				if (ExcitationConst5V)
				{
					if (!BusinessLayer.Context.IsLgrImport) Excitation = SVChannelExcitation.Exc_5V0;
				}

				OnPropertyChanged(nameof(ExcitationMode));
				OnPropertyChanged(nameof(ExcitationConst5V));
			}
		}

		private SVDataType dataType;

		/// <summary>
		/// Changing the data type refreshes the slope, offset and mounting-angle validation ranges,
		/// MathType, SCMType and Units, so values set before DataType may be overwritten.
		/// </summary>
		public SVDataType DataType
		{
			get { return this.dataType; }
			set
			{
				if (this.dataType == value)
					return;

				// Computed before the field changes, because it needs the old type. Leaving
				// VaneWithOffset for anything but VaneSlope1440 resets Slope to 1.
				var origTypeWasWesloVane = (this.dataType == SVDataType.VaneWithOffset && value != SVDataType.VaneSlope1440);

				// Stored before the Reset*ValidationRules and UpdateCalculationType calls, because
				// they read DataType. Before SetWatchProperties has run, those reset methods find
				// no watch entry and return without changes.
				this.dataType = value;

				ResetSlopeValidationRules();
				ResetVaneMountingAngleValidationRules();
				ResetOffsetValidationRules();
				UpdateCalculationType();
				
				if (origTypeWasWesloVane)
				{
					Slope = 1;
				}

				// Old vane types on channel 20 and above get WP2 conditioning. The SCMType setter
				// then recomputes MathType.
				if ((ChannelNumber >= 20) && (Enums.IsOldVane(this.dataType)))
				{
					SCMType = SVSCMTYPE.WP2;
				}

				// Any vane type switches Units to the degrees constant, and any other type clears
				// Units.
				if (Enums.IsAnyVane(this.dataType))
				{
					Units = Local.SymPro.resx.Models.Constants.Degrees;
				}
				else
				{
					Units = String.Empty;
				}

				// Totalizers always use Coil off. Through the Coil setter, this also turns
				// FastFilter off.
				if (this.dataType == SVDataType.Totalizer)
				{
					Coil = false;
				}

				// Device is notified so bindings that depend on it re-read it after a type change.
				OnPropertyChanged(nameof(DataType));
				OnPropertyChanged(nameof(IsOldVane));
				OnPropertyChanged(nameof(IsNewVane));
				OnPropertyChanged(nameof(Device));
			}
		}

		private Boolean pullup;

		public Boolean Pullup
		{
			get { return this.pullup; }
			set
			{
				if (this.pullup == value) return;
				this.pullup = value;
				OnPropertyChanged(nameof(Pullup));
			}
		}

		private Boolean coil;

		/// <summary>
		/// The two inputs are kept consistent: turning Coil on turns Pullup off, and turning Coil
		/// off turns FastFilter off.
		/// </summary>
		public Boolean Coil
		{
			get { return this.coil; }
			set
			{
				if (this.coil != value)
				{
					this.coil = value;

					if (this.coil)
					{
						Pullup = false;
					}
					else
					{
						FastFilter = false;
					}

					OnPropertyChanged(nameof(Coil));
				}
			}
		}

		private double? bearing;

		/// <summary>
		/// A null assignment is stored as 0.0. The change check compares the incoming value with
		/// the raw field.
		/// </summary>
		public double? Bearing
		{
			// A stored value of exactly 655.35 reads back as null, so a descriptor holding that
			// value shows an empty bearing.
			get { return this.bearing == 655.35 ? null : this.bearing; }
			set
			{
				if (this.bearing != value)
				{
					this.bearing = value ?? 0.0;
					OnPropertyChanged(nameof(Bearing));
				}

				// Raised even when the value did not change, so a display box reformats after
				// rejected or identical input.
				OnPropertyChanged(nameof(BearingDisplay));
				OnPropertyChanged(nameof(TotalVaneDirectionOffset));
			}
		}

		public string BearingDisplay
		{
			get { return Bearing.HasValue ? Bearing.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetBearingDisplay(value);
				OnPropertyChanged(nameof(BearingDisplay));
			}
		}

		/// <summary>
		/// Blank input is treated as the zero resource string. Text that does not parse is ignored,
		/// and Bearing keeps its previous value.
		/// </summary>
		private void SetBearingDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			// Parse double using the UICulture because the ui control where we are letter
			// input is supposed to use the UICulture to format things.
			try { Bearing = Double.Parse(arg, Thread.CurrentThread.CurrentUICulture); }
			catch { }
		}

		private double? slope;

		/// <summary>
		/// No equality guard is applied, and null is stored as 1, so Slope never reads null once it
		/// has been set.
		/// </summary>
		public double? Slope
		{
			get { return this.slope; }
			set
			{
				this.slope = value ?? 1;
				OnPropertyChanged(nameof(Slope));
				RaisePropertyChanged(nameof(SlopeDisplay));
			}
		}

		public string SlopeDisplay
		{
			get { return Slope.HasValue ? Slope.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetSlopeDisplay(value);
				RaisePropertyChanged(nameof(SlopeDisplay));
			}
		}

		/// <summary>
		/// Blank input becomes zero. Unparseable text is ignored without changing Slope.
		/// </summary>
		private void SetSlopeDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			// Parse double using the UICulture because the ui control where we are letter
			// input is supposed to use the UICulture to format things.
			try { Slope = Double.Parse(arg, Thread.CurrentThread.CurrentUICulture); }
			catch { }
		}

		private double? _vaneMountingAngle;

		/// <summary>
		/// The raw value is stored, null included. The live vane scaling then treats a null angle
		/// as a zero total offset.
		/// </summary>
		public double? VaneMountingAngle
		{
			get { return this._vaneMountingAngle; }
			set
			{
				this._vaneMountingAngle = value;
				OnPropertyChanged(nameof(VaneMountingAngle));
				OnPropertyChanged(nameof(VaneMountingAngleDisplay));
				OnPropertyChanged(nameof(TotalVaneDirectionOffset));
			}
		}

		public string VaneMountingAngleDisplay
		{
			get { return VaneMountingAngle.HasValue ? VaneMountingAngle.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetVaneMountingAngleDisplay(value);
				OnPropertyChanged(nameof(VaneMountingAngleDisplay));
			}
		}

		private void SetVaneMountingAngleDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			try { VaneMountingAngle = Double.Parse(arg); }
			catch { }
		}

		private double? offset;

		/// <summary>
		/// Null is stored as 0. The setter notifies TotalVaneDirectionOffset because the vane total
		/// includes Offset.
		/// </summary>
		public double? Offset
		{
			get { return this.offset; }
			set
			{
				this.offset = value ?? 0;
				OnPropertyChanged(nameof(Offset));
				OnPropertyChanged(nameof(OffsetDisplay));
				OnPropertyChanged(nameof(TotalVaneDirectionOffset));
			}
		}

		public string OffsetDisplay
		{
			get { return Offset.HasValue ? Offset.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetOffsetDisplay(value);
				RaisePropertyChanged(nameof(OffsetDisplay));
			}
		}

		/// <summary>
		/// Sums Offset, VaneMountingAngle and Bearing, skipping nulls, and wraps the total at 360.
		/// For example, 10 + 300 + 90 = 400 gives "40.0". A negative total keeps its sign after %.
		/// </summary>
		public string TotalVaneDirectionOffset
		{
			get
			{
				var total = 0.0;

				if (this.Offset != null)
					total += (double)this.Offset;

				if (this.VaneMountingAngle != null)
					total += (double)this.VaneMountingAngle;

				if (this.Bearing != null)
					total += (double)this.Bearing;

				total %= 360;

				var combined = total.ToString("N1");

				return combined;
			}
		}

		public bool IsOldVane => Enums.IsOldVane(DataType);

		/// <summary>
		/// Only VaneSlope1440 counts as the new vane type. The older types are recognised by
		/// Enums.IsOldVane.
		/// </summary>
		public bool IsNewVane => this.DataType == SVDataType.VaneSlope1440;

		/// <summary>
		/// Unlike the other display setters, text that fails to parse is not ignored but sets
		/// Offset to 0. NumberStyles.Any accepts currency symbols, thousands separators and
		/// exponents in the UI culture.
		/// </summary>
		internal void SetOffsetDisplay(string arg)
		{
			double parsed;
			if (!Double.TryParse(arg, NumberStyles.Any, Thread.CurrentThread.CurrentUICulture, out parsed))
			{
				parsed = 0;
			}
			Offset = parsed;
		}

		private double? _vaneDeadBandEast;

		/// <summary>
		/// The getter returns the field unchanged. The setter stores null as 0.0 and raises the
		/// display notification even when the value is unchanged.
		/// </summary>
		public double? VaneDeadBandEast
		{
			get { return this._vaneDeadBandEast == null ? (double?)null : this._vaneDeadBandEast; }
			set
			{
				if (this._vaneDeadBandEast != value)
				{
					this._vaneDeadBandEast = value ?? 0.0;
					OnPropertyChanged(nameof(VaneDeadBandEast));
				}

				OnPropertyChanged(nameof(VaneDeadBandEastDisplay));
			}
		}

		public string VaneDeadBandEastDisplay
		{
			get { return VaneDeadBandEast.HasValue ? VaneDeadBandEast.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetVaneDeadBandEastDisplay(value);
				RaisePropertyChanged(nameof(VaneDeadBandEastDisplay));
			}
		}

		private void SetVaneDeadBandEastDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			// Parse double using the UICulture because the ui control where we are letter
			// input is supposed to use the UICulture to format things.
			try { VaneDeadBandEast = Double.Parse(arg, Thread.CurrentThread.CurrentUICulture); }
			catch { }
		}

		private double? _vaneDeadBandWest;

		public double? VaneDeadBandWest
		{
			get { return this._vaneDeadBandWest == null ? (double?)null : this._vaneDeadBandWest; }
			set
			{
				if (this._vaneDeadBandWest != value)
				{
					this._vaneDeadBandWest = value ?? 0.0;
					OnPropertyChanged(nameof(VaneDeadBandWest));
				}

				OnPropertyChanged(nameof(VaneDeadBandWestDisplay));
			}
		}

		public string VaneDeadBandWestDisplay
		{
			get { return VaneDeadBandWest.HasValue ? VaneDeadBandWest.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetVaneDeadBandWestDisplay(value);
				RaisePropertyChanged(nameof(VaneDeadBandWestDisplay));
			}
		}

		private void SetVaneDeadBandWestDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			// Parse double using the UICulture because the ui control where we are letter
			// input is supposed to use the UICulture to format things.
			try { VaneDeadBandWest = Double.Parse(arg, Thread.CurrentThread.CurrentUICulture); }
			catch { }
		}

		private double? height;

		/// <summary>
		/// Follows the same rules as Bearing: null is stored as 0.0, and a stored 655.35 reads back
		/// as null.
		/// </summary>
		public double? Height
		{
			get { return this.height == 655.35 ? null : this.height; }
			set
			{
				if (this.height != value)
				{
					this.height = value ?? 0.0;
					OnPropertyChanged(nameof(Height));
				}

				OnPropertyChanged(nameof(HeightDisplay));
			}
		}

		public string HeightDisplay
		{
			get { return Height.HasValue ? Height.Value.ToString(CultureInfo.CurrentUICulture) : String.Empty; }
			set
			{
				SetHeightDisplay(value);
				RaisePropertyChanged(nameof(HeightDisplay));
			}
		}

		private void SetHeightDisplay(string arg)
		{
			if (String.IsNullOrWhiteSpace(arg))
			{
				arg = Local.SymPro.resx.Models.Constants.Zero;
			}

			// Parse double using the UICulture because the ui control where we are letter
			// input is supposed to use the UICulture to format things.
			try { Height = Double.Parse(arg, Thread.CurrentThread.CurrentUICulture); }
			catch { }
		}

		private string _description;

		public string Description
		{
			get { return this._description; }
			set
			{
				if (this._description == value)
					return;

				this._description = value;
				OnPropertyChanged(nameof(Description));
				OnPropertyChanged(nameof(ChannelNumberAndDescription));
				OnPropertyChanged(nameof(HeaderDescription));
			}
		}

		/// <summary>
		/// Modbus channels with a slave address show port, address, device and measurand, for
		/// example "Port B: Channel 56 / dev meas" from resource texts. Every other channel shows
		/// Description.
		/// </summary>
		public string HeaderDescription
		{
			get
			{
				if ((this.IsModbusChannel) && (!string.IsNullOrEmpty(this.SlaveAddress)))
				{
					return App.GetUIString(Local.SymPro.resx.Models.ChannelRatesExtensions.Port)
							+ " "
							+ App.GetUIString(this.SerialPort.GetResourceKeyID())
							+ ": "
							+ App.GetUIString(Local.SymPro.resx.Models.ChannelRatesExtensions.Channel)
							+ " "
							+ this.SlaveAddress
							+ " / "
							+ this.Device?.DeviceShort
							+ " "
							+ this.Measurand?.DescriptionShort;
				}

				return this.Description;
			}
		}

		private InstrumentSetting _descriptionInstrumentSetting;
		public InstrumentSetting DescriptionInstrumentSetting
		{
			get { return this._descriptionInstrumentSetting; }
			set
			{
				if (this._descriptionInstrumentSetting == value)
					return;

				this._descriptionInstrumentSetting = value;
				OnPropertyChanged(nameof(DescriptionInstrumentSetting));
			}
		}

		private string longDescription;

		public string LongDescription
		{
			get { return this.longDescription; }
			set
			{
				if (this.longDescription == value)
					return;

				this.longDescription = value;
				OnPropertyChanged(nameof(LongDescription));
			}
		}

		private bool _clearSN;
		public bool ClearSN
		{
			get { return this._clearSN; }
			set
			{
				if (this._clearSN == value)
					return;

				if (this._clearSN) this.SerialNum = String.Empty;

				this._clearSN = value;
				OnPropertyChanged(nameof(ClearSN));
			}
		}

		private string _serialNum;
		/// <summary>
		/// Assigning a serial number starts a calibration report search for analog and digital
		/// channels. Modbus and calculated channels skip the search.
		/// </summary>
		public string SerialNum
		{
			get { return this._serialNum; }
			set
			{
				this._serialNum = value;

				if (!this.IsModbusChannel && !IsCalculatedChannel)
				{
					// The task is deliberately not awaited, so the setter returns at once.
					// CalibrationReport raises its own notification when the search completes.
					var unused = SetCalibrationReport();
				}

				OnPropertyChanged(nameof(SerialNum));
			}
		}


		private SVSCMTYPE _scmType;
		/// <summary>
		/// Changing the conditioning type can switch MathType, because SV2C and SV2F select
		/// CommonMode.
		/// </summary>
		public SVSCMTYPE SCMType
		{
			get { return this._scmType; }
			set
			{
				if (this._scmType == value)
					return;
				this._scmType = value;

				UpdateCalculationType();

				OnPropertyChanged(nameof(SCMType));
				OnPropertyChanged("SCMTypeResourceKey");
				OnPropertyChanged(nameof(IsOldVane));
			}
		}

		private decimal _thermistorA;

		public decimal ThermistorA
		{
			get { return this._thermistorA; }
			set
			{
				this._thermistorA = value;
				OnPropertyChanged(nameof(ThermistorA));
			}
		}

		private decimal _thermistorB;

		public decimal ThermistorB
		{
			get { return this._thermistorB; }
			set
			{
				this._thermistorB = value;
				OnPropertyChanged(nameof(ThermistorB));
			}
		}

		private decimal _thermistorC;

		public decimal ThermistorC
		{
			get { return this._thermistorC; }
			set
			{
				this._thermistorC = value;
				OnPropertyChanged(nameof(ThermistorC));
			}
		}

		private ChannelMathType _mathType;

		public ChannelMathType MathType
		{
			get { return this._mathType; }
			set
			{
				if (this._mathType == value)
					return;

				this._mathType = value;
				OnPropertyChanged(nameof(MathType));
			}
		}

		private ChannelReferenceVoltage referenceVoltage;

		public ChannelReferenceVoltage ReferenceVoltage
		{
			get { return this.referenceVoltage; }
			set
			{
				if (this.referenceVoltage == value)
					return;
				this.referenceVoltage = value;
				OnPropertyChanged(nameof(ReferenceVoltage));
			}
		}

		/// <summary>
		/// MathType is chosen in priority order: VaneSlope1440 gives Total, VaneSlope144 or
		/// SV2C/SV2F conditioning gives CommonMode, and anything else gives None. The live scaling
		/// in LiveDataValueUnscaled branches on the result.
		/// </summary>
		internal void UpdateCalculationType()
		{
			this.MathType = ChannelMathType.None;

			if (this.DataType == SVDataType.VaneSlope1440)
			{
				MathType = ChannelMathType.Total;
			}
			else if (
				this.DataType == SVDataType.VaneSlope144 ||
				this.SCMType == SVSCMTYPE.SV2C ||
				this.SCMType == SVSCMTYPE.SV2F)
			{
				this.MathType = ChannelMathType.CommonMode;
			}
		}

		/// <summary>
		/// Shown only when the firmware supports extended analog and the channel uses a CommonMode
		/// source.
		/// </summary>
		public bool ShowCalculation => IsExtendedAnalogSupported && (this._scmType == SVSCMTYPE.SV2C || this._scmType == SVSCMTYPE.SV2F || this.DataType == SVDataType.VaneSlope144);

		private string _units;

		public string Units
		{
			// A null value is stored as assigned but always reads back as an empty string.
			get { return this._units ?? String.Empty; }
			set
			{
				this._units = value;
				OnPropertyChanged(nameof(Units));
			}
		}

		private bool _isMetric = false;

		public bool IsMetric
		{
			get { return this._isMetric; }
			set
			{
				if (this._isMetric == value) return;

				this._isMetric = value;
				OnPropertyChanged(nameof(IsMetric));
			}
		}

		private Boolean _fastFilter;

		public Boolean FastFilter
		{
			get { return this._fastFilter; }
			set
			{
				if (this._fastFilter == value)
					return;
				this._fastFilter = value;
				OnPropertyChanged(nameof(FastFilter));
			}
		}

		private SVAnalogMode _analogMode;

		public SVAnalogMode AnalogMode
		{
			get { return this._analogMode; }
			set
			{
				if (this._analogMode == value)
					return;

				this._analogMode = value;
				OnPropertyChanged(nameof(AnalogMode));
			}
		}

		private string _defaultSensor;

		/// <summary>
		/// Write-only: assigning a sensor name copies that sensor's defaults from a new SensorList
		/// into this channel. Assigning the same name again or null changes nothing.
		/// </summary>
		public string DefaultSensor
		{
			set
			{
				if (this._defaultSensor == value)
					return;
				this._defaultSensor = value;
				if (this._defaultSensor != null)
				{
					var rate = new SensorList(this.ChannelNumber, this.IsExtendedAnalogSupported).GetByDescription(this._defaultSensor);

					Description = rate.Description;
					LongDescription = rate.LongDescription;
					// DataType is applied before Slope and Units, so the slope reset and units
					// choice made by the DataType setter are overwritten by the sensor's own
					// values below.
					DataType = rate.DataType;
					DataMode = rate.DataMode;
					Slope = rate.Slope;
					Offset = rate.Offset;
					ClearSN = rate.ClearSN;
					AnalogMode = rate.AnalogMode;
					Pullup = rate.Pullup;
					Coil = rate.Coil;
					// Signal conditioning is applied only from channel 20 up. Lower channels
					// always get None, matching the rule in the site constructor.
					SCMType = ChannelNumber >= 20 ? rate.SCMType : SVSCMTYPE.None;
					FastFilter = rate.FastFilter;
					Units = rate.Units;
					VaneDeadBandEast = rate.VaneDeadBandEast;
					VaneDeadBandWest = rate.VaneDeadBandWest;
					VaneMountingAngle = rate.VaneMountingAngle ?? VaneMountingAngle; // only default the value if it != null
					SerialNum = rate.SerialNum;
					Height = rate.Height;
					Bearing = rate.Bearing;
					ThermistorA = rate.ThermistorA;
					ThermistorB = rate.ThermistorB;
					ThermistorC = rate.ThermistorC;
					ReferenceVoltage = rate.ReferenceVoltage;

					// Excitation settings are copied only for channels 13 to 19.
					if ((this.ChannelNumber > 12) && (this.ChannelNumber < 20))
					{
						this.ExcitationMode = rate.ExcitationMode;
						this.Excitation = rate.Excitation;
					}
				}
			}
		}

		/// <summary>
		/// Sensor choices depend on the channel number and on extended analog support, so they are
		/// fetched again on each read.
		/// </summary>
		public SensorList SensorList => this.SensorStore.GetSensors(ChannelNumber, IsExtendedAnalogSupported);

		private ISensorStoreProcess sensorStore;

		/// <summary>
		/// Created on first use when none has been injected through SetSensorStore.
		/// </summary>
		internal ISensorStoreProcess SensorStore
		{
			get
			{
				if (this.sensorStore == null)
				{
					this.sensorStore = new SensorStoreProcess();
				}

				return this.sensorStore;
			}
		}

		/// <summary>
		/// Lets a caller supply its own store. Call it before SensorList is read, because the lazy
		/// getter otherwise creates the default one.
		/// </summary>
		internal void SetSensorStore(ISensorStoreProcess sensorStore)
		{
			this.sensorStore = sensorStore;
		}

		private bool loadingValuesFromLgr = false;

		/// <summary>
		/// While true, Measurand changes do not overwrite units, slope, offset or threshold, and do
		/// not enable the channel, and OnPropertyChanged does not rebuild descriptions.
		/// </summary>
		public bool LoadingValuesFromLgr
		{
			get { return this.loadingValuesFromLgr; }
			set { this.loadingValuesFromLgr = value; }
		}

		private bool loadingValuesFromLogger = false;

		/// <summary>
		/// The logger-loading constructors set this to true, so the same overwrites and description
		/// rebuilds are suppressed until a caller clears it.
		/// </summary>
		public bool LoadingValuesFromLogger
		{
			get { return this.loadingValuesFromLogger; }
			set { this.loadingValuesFromLogger = value; }
		}

		/// <summary>
		/// VaneSlope1440 has its own mounting-angle field. The older vane types keep the angle in
		/// the sensor offset, and every other type gets 0.
		/// </summary>
		internal double? GetVaneMountingAngle(SVDataType type, double? offset, double? vaneMountingAngle)
		{
			if (type == SVDataType.VaneSlope1440)
			{
				return vaneMountingAngle;
			}

			if (type == SVDataType.VaneWithOffset || type == SVDataType.VaneWithNoOffset)
			{
				return offset;
			}

			return 0;
		}

		/// <summary>
		/// VaneWithOffset carries its offset packed in the units bytes (see SerialExtractUnitData),
		/// VaneWithNoOffset has none, and other types use the descriptor's offset unchanged.
		/// </summary>
		internal double? SerialGetOffset(SVDataType type, string units, double? legacy)
		{
			if (type == SVDataType.VaneWithOffset)
			{
				return SerialExtractUnitData(units, 10, 8);
			}

			if (type == SVDataType.VaneWithNoOffset)
			{
				return 0;
			}

			return legacy;
		}

		/// <summary>
		/// With extended analog firmware, old vane descriptors are rewritten in place as
		/// VaneSlope1440. This must run before the constructor reads slope, offset, units and angle
		/// from the descriptor.
		/// </summary>
		private void SetChannelDescriptors(ChannelDescriptors descriptors)
		{
			if (IsExtendedAnalogSupported)
			{
				if (this.DataType == SVDataType.VaneWithNoOffset)
				{
					this.DataType = SVDataType.VaneSlope1440;
					// The old sensor offset becomes the mounting angle (truncated to ushort), and
					// the sensor is given offset 0 and slope 144.
					descriptors.AnalogDescriptors[Index].VaneMountingAngle = (ushort)descriptors.AnalogDescriptors[Index].Sensor.Offset;
					descriptors.AnalogDescriptors[Index].Sensor.Offset = 0u;
					descriptors.AnalogDescriptors[Index].Sensor.Slope = 144u;
					descriptors.AnalogDescriptors[Index].ReferenceVoltage = ChannelReferenceVoltage.VoltageValue5V0;
				}
				else if (this.DataType == SVDataType.VaneWithOffset)
				{
					this.DataType = SVDataType.VaneSlope1440;
					descriptors.AnalogDescriptors[Index].VaneMountingAngle = (ushort)descriptors.AnalogDescriptors[Index].Sensor.Offset;
					// The packed offset is read from the units bytes before the next line trims
					// those bytes away, so these two steps must stay in this order. A missing
					// value becomes 0.
					descriptors.AnalogDescriptors[Index].Sensor.Offset = SerialExtractUnitData(descriptors.AnalogDescriptors[Index].Units, 10, 8) ?? 0;
					descriptors.AnalogDescriptors[Index].Units = SerialExtractUnit(descriptors.AnalogDescriptors[Index].Units, 10, UNITS_LENGTH);
					descriptors.AnalogDescriptors[Index].ReferenceVoltage = ChannelReferenceVoltage.Voltage10V;
				}
			}
		}

		/// <summary>
		/// Packs units text and a value into 10 bytes: the first 8 hold the units, padded with
		/// spaces or cut to 8, and the last 2 hold ToScaledShort(value) in the machine's byte
		/// order. A null value packs as 0.
		/// </summary>
		internal static string SerialCombineUnitData(string units, double? value)
		{
			var buffer = new byte[10];
			var data = value.GetValueOrDefault();

			units = units.PadRight(UNITS_LENGTH, ' ').Substring(0, UNITS_LENGTH);
			Encoding.Default.GetBytes(units).CopyTo(buffer, 0);
			BitConverter.GetBytes(ToScaledShort(data)).CopyTo(buffer, UNITS_LENGTH);

			return Encoding.Default.GetString(buffer, 0, 10);
		}

		/// <summary>
		/// Returns the two bytes of ToScaledShort(value), read back as ASCII characters.
		/// </summary>
		internal static string SerialEncodeValue(double value)
		{
			var bytes = BitConverter.GetBytes(ToScaledShort(value));
			return Encoding.ASCII.GetString(bytes);
		}

		/// <summary>
		/// Multiplies by 10^4 and truncates toward zero. For example, 1.5 gives 15000 and -0.00015
		/// gives -1. A value outside about ±3.2767, such as 3.5 (35000), or an infinite value
		/// returns 0.
		/// </summary>
		internal static short ToScaledShort(double value)
		{
			var scaled = value * SCALE_FACTOR;

			if (!Double.IsInfinity(scaled) && (long)scaled >= Int16.MinValue && (long)scaled <= Int16.MaxValue)
			{
				return (short)scaled;
			}

			return 0;
		}

		/// <summary>
		/// Reverses SerialCombineUnitData: the 16-bit value in bytes 8 and 9 is divided by 10^4, so
		/// 15000 gives 1.5. Null text, text longer than maxLength, or a stored 0 returns null.
		/// </summary>
		internal static double? SerialExtractUnitData(string units, int maxLength, int dataOffset)
		{
			if (units == null || units.Length > maxLength)
			{
				return null;
			}

			var buffer = new byte[10];
			Encoding.Default.GetBytes(units).CopyTo(buffer, 0);

			// Text shorter than 10 bytes leaves the buffer's zero bytes in place, so short units
			// strings read as 0 and return null.
			int raw = BitConverter.ToInt16(buffer, 8);
			if (raw == 0)
			{
				return null;
			}

			return (double)raw / SCALE_FACTOR;
		}

		/// <summary>
		/// Decodes only the first unitsLength bytes and trims them, dropping the packed value
		/// bytes. Null text gives an empty string.
		/// </summary>
		internal static string SerialExtractUnit(string units, int bufferLength, int unitsLength)
		{
			if (units == null)
			{
				return String.Empty;
			}

			var buffer = new byte[bufferLength];
			Encoding.Default.GetBytes(units).CopyTo(buffer, 0);

			return Encoding.Default.GetString(buffer, 0, unitsLength).Trim();
		}

		/// <summary>
		/// The container's constructor. In design mode it fills in sample values for the designer.
		/// Otherwise it keeps the factory that SensorDefinitions reads from.
		/// </summary>
		[GalaSoft.MvvmLight.Ioc.PreferredConstructor]
		public ChannelRates(Belmeto.Logger.Export.SymphoniePro.SensorConfiguration.SensorConfigurationFactory sensorConfigurationFactory)
		{
			if (IsInDesignMode)
			{
				Channel = 29;
				DataMode = SVDataMode.Statistical;
				SerialNum = "12345";
				SerialPort = Rs485SerialPort.PortB;
				SlaveAddress = "56";
				Description = "Test Sensor";
				Height = 53.10;
				Bearing = 150.20;
				Slope = 2;
				Offset = 10;
				Units = "Meter/sec";
			}
			else
			{
				this.sensorConfigurationFactory = sensorConfigurationFactory;
			}

			// Set in both modes, so the Measurand and description rules treat later assignments as
			// loaded values rather than user edits.
			this.LoadingValuesFromLogger = true;
		}

		/// <summary>
		/// The only constructor shown that registers watch properties without site data, so AppSite
		/// is null and the firmware threshold passed to the data type validator is 0.
		/// </summary>
		public ChannelRates()
		{
			this.SetWatchProperties();
		}

		public ChannelRates(ObservableCollection<ChannelRates> allChannels)
		{
			AllChannels = allChannels;
			LoadingValuesFromLogger = true;
		}

		/// <summary>
		/// Loads one channel from the logger's rate, config and descriptor records. The order of
		/// assignments matters, because later setters read ChannelNumber, DataType and
		/// IsExtendedAnalogSupported.
		/// </summary>
		public ChannelRates(ISymPROSite site, ObservableCollection<ChannelRates> allChannels, ChannelRate channelRate, ChannelConfig channelConfig, ChannelDescriptors channelDescriptor, SVChannelType type, int index, bool unitsIsMetric)
		{
			// Provisional value: true when allChannels holds any item. It is replaced by the
			// firmware answer below when a logger is connected.
			IsExtendedAnalogSupported = allChannels.Any(x => true);

			// Sets the thread's UI culture from the user's language, which the display setters use
			// for parsing and the display getters use for formatting.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo(UserSettings.Language.Value);

			AppSite = site;
			AllChannels = allChannels;

			// Index and ChannelType come first because ChannelNumber depends on them, and the
			// DataType and DataMode setters branch on ChannelNumber.
			Index = index;
			ChannelType = type;

			DataPointPeriodSec = channelRate.DataPointPeriodSec;
			// Assigned to the field directly, so no change notification is raised during loading.
			this._sampleRate = channelRate.SampleRateMs;
			DataType = channelRate.DataType;
			var modeConverter = new ChannelDataModeConverter();
			DataMode = modeConverter.ConvertBoolsToDataMode(channelRate.IsStatisticalDataEnabled, channelRate.IsRawSampleEnabled);

			IsVisible = true;

			if (site.ConnectedDevices?.Logger != null)
			{
				IsExtendedAnalogSupported = site.ConnectedDevices.Logger.FirmwareSupportsExtendedAnalog();
			}

			switch (type)
			{
				case SVChannelType.Analog:

					// Runs before any descriptor field is read, because for old vane types it
					// rewrites those fields and switches DataType.
					SetChannelDescriptors(channelDescriptor);

					// Only the first seven analog channels (numbers 13 to 19) have built-in
					// excitation settings.
					if (index < 7)
					{
						ExcitationMode = channelConfig.AnalogBuiltIn[index].ExcMode;
						Excitation = channelConfig.AnalogBuiltIn[index].ExcValue;
					}

					AnalogMode = channelConfig.AnalogModes[index];
					Height = channelDescriptor.AnalogDescriptors[index].Sensor.Height;
					Bearing = channelDescriptor.AnalogDescriptors[index].Sensor.Bearing;
					Slope = channelDescriptor.AnalogDescriptors[index].Sensor.Slope;
					this._units = channelDescriptor.AnalogDescriptors[index].Units;
					// Uses the descriptor's Units text, set on the previous line, because
					// VaneWithOffset keeps its offset packed in those bytes.
					Offset = SerialGetOffset(DataType, this._units, channelDescriptor.AnalogDescriptors[index].Sensor.Offset);
					VaneMountingAngle = GetVaneMountingAngle(DataType, channelDescriptor.AnalogDescriptors[index].Sensor.Offset,
						channelDescriptor.AnalogDescriptors[index].VaneMountingAngle);
					Description = channelDescriptor.AnalogDescriptors[index].Sensor.Description;
					SerialNum = channelDescriptor.AnalogDescriptors[index].Sensor.SerialNum;

					// Conditioning applies only from channel 20 up. Assigning SCMType also
					// recomputes MathType.
					SCMType = ChannelNumber >= 20 ? channelDescriptor.AnalogDescriptors[index].ScmType : SVSCMTYPE.None;

					VaneDeadBandEast = channelDescriptor.AnalogDescriptors[index].VaneDeadBand.EastSide;
					VaneDeadBandWest = channelDescriptor.AnalogDescriptors[index].VaneDeadBand.WestSide;
					IsMetric = unitsIsMetric;
					ReferenceVoltage = channelDescriptor.AnalogDescriptors[index].ReferenceVoltage;
					ThermistorA = (decimal)channelDescriptor.AnalogDescriptors[index].ThermistorA;
					ThermistorB = (decimal)channelDescriptor.AnalogDescriptors[index].ThermistorB;
					ThermistorC = (decimal)channelDescriptor.AnalogDescriptors[index].ThermistorC;
					break;

				case SVChannelType.Digital:

					Pullup = channelConfig.Digital.PullUpEnabled[index];
					Coil = channelConfig.Digital.SineNotSquare[index];
					FastFilter = channelConfig.Digital.FastFilterEnabled[index];
					Height = channelDescriptor.DigitalDescriptors[index].Sensor.Height;
					Bearing = channelDescriptor.DigitalDescriptors[index].Sensor.Bearing;
					// Digital slope and offset are converted from the metric form when the site
					// uses imperial units, based on the data type.
					Slope = (unitsIsMetric) ? channelDescriptor.DigitalDescriptors[index].Sensor.Slope : MetricToImperial.Convert(channelDescriptor.DigitalDescriptors[index].Sensor.Slope, DataType);
					Offset = (unitsIsMetric) ? channelDescriptor.DigitalDescriptors[index].Sensor.Offset : MetricToImperial.Convert(channelDescriptor.DigitalDescriptors[index].Sensor.Offset, DataType);
					Description = channelDescriptor.DigitalDescriptors[index].Sensor.Description;
					SerialNum = channelDescriptor.DigitalDescriptors[index].Sensor.SerialNum;
					IsMetric = unitsIsMetric;
					break;
			}

			// For old vane types, an offset that was never set (possible only when neither the
			// analog nor the digital branch ran) defaults to 180.
			if (Enums.IsOldVane(DataType))
			{
				if (!Offset.HasValue)
				{
					Offset = 180.0;
				}
			}

			if (Enums.IsAnyVane(DataType))
			{
				Units = Local.SymPro.resx.Models.Constants.Degrees;
			}

			// Called after every field is loaded. Until it runs, the Reset*ValidationRules calls
			// made by the setters find no watch entries and do nothing.
			this.SetWatchProperties();
		}

		/// <summary>
		/// Registers the properties with the watch list, attaching range rules to numeric fields
		/// and required rules to serial fields, then subscribes to PropertyChanged for dirty
		/// tracking.
		/// </summary>
		public void SetWatchProperties()
		{
			uint loggerFirmwareVersion = 0;
			// A site with an AppSite must have a connected logger here, because its firmware
			// version feeds the data type validator. Without a site the version is 0.
			if (this.AppSite != null)
			{
				loggerFirmwareVersion = AppSite.ConnectedDevices.Logger.Descriptor.FirmwareVersion.GetVersionNumFromVersionString();
			}

			WatchProperty(AnalogMode, nameof(AnalogMode));
			WatchProperty(Bearing, nameof(Bearing), new DoubleRangeValidationRule(0, 359.9, BearingDecimals));
			WatchProperty(Coil, nameof(Coil));
			WatchProperty(DataMode, nameof(DataMode));
			WatchProperty(DataType, nameof(DataType), new ChannelDataTypeFirmwareThresholdValidator(loggerFirmwareVersion));
			WatchProperty(ChannelType, nameof(ChannelType));
			WatchProperty(Description, nameof(Description));
			WatchProperty(SerialNum, nameof(SerialNum));
			WatchProperty(Height, nameof(Height), new DoubleRangeValidationRule(0, 500, HeightDecimals));

			ResetOffsetValidationRules();
			WatchProperty(Offset, nameof(Offset), new DoubleRangeValidationRule(-9E5, 9E5, OffsetDecimals));

			WatchProperty(Slope, nameof(Slope), new DoubleRangeValidationRule(-9E5, 9E5, ScaleFactorDecimals));

			WatchProperty(Units, nameof(Units));
			WatchProperty(Pullup, nameof(Pullup));
			WatchProperty(FastFilter, nameof(FastFilter));
			WatchProperty(VaneMountingAngle, nameof(VaneMountingAngle), new DoubleRangeValidationRule(0, 359.9, VaneDecimals));

			ResetVaneMountingAngleValidationRules();

			WatchProperty(VaneDeadBandEast, nameof(VaneDeadBandEast), new DoubleRangeValidationRule(0, 25.5, VaneDecimals));
			WatchProperty(VaneDeadBandWest, nameof(VaneDeadBandWest), new DoubleRangeValidationRule(0, 25.5, VaneDecimals));
			WatchProperty(ExcitationMode, nameof(ExcitationMode));
			WatchProperty(Excitation, nameof(Excitation));
			WatchProperty(SCMType, nameof(SCMType));
			WatchProperty(Index, nameof(Index));
			WatchProperty(MathType, nameof(MathType));
			WatchProperty(ThermistorA, nameof(ThermistorA), new DecimalRangeValidationRule(-1, 1, 9));
			WatchProperty(ThermistorB, nameof(ThermistorB), new DecimalRangeValidationRule(-1, 1, 9));
			WatchProperty(ThermistorC, nameof(ThermistorC), new DecimalRangeValidationRule(-1, 1, 9));
			WatchProperty(ReferenceVoltage, nameof(ReferenceVoltage));
			WatchProperty(Device, nameof(Device));
			WatchProperty(SerialPort, nameof(SerialPort));
			// The slave address is required only while the channel is on, and must be a Modbus
			// address from 1 to 247. ResetAddedValidationRules rebuilds this pair when DataMode
			// changes.
			WatchProperty(SlaveAddress, nameof(SlaveAddress), new RequiredIfChannelIsOnValidationRule(DataMode), new IntegerRangeValidationRule(1, 247));
			WatchProperty(SelectedTempChannel, nameof(SelectedTempChannel));
			WatchProperty(TemperatureThreshold, nameof(TemperatureThreshold), new IntegerRangeValidationRule(-40, 100));
			WatchProperty(Measurand, nameof(Measurand), new RequiredIfChannelIsOnValidationRule(DataMode));
			WatchProperty(IsFanOn, nameof(IsFanOn));
			WatchProperty(DataPointPeriodSec, nameof(DataPointPeriodSec));
			WatchProperty(SampleRateMs, nameof(SampleRateMs));
			WatchProperty(RegisterAddress, nameof(RegisterAddress));
			WatchProperty(NumberOfRegisters, nameof(NumberOfRegisters));
			WatchProperty(CalculationType, nameof(CalculationType));
			WatchProperty(CalculatedDataType, nameof(CalculatedDataType));
			WatchProperty(DifSourceChannel, nameof(DifSourceChannel));
			WatchProperty(GhiSourceChannel, nameof(GhiSourceChannel));
			WatchProperty(NumeratorSourceChannel, nameof(NumeratorSourceChannel));
			WatchProperty(DenominatorSourceChannel, nameof(DenominatorSourceChannel));
			WatchProperty(InputChannel, nameof(InputChannel));
			WatchProperty(SourceChannelDifference, nameof(SourceChannelDifference));
			
			// Subscribed once per call, so calling SetWatchProperties twice would attach the
			// handler twice.
			base.PropertyChanged += DirtyableObject_PropertyChanged;
		}
        
		/// <summary>
		/// Rebuilds the Measurand rules so that the measurand is checked against the current
		/// Device. Nothing happens before the watch list is set up.
		/// </summary>
		internal void SetMeasurandValidationRule()
		{
			const string watchKeyName = nameof(Measurand);
			if (WatchList.ContainsKey(watchKeyName) == false)
			{
				return;
			}

			WatchList[watchKeyName].ValidationRules.Clear();
			WatchProperty(Measurand, nameof(Measurand), new RequiredIfChannelIsOnValidationRule(DataMode), new MeasurandValidationRule(Device));
			
			OnPropertyChanged(watchKeyName);
		}

		/// <summary>
		/// Null when nothing is dirty. Otherwise a heading line is followed by the dirty list.
		/// </summary>
		public string DirtyListText => String.IsNullOrWhiteSpace(DirtyList) ? null : Local.SymPro.resx.Models.ChannelRates.ChannelDirty + Environment.NewLine + DirtyList;

		/// <summary>
		/// Rebuilds the DataMode-dependent rules for SlaveAddress, Device and Measurand. It stops
		/// early if a key is not yet watched, so the later rules are left as they were.
		/// </summary>
		internal void ResetAddedValidationRules()
		{
			const string keyName = nameof(SlaveAddress);
			if (WatchList.ContainsKey(keyName) == false)
			{
				return;
			}

			WatchList[keyName].ValidationRules.Clear();
			WatchProperty(SlaveAddress, nameof(SlaveAddress), new RequiredIfChannelIsOnValidationRule(DataMode), new IntegerRangeValidationRule(1, 247));
			OnPropertyChanged(keyName);


			const string deviceWatchKeyName = nameof(Device);
			if (WatchList.ContainsKey(deviceWatchKeyName) == false)
			{
				return;
			}

			WatchList[deviceWatchKeyName].ValidationRules.Clear();
			WatchProperty(Device, nameof(Device), new RequiredIfChannelIsOnValidationRule(DataMode));
			OnPropertyChanged(deviceWatchKeyName);


			SetMeasurandValidationRule();
		}

        /// <summary>
        /// Only VaneWithOffset narrows the range, to ±3.2767 with 4 decimals, because that offset
        /// must fit the scaled 16-bit value packed by SerialCombineUnitData. Other types allow
        /// ±9E5.
        /// </summary>
        internal void ResetOffsetValidationRules()
        {
            const string keyName = nameof(Offset);
            if (WatchList.ContainsKey(keyName) == false)
            {
                return;
            }
            WatchList[keyName].ValidationRules.Clear();

            if (DataType == SVDataType.VaneWithOffset)
            {
                WatchProperty(Offset, nameof(Offset), new DoubleRangeValidationRule(-3.2768, 3.2767, 4));
            }
            else
            {
                WatchProperty(Offset, nameof(Offset), new DoubleRangeValidationRule(-9E5, 9E5, OffsetDecimals));
            }

            OnPropertyChanged(keyName);
        }

        /// <summary>
        /// Uses the same rule as the offset: 4 decimals for VaneWithOffset and ScaleFactorDecimals
        /// (5) otherwise, within ±9E5.
        /// </summary>
        internal void ResetSlopeValidationRules()
		{
			const string keyName = nameof(Slope);
			if (WatchList.ContainsKey(keyName) == false)
			{
				return;
			}

			WatchList[keyName].ValidationRules.Clear();
			var decimalPlaces = DataType.Equals(SVDataType.VaneWithOffset) ? 4 : ScaleFactorDecimals;
		    
			WatchList[keyName].ValidationRules.Add(new DoubleRangeValidationRule(-9E5, 9E5, decimalPlaces));
			OnPropertyChanged(keyName);
		}

		/// <summary>
		/// Non-vane types are left with no rule, so any mounting angle is accepted. Vane types
		/// require 0 to 359.9.
		/// </summary>
		internal void ResetVaneMountingAngleValidationRules()
		{
			const string keyName = nameof(VaneMountingAngle);
			if (WatchList.ContainsKey(keyName) == false)
			{
				return;
			}

			WatchList[keyName].ValidationRules.Clear();

			if (Enums.IsAnyVane(DataType))
			{
				WatchProperty(VaneMountingAngle, keyName, new DoubleRangeValidationRule(0, 359.9, VaneDecimals));
			}

			OnPropertyChanged(keyName);
		}

		/// <summary>
		/// The returned list holds the validator's messages for this channel.
		/// </summary>
		public IList<string> Validate()
		{
			return ChannelRatesValidator.Validator.Validate(this);
		}

		public event ChannelSelectedEventHandler ChannelSelected;

		public void OnChannelSelected()
		{
			ChannelSelected?.Invoke(this, new ChannelSelectedEventArgs(this));
		}

		public class ChannelSelectedEventArgs : EventArgs
		{
			public ChannelSelectedEventArgs(ChannelRates channel)
			{
				SelectedChannel = channel;
			}

			private ChannelRates _selectedChannel;

			public ChannelRates SelectedChannel
			{
				get { return this._selectedChannel; }
				set { this._selectedChannel = value; }
			}
		}

		public delegate void ChannelSelectedEventHandler(object sender, ChannelSelectedEventArgs e);

		#region Constants
		/// <summary>
		/// 10^4 = 10000. ToScaledShort and SerialExtractUnitData use it to store values with four
		/// decimal places in a 16-bit field.
		/// </summary>
		private static readonly int SCALE_FACTOR = (int)Math.Pow(10, 4);
		/// <summary>
		/// Number of bytes of units text in the 10-byte packed field. The remaining 2 bytes hold
		/// the scaled value.
		/// </summary>
		private static readonly int UNITS_LENGTH = 8;

		#region Measurands

		/// <summary>
		/// Device IDs and register addresses that CalculationSources matches when choosing
		/// daily-sum sources.
		/// </summary>
		private readonly int MODBUS_MEASURAND_MASTER_CONTROLLER = 22;
		private readonly int MODBUS_MEASURAND_FAN = 20;
	    private readonly int MODBUS_MEASURAND_START_HEATER_REGISTER = 48;
	    private readonly int MODBUS_MEASURAND_START_FAN_REGISTER = 49;
		#endregion
		#endregion

		#region Private Members
		public delegate void DelegateChannelsChanged();

		public event DelegateChannelsChanged ChannelsChanged;

		protected void RaiseChannelsChanged()
		{
			ChannelsChanged?.Invoke();
		}

		/// <summary>
		/// Every notification passes through here. Modbus channels rebuild Description from device
		/// and measurand, and calculated channels apply per-function defaults when CalculationType
		/// changes.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			RaisePropertyChanged(propertyName);

			// Only port, address, device and measurand changes affect the description. Setting
			// Description itself does not match this list, so the method does not re-enter.
			if (this.IsModbusChannel)
			{
                var properties = new List<string> { nameof(SerialPort), nameof(SlaveAddress), nameof(Device), nameof(Measurand) };
				
                if (properties.Contains(propertyName))
				{
					const int noDeviceSerialConfigurationDeviceId = 0;
					// "No sensor" is applied even while loading. The Device setter relies on this
					// to replace the Description it just cleared.
					if (this.Device == null || this.Device.DeviceId == noDeviceSerialConfigurationDeviceId)
					{
						this.Description = App.GetUIString(Local.SymPro.resx.ViewModels.Configuration.Channels.ConfigurationViewModel.NoSensor);
					}
					else if ((this.LoadingValuesFromLgr == false) && (this.LoadingValuesFromLogger == false))
					{
						// When neither short name exists the description is cleared. Otherwise it
						// is the device name plus the measurand name, joined by a space.
						if (this.Device?.DeviceShort == null && this.Measurand?.DescriptionShort == null)
						{
							this.Description = string.Empty;
						}
						else
						{
							var measandDescriptionShort = this.Device?.DeviceShort ?? string.Empty;
							if (!string.IsNullOrEmpty(this.Measurand?.DescriptionShort))
							{
								measandDescriptionShort = measandDescriptionShort + " " + this.Measurand?.DescriptionShort;
							}

							// Cut to 20 characters. For example, "ABCDEFGHIJKL" + " " +
							// "MNOPQRSTUV" (23 characters) becomes its first 20 characters.
							this.Description = measandDescriptionShort.Length > MAX_MEASAND_DESCRIPTION_LENGTH ? measandDescriptionShort.Substring(0, MAX_MEASAND_DESCRIPTION_LENGTH) : measandDescriptionShort;
						}
					}
				}
			}
			else if (!this.LoadingValuesFromLogger &&
                     !this.LoadingValuesFromLgr &&
                     this.ChannelNumber >= 100 &&
					propertyName == nameof(CalculationType))
			{
				// Each function sets a default description, units and scaling. These defaults
				// overwrite user edits whenever the function changes outside loading.
				switch (this.CalculationType)
				{
					case CalculatedMathFunction.Dni:
						this.Description = App.GetUIString("Integrate");
						this.Units = App.GetUIString("kWH");
						this.CalculatedDataType = CalculatedDataType.NoScaling;
						break;
					case CalculatedMathFunction.PP:
						this.Description = App.GetUIString("P-P");
						this.Units = App.GetUIString("Inches");
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy100;
						break;
					case CalculatedMathFunction.SE:
						this.Description = App.GetUIString("S-E");
						this.Units = App.GetUIString("Inches");
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy100;
						break;
					case CalculatedMathFunction.Albedo:
						this.Description = App.GetUIString("N-S");
						this.Units = string.Empty;
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy100;
						break;
					case CalculatedMathFunction.Ratio:
						this.Description = App.GetUIString("E-W");
						this.Units = string.Empty;
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy100;
						break;
					case CalculatedMathFunction.DailyInsolation:
						this.Description = App.GetUIString("Average");
						this.Units = App.GetUIString("kW");
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy100;
						break;
					case CalculatedMathFunction.DailySum:
						this.Description = App.GetUIString("On-Off");
						this.Units = App.GetUIString("RPM");
						this.CalculatedDataType = CalculatedDataType.UInt16DivideBy10;
						break;
					// Setting the function to None also disables the channel, and the DataMode
					// setter then rebuilds the calculated-channel validation.
					case CalculatedMathFunction.None:
						this.Description = string.Empty;
						this.Units = string.Empty;
						this.DataMode = SVDataMode.Disabled;
						break;
					default:
						this.Description = string.Empty;
						break;
				}

				// Choosing a real function on a disabled channel turns it on in real-time mode.
				// None leaves it disabled.
				if (this.CalculationType != CalculatedMathFunction.None && this.DataMode == SVDataMode.Disabled)
				{
					this.DataMode = SVDataMode.RealTimeValueOnly;
				}
			}

			// Raised after every property change, whatever the channel type.
			this.RaisePropertyChanged("ValueExists");
		}

		#region Channels Path
		public bool IsPyro => (this.SCMType == SVSCMTYPE.Pyranometer || this.SCMType == SVSCMTYPE.Pyrgeometer);

		private bool _isReleased;

		public bool IsReleased
		{
			get { return this._isReleased; }
			set { this._isReleased = value; }
		}

		/// <summary>
		/// Channel numbers 1 to 3 form analog group A, 4 to 7 group B and 8 to 14 AUX. Anything
		/// unmatched falls back to Counters.
		/// </summary>
		private static SVChannelGroup SinglePulseCollection(int channelNumber, SVChannelType type)
		{
			var enumChannel = SVChannelGroup.Counters;

			if (type == SVChannelType.Digital) enumChannel = SVChannelGroup.Counters;
			if (type == SVChannelType.Analog && channelNumber < 4 && channelNumber > 0) enumChannel = SVChannelGroup.Analog13To15;

			if (type == SVChannelType.Analog && channelNumber < 8 && channelNumber > 3) enumChannel = SVChannelGroup.Analog16To19;

			if (type == SVChannelType.Analog && channelNumber > 7 && channelNumber < 15) enumChannel = SVChannelGroup.Analog20To26;

			if (type == SVChannelType.RS485) enumChannel = SVChannelGroup.RS485;
			if (type == SVChannelType.Calculation) enumChannel = SVChannelGroup.Calculated;

			return enumChannel;
		}
		#endregion

		/// <summary>
		/// Guards SetCalibrationReport against starting a second search while one is awaited.
		/// </summary>
		internal bool isLocateCalibrationReportInProgress = false;
		
		#region CalculatedData


		/// <summary>
		/// Only channels in the Calculated group store the new value. For other channels the
		/// assignment is ignored, but the display text and notifications are still refreshed.
		/// </summary>
		public override CalculatedMathFunction CalculationType
		{
			get { return this._calculationType; }
			set
			{
				if (this.ChannelGroupEnum == SVChannelGroup.Calculated)
				{
					this._calculationType = value;
					this.SetCalculatedChannelValidation();
					this.OnPropertyChanged("CalculationType");
					this.OnPropertyChanged("IsComplexEquation");
					this.OnPropertyChanged("ShowNetXY");
					this.OnPropertyChanged("ShowOnOff");
					this.OnPropertyChanged("ShowNsEw");
					this.OnPropertyChanged("ShowP");
					this.OnPropertyChanged("ShowSimpleEquation");
					// Clearing the function also resets all source selections and the scaling, so
					// a later function starts without stale sources.
					if (this._calculationType == CalculatedMathFunction.None)
					{
						this.GhiSourceChannel = 0;
						this.DifSourceChannel = 0;
						this.NumeratorSourceChannel = 0;
						this.DenominatorSourceChannel = 0;
						this.InputChannel = 0;
						this.CalculatedDataType = CalculatedDataType.NoScaling;
					}
				}

				// The display text is taken from the stored value. For a non-calculated channel
				// this is the unchanged function, not the assigned one.
				CalculationTypeDisplay = App.GetUIString(CalculationType.GetResourceKeyID());
				this.OnPropertyChanged("CalculationType");
				this.OnPropertyChanged("CalculationSources");
			}
		}

		private string _calculationTypeDisplay;
		public virtual string CalculationTypeDisplay
		{
			get
			{
				return this._calculationTypeDisplay;
			}

			set
			{
				_calculationTypeDisplay = value;
			}
		}

		private ObservableCollection<ChannelRates> _calculationSources;
		/// <summary>
		/// Rebuilt on every read. It detaches handlers from the previous list, filters AllChannels
		/// by function and data mode, and resets source selections that are no longer offered.
		/// </summary>
		public ObservableCollection<ChannelRates> CalculationSources
		{
			get
			{
				if (this._calculationSources != null)
				{
					foreach (var c in this._calculationSources)
					{
						c.DataModeChangedAnalogOrSerialChannel -= OnDataModeChangedAnalogOrSerialChannel;
						c.DataModeChangedTotalizerChannel -= OnDataModeChangedTotalizerChannel;
					}
				}

				// A new collection is built each time, so bindings receive a fresh list after each
				// CalculationSources notification.
				this._calculationSources = new ObservableCollection<ChannelRates>();

				if (this.ChannelType == SVChannelType.Calculation)
				{
					foreach (var c in this.AllChannels)
					{
						if (this.CalculationType == CalculatedMathFunction.DailySum)
						{
							// Daily sums accept totalizers, Modbus master-controller channels, and
							// fan devices whose register is the heater or fan start register.
							if (c.DataType == SVDataType.Totalizer || (c.DataType == SVDataType.ModbusRTU && (c.Device.DeviceId == MODBUS_MEASURAND_MASTER_CONTROLLER || (c.Device.DeviceId == MODBUS_MEASURAND_FAN && (c.RegisterAddress == MODBUS_MEASURAND_START_HEATER_REGISTER || c.RegisterAddress == MODBUS_MEASURAND_START_FAN_REGISTER)))))
							{
								// Disabled candidates are subscribed too, so enabling one later
								// raises CalculationSources and it appears in the list.
								c.DataModeChangedTotalizerChannel += OnDataModeChangedTotalizerChannel;

								if (c.DataMode != SVDataMode.Disabled)
									this._calculationSources.Add(c);
							}
						}
						else if (c.ChannelType == SVChannelType.Analog
						         || (c.ChannelType == SVChannelType.RS485
						             && (this.AppSite == null
						                 || AppSite.ConnectedDevices.Logger.FirmwareSupportsSerialInputsForDniChannels()
						                 || CalculationType != CalculatedMathFunction.Dni))
						         || (this.CalculationType == CalculatedMathFunction.DailyInsolation
						             && c.ChannelNumber != this.ChannelNumber
						             && c.ChannelType != SVChannelType.Digital))
						{
							// Analog channels always qualify. RS485 channels qualify unless the
							// function is Dni on firmware without serial Dni inputs, and daily
							// insolation also accepts any other non-digital channel. Disabled ones
							// are watched but not listed.
							c.DataModeChangedAnalogOrSerialChannel += OnDataModeChangedAnalogOrSerialChannel;
							if (c.DataMode != SVDataMode.Disabled)
								this._calculationSources.Add(c);
						}
					}
				}

				// These two functions list their sources in channel-number order. The others keep
				// the order of AllChannels.
				if (this.CalculationType == CalculatedMathFunction.DailyInsolation || this.CalculationType == CalculatedMathFunction.DailySum)
				{
					this._calculationSources = new ObservableCollection<ChannelRates>(this._calculationSources.OrderBy(c => c.ChannelNumber));
				}

				//make sure the drop downs are filtered according to data mode selections
				if (this.DifSourceChannel != 0 && this._calculationSources.FirstOrDefault(s => s.ChannelNumber == this.DifSourceChannel) == null)
					this.DifSourceChannel = 0;
				// A selection that points to a channel now missing from the list is reset to 0,
				// which the NonZero rules then flag as unset.
				if (this.GhiSourceChannel != 0 && this._calculationSources.FirstOrDefault(s => s.ChannelNumber == this.GhiSourceChannel) == null)
					this.GhiSourceChannel = 0;
				if (this.NumeratorSourceChannel != 0 && this._calculationSources.FirstOrDefault(s => s.ChannelNumber == this.NumeratorSourceChannel) == null)
					this.NumeratorSourceChannel = 0;
				if (this.DenominatorSourceChannel != 0 && this._calculationSources.FirstOrDefault(s => s.ChannelNumber == this.DenominatorSourceChannel) == null)
					this.DenominatorSourceChannel = 0;

				return this._calculationSources;
			}
			set
			{
				this._calculationSources = value;
				this.OnPropertyChanged("CalculationSources");
			}
		}

		private int difSourceChannel;
		/// <summary>
		/// No equality guard is applied, so re-assigning the same value still recomputes the
		/// difference and notifies. SetCalculatedChannelValidation relies on this.
		/// </summary>
		public int DifSourceChannel
		{
			get { return this.difSourceChannel; }
			set
			{
				this.difSourceChannel = value;

				if (this.CalculationType == CalculatedMathFunction.Dni && this.GhiSourceChannel != 0)
				{
					// For Dni, the difference is recomputed once both sources are chosen. Picking
					// the same channel twice, such as 14 and 14, gives 0, and the NonZero rule on
					// SourceChannelDifference rejects it.
					this.SourceChannelDifference = this.GhiSourceChannel - this.DifSourceChannel;
				}

				this.OnPropertyChanged("DifSourceChannel");
			}
		}

		private int ghiSourceChannel;
		public int GhiSourceChannel
		{
			get { return this.ghiSourceChannel; }
			set
			{
				this.ghiSourceChannel = value;

				if (this.CalculationType == CalculatedMathFunction.Dni && this.DifSourceChannel != 0)
				{
					this.SourceChannelDifference = this.GhiSourceChannel - this.DifSourceChannel;
				}

				this.OnPropertyChanged("GhiSourceChannel");
			}
		}

		private int numeratorSourceChannel;
		public int NumeratorSourceChannel
		{
			get { return this.numeratorSourceChannel; }
			set
			{
				this.numeratorSourceChannel = value;

				if (this.CalculationType == CalculatedMathFunction.Albedo || this.CalculationType == CalculatedMathFunction.Ratio)
				{
					if (this.DenominatorSourceChannel != 0)
					{
						// The sign of the difference depends on which side was set last, but the
						// NonZero rule checks only that the two channels differ.
						this.SourceChannelDifference = this.NumeratorSourceChannel - this.DenominatorSourceChannel;
					}
				}

				this.OnPropertyChanged("NumeratorSourceChannel");
			}
		}

		private int denominatorSourceChannel;
		public int DenominatorSourceChannel
		{
			get { return this.denominatorSourceChannel; }
			set
			{
				this.denominatorSourceChannel = value;

				if (this.CalculationType == CalculatedMathFunction.Albedo || this.CalculationType == CalculatedMathFunction.Ratio)
				{
					if (this.NumeratorSourceChannel != 0)
					{
						this.SourceChannelDifference = this.DenominatorSourceChannel - this.NumeratorSourceChannel;
					}
				}

				this.OnPropertyChanged("DenominatorSourceChannel");
			}
		}


		private int sourceChannelDifference;
		/// <summary>
		/// A value of 0 means the two chosen sources are the same channel and fails validation for
		/// Dni, Albedo and Ratio.
		/// </summary>
		public int SourceChannelDifference
		{
			get { return this.sourceChannelDifference; }
			set
			{
				this.sourceChannelDifference = value;
				this.OnPropertyChanged("SourceChannelDifference");
			}
		}

		private int inputChannel;
		public int InputChannel
		{
			get { return this.inputChannel; }
			set
			{
				this.inputChannel = value;
				this.OnPropertyChanged("InputChannel");
			}
		}

		private CalculatedDataType calculatedDataType;
		/// <summary>
		/// Live scaling of calculated channels reads this unless the function is DailySum, which
		/// always divides by 10.
		/// </summary>
		public CalculatedDataType CalculatedDataType
		{
			get { return this.calculatedDataType; }
			set
			{
				this.calculatedDataType = value;
				this.OnPropertyChanged("CalculatedDataType");
			}
		}

		/// <summary>
		/// Handler attached to source channels. It makes any binding re-read CalculationSources,
		/// which rebuilds the list.
		/// </summary>
		private void OnDataModeChangedAnalogOrSerialChannel(object sender, EventArgs e)
		{
			this.OnPropertyChanged("CalculationSources");
		}

		private void OnDataModeChangedTotalizerChannel(object sender, EventArgs e)
		{
			this.OnPropertyChanged("CalculationSources");
		}

		/// <summary>
		/// Replaces the NonZero rules on the source fields to match the current function and data
		/// mode. All six watch keys must be registered before it runs.
		/// </summary>
		public void SetCalculatedChannelValidation()
		{
			// The guard skips the work until SetWatchProperties has filled the watch list.
			if (this.WatchList != null && this.WatchList.Count > 0)
			{
				this.WatchList["GhiSourceChannel"].ValidationRules.Clear();
				this.WatchList["NumeratorSourceChannel"].ValidationRules.Clear();
				this.WatchList["DifSourceChannel"].ValidationRules.Clear();
				this.WatchList["SourceChannelDifference"].ValidationRules.Clear();
				this.WatchList["DenominatorSourceChannel"].ValidationRules.Clear();
				this.WatchList["InputChannel"].ValidationRules.Clear();

				// A disabled channel keeps all six fields without rules, so it never reports
				// missing sources.
				if (!this.IsDisabled)
				{
					if (this.CalculationType == CalculatedMathFunction.Dni)
					{
						this.WatchList["GhiSourceChannel"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.GHI)));
						this.WatchList["DifSourceChannel"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.GHI)));
						this.WatchList["SourceChannelDifference"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.DIF)));
					}
					else if (this.CalculationType == CalculatedMathFunction.Albedo || this.CalculationType == CalculatedMathFunction.Ratio)
					{
						this.WatchList["DenominatorSourceChannel"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.GHI)));
						this.WatchList["NumeratorSourceChannel"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.GHI)));
						this.WatchList["SourceChannelDifference"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.DIF)));
					}
					else if (this.CalculationType == CalculatedMathFunction.DailyInsolation || this.CalculationType == CalculatedMathFunction.DailySum)
					{
						this.WatchList["InputChannel"].ValidationRules.Add(new NonZeroValidationRule(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.GHI)));
					}
				}

				// Self-assignment runs each setter, because none of them has an equality guard.
				// This raises notifications so the new rules are re-evaluated.
				this.GhiSourceChannel = this.GhiSourceChannel;
				this.DifSourceChannel = this.DifSourceChannel;
				this.NumeratorSourceChannel = this.NumeratorSourceChannel;
				this.DenominatorSourceChannel = this.DenominatorSourceChannel;
				this.InputChannel = this.InputChannel;
			}
		}

		private CalculatedMathFunction _calculationType = CalculatedMathFunction.None;

		#endregion

		#region Modbus Serial Properties
		/// <summary>
		/// Device ID for serial configurations that are not recognised. UnknownSerialSensorMessages
		/// reports enabled channels that use it.
		/// </summary>
		public const int UNKNOWN_SERIAL_CONFIGURATION_DEVICE_ID = 9999;

		/// <summary>
		/// Device ID of the "no device" entry. Assigning it through Device resets the channel, and
		/// OnPropertyChanged then shows the "no sensor" description.
		/// </summary>
		public const int NO_DEVICE_SERIAL_CONFIGURATION_DEVICE_ID = 0;

		private SensorConfigurationFactory sensorConfigurationFactory;

		private string _slaveAddress;
		/// <summary>
		/// Modbus channels are numbered 27 to 50, which is RS485 Index 14 to 37 under the +13
		/// mapping.
		/// </summary>
		public bool IsModbusChannel => ChannelNumber >= 27 && ChannelNumber < 51;

		private Rs485SerialPort _serialPort;

		public Rs485SerialPort SerialPort
		{
			get { return this._serialPort; }
			set
			{
				if (this._serialPort == value)
					return;
				this._serialPort = value;
				OnPropertyChanged(nameof(SerialPort));
				OnPropertyChanged(nameof(HeaderDescription));
			}
		}

		public string SlaveAddress
		{
			get { return this._slaveAddress; }
			set
			{
				if (this._slaveAddress == value)
					return;
				this._slaveAddress = value;
				OnPropertyChanged(nameof(SlaveAddress));
				OnPropertyChanged(nameof(HeaderDescription));
			}
		}

		private SerialSensorConfiguration _device;
		/// <summary>
		/// The device is stored before any reset, so the OnPropertyChanged calls made during the
		/// reset already see the new device.
		/// </summary>
		public SerialSensorConfiguration Device
		{
			get { return this._device; }

			set
			{
				_device = value;

				// This resets the rest of the serial channel data
				if (value != null && value.DeviceId == NO_DEVICE_SERIAL_CONFIGURATION_DEVICE_ID)
				{
					// Selecting the no-device entry turns the port off, disables the channel and
					// restores default slope 1 and offset 0.
					this.SerialPort = Rs485SerialPort.Off;
					this.SlaveAddress = String.Empty;
					this.DataMode = SVDataMode.Disabled;
					this.SerialNum = String.Empty;
					this.Slope = 1;
					this.Offset = 0;
					this.Units = String.Empty;
					this.Description = String.Empty;
					this.Height = 0.0;
					this.Bearing = 0.0;
				}

				// Only Modbus channels rebuild rules and the register list, and this path requires
				// AppSite to be set.
				if (this.IsModbusChannel)
				{
					ResetAddedValidationRules();

					// On firmware without Total math support, register-lookup definitions are
					// hidden from the list.
					if (AppSite.HasLogger() && !AppSite.ConnectedDevices.Logger.FirmwareSupportsMathTypeTotal())
					{
						_sensorChannels = _device?.SensorChannels.Where(sc => sc.ScalingDataType != ScaleDataType.AddressStartsForRegisterLookup).ToList();
					}
					else
					{
						_sensorChannels = _device?.SensorChannels;
					}
				}

				OnPropertyChanged(nameof(Device));
				OnPropertyChanged(nameof(HeaderDescription));
				OnPropertyChanged(nameof(SensorDefinitions));
			}
		}

		private List<SerialSensorChannelDefinition> _sensorChannels;
		public List<SerialSensorChannelDefinition> SensorChannels
		{
			get { return this._sensorChannels; }
			set { this._sensorChannels = value; }
		}

		private SerialSensorChannelDefinition _measurand;
		/// <summary>
		/// Choosing a measurand copies its defaults into the channel and sets the register range
		/// the live scaling looks up.
		/// </summary>
		public SerialSensorChannelDefinition Measurand
		{
			get { return this._measurand; }
			set
			{
				if (this._measurand == value) return;

				// Choosing the first measurand on a disabled channel turns it on, except while
				// loading from an LGR file, where the stored mode is kept.
				if (value != null && 
					this._measurand == null && 
					this.DataMode == SVDataMode.Disabled &&
					this.LoadingValuesFromLgr == false)
				{
					this.DataMode = SVDataMode.RealTimeValueOnly;
				}

				this._measurand = value;

				// Skipped while loading, so values read from the logger or LGR file are not
				// replaced by measurand defaults.
				if (this.LoadingValuesFromLgr == false && this.LoadingValuesFromLogger == false)
				{
					// All of the serial channels have dependent props
					// on the Measand - so reset them on their change here
					this.Units = this._measurand?.Units;
					// A null measurand clears Units and resets Slope to 1 and Offset to 0 through
					// the setters' null rules.
					this.Slope = this._measurand?.Scale;
					this.Offset = this._measurand?.Offset;
					if (this._measurand != null)
					{
						this.TemperatureThreshold = this._measurand.ThresholdTemp;
					}
				}

				// Registers fall back to 0 without a measurand. Otherwise the measurand supplies
				// them, and IsMeasandStartingRegister matches against RegisterAddress.
				if (this._measurand == null)
				{
					this.RegisterAddress = 0;
					this.NumberOfRegisters = 0;
				}
				else
				{
					this.RegisterAddress = this._measurand.StartingRegister;
					this.NumberOfRegisters = this._measurand.NumberOfRegisters;
				}

				OnPropertyChanged(nameof(Measurand));
				OnPropertyChanged(nameof(RegisterAddress));
				OnPropertyChanged(nameof(NumberOfRegisters));
				OnPropertyChanged(nameof(HeaderDescription));
			}
		}

		/// <summary>
		/// Reads the full, unfiltered definition list and requires Device to be set.
		/// </summary>
		public List<SerialSensorChannelDefinition> SerialSensorChannelDefinitions => this.Device.SensorChannels;

		/// <summary>
		/// Returns an empty list when no factory was injected, such as with the other constructors
		/// or in design mode.
		/// </summary>
		public List<SerialSensorConfiguration> SensorDefinitions
		{
			get
			{
				if (this.sensorConfigurationFactory == null)
				{
					return new List<SerialSensorConfiguration>();
				}

				// Firmware without long control start addresses hides the configurations that
				// need them (fan and heater controls).
				if (AppSite.HasLogger() && !AppSite.ConnectedDevices.Logger.FirmwareSupportsLongControlStartAddress())
				{
					return this.sensorConfigurationFactory.ExistingSerialConfigurations.Where(conf => !conf.RequiresLongControlStartAddress).ToList();
				}
				else
				{
					return this.sensorConfigurationFactory.ExistingSerialConfigurations;
				}
			}
		}

		private int selectedRegisterAddress;
		public int RegisterAddress
		{
			get { return this.selectedRegisterAddress; }
			set
			{
				if (this.selectedRegisterAddress == value)
					return;
				this.selectedRegisterAddress = value;
				OnPropertyChanged(nameof(RegisterAddress));
			}
		}

		private int numberOfRegisters;
		public int NumberOfRegisters
		{
			get { return this.numberOfRegisters; }
			set
			{
				if (this.numberOfRegisters == value)
					return;
				this.numberOfRegisters = value;
				OnPropertyChanged(nameof(NumberOfRegisters));
			}
		}

		private int selectedTempChannel = -1;
		public int SelectedTempChannel
		{
			get { return this.selectedTempChannel; }
			set
			{
				if (this.selectedTempChannel == value) return;
				this.selectedTempChannel = value;
				OnPropertyChanged(nameof(SelectedTempChannel));
			}
		}

		private short temperatureThreshold;
		public short TemperatureThreshold
		{
			get { return this.temperatureThreshold; }
			set
			{
				if (this.temperatureThreshold == value)
					return;
				this.temperatureThreshold = value;
				OnPropertyChanged(nameof(TemperatureThreshold));
				OnPropertyChanged(nameof(IsHeaterDisabled));
			}
		}

		/// <summary>
		/// A threshold of -99 is the stored form of "heater disabled". Setting this true writes
		/// -99.
		/// </summary>
		public bool IsHeaterDisabled
		{
			get { return (this.TemperatureThreshold == -99); }

			set
			{
				if (value)
				{
					this.TemperatureThreshold = -99;
				}
				else if (this.TemperatureThreshold == -99)
				{
					// Re-enabling restores the measurand's threshold, or 0 without a measurand.
					// Setting false when the heater is already enabled leaves the threshold
					// unchanged.
					this.TemperatureThreshold = (short)(this.Measurand?.ThresholdTemp ?? 0);
				}

				OnPropertyChanged(nameof(IsHeaterDisabled));
			}
		}


		private bool _isFanOn;
		public bool IsFanOn
		{
			get { return this._isFanOn; }
			set
			{
				if (this._isFanOn == value) return;

				this._isFanOn = value;
				OnPropertyChanged(nameof(IsFanOn));
			}
		}

		public bool IsHeaterControlChannel => Measurand?.IsHeaterControlChannel ?? false;

		public bool IsFanControlChannel => Measurand?.IsFanControlChannel ?? false;

		public string BaudRate => this.Device == null ? string.Empty : App.GetUIString(this.Device.BaudRate.GetResourceKeyID());

		/// <summary>
		/// Predicate for the live scaling lookup: it matches the register definition that starts at
		/// this channel's RegisterAddress.
		/// </summary>
		private bool IsMeasandStartingRegister(SerialSensorChannelDefinition sensorChannel)
		{
			return sensorChannel.StartingRegister == this.RegisterAddress;
		}

		#endregion

		#region ConfigurationFile

		private bool _isConfigFileDataDirty = false;
		public bool IsConfigFileDataDirty
		{
			get { return this._isConfigFileDataDirty; }
			set { this._isConfigFileDataDirty = value; }
		}

		/// <summary>
		/// Builds one message for each enabled RS485 channel whose device is the unknown
		/// configuration. A null collection gives an empty list.
		/// </summary>
		public static List<string> UnknownSerialSensorMessages(ChannelRatesCollection channelRates)
		{
			var messages = new List<string>();

			if (channelRates != null)
			{
				var unknownSerialSensors = channelRates.Where(c => c.ChannelType == SVChannelType.RS485 && c.DataMode != SVDataMode.Disabled && c.Device?.DeviceId == UNKNOWN_SERIAL_CONFIGURATION_DEVICE_ID);

				foreach (var rate in unknownSerialSensors)
				{
					messages.Add(App.GetUIString(Local.SymPro.resx.Models.ChannelRates.AssignedToAnUnknownSensorFor, true) + " " + rate.ChannelDisplay + ": " + rate.Description);
				}
			}

			return messages;
		}

		#endregion

		public bool IsExtendedAnalogSupported { get; set; }

		/// <summary>
		/// Limit applied in OnPropertyChanged to the combined device and measurand description.
		/// </summary>
		private const int MAX_MEASAND_DESCRIPTION_LENGTH = 20;
		#endregion
	}
}
