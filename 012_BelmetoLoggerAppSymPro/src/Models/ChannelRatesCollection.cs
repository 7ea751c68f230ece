using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Belmeto.Logger.Communication;
using Belmeto.LoggerApp.SymPro.AppCode;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Models;

/// <summary>
/// Holds every channel in one flat list, in the order the main constructor adds them: analog,
/// digital, RS-485 serial, then one diagnostic channel. The export methods index by absolute
/// position, so that order must not change.
/// </summary>
public sealed class ChannelRatesCollection : ObservableCollection<ChannelRates>
{
	private uint _ExcPulseDurationMs;

	public uint ExcPulseDurationMs
	{
		get
		{
			return _ExcPulseDurationMs;
		}
		set
		{
			_ExcPulseDurationMs = value;
		}
	}

	/// <summary>
	/// Each channel group's Index restarts at zero, so Index is only unique within its ChannelType;
	/// the export methods pair it with ChannelType to find the record slot.
	/// </summary>
	public ChannelRatesCollection(ISymPROSite site, Belmeto.Logger.Communication.ChannelRates chRates, ChannelConfig channelConfig, ChannelDescriptors channelDescriptor, bool isMetric)
		: this()
	{
		int num = 0;
		ExcPulseDurationMs = channelConfig.ExcPulseDurationMs;
		foreach (ChannelRate item in chRates.ChRatesAnalog)
		{
			Add(new ChannelRates(site, this, item, channelConfig, channelDescriptor, SVChannelType.Analog, num, isMetric));
			num++;
		}
		num = 0;
		foreach (ChannelRate item2 in chRates.ChRatesDigital)
		{
			Add(new ChannelRates(site, this, item2, channelConfig, channelDescriptor, SVChannelType.Digital, num, isMetric));
			num++;
		}
		num = 0;
		foreach (ChannelRate item3 in chRates.ChRatesRs485)
		{
			Add(new ChannelRates(site, this, item3, channelConfig, channelDescriptor, SVChannelType.RS485, num, isMetric));
			num++;
		}
		Add(new ChannelRates(site, this, chRates.ChRatesDiagnostic, channelConfig, channelDescriptor, SVChannelType.Diagnostic, 0, isMetric));
	}

	/// <summary>
	/// The loop below runs before anything has been added, so it sets IsExtendedAnalogSupported on
	/// no items.
	/// </summary>
	public ChannelRatesCollection(bool supportsExtendedAnalog = true)
	{
		base.CollectionChanged += HandleRatesChanged;
		foreach (ChannelRates item in base.Items)
		{
			item.IsExtendedAnalogSupported = supportsExtendedAnalog;
		}
	}

	private void HandleRatesChanged(object sender, NotifyCollectionChangedEventArgs e)
	{
		WireAllItemChanges();
	}

	/// <summary>
	/// Removing the handler before adding it again keeps each item subscribed once, even though
	/// this runs on every collection change.
	/// </summary>
	private void WireAllItemChanges()
	{
		foreach (ChannelRates item in this)
		{
			ChannelRates channelRates = item;
			channelRates.PropertyChanged -= HandleItemPropertyChanged;
			channelRates.PropertyChanged += HandleItemPropertyChanged;
		}
	}

	private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		InvokeItemsChanged(e.PropertyName);
		// A Reset notification makes bound lists refresh fully after a pull-up change.
		if (e.PropertyName == "Pullup")
		{
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		// Copies a changed shared property across the serial channels, so editing one serial
		// channel can raise further PropertyChanged events on the others.
		SerialChannels.SetSharedProperty(base.Items, sender as ChannelRates, e.PropertyName);
	}

	/// <summary>
	/// Despite the name, it fills analog, digital and diagnostic rates. Serial items are skipped
	/// here and exported by GetCollectionSerialRates.
	/// </summary>
	internal Belmeto.Logger.Communication.ChannelRates GetCollectionAnalogRates()
	{
		Belmeto.Logger.Communication.ChannelRates channelRate = new Belmeto.Logger.Communication.ChannelRates();
		ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
		foreach (ChannelRates item in this)
		{
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
				channelRate.ChRatesAnalog[item.Index] = new ChannelRate
				{
					DataPointPeriodSec = item.DataPointPeriodSec,
					SampleRateMs = item.SampleRateMs,
					DataType = item.DataType,
					IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, item.DataMode),
					IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, item.DataMode)
				};
				break;
			case SVChannelType.Digital:
				channelRate.ChRatesDigital[item.Index] = new ChannelRate
				{
					DataPointPeriodSec = item.DataPointPeriodSec,
					SampleRateMs = item.SampleRateMs,
					DataType = item.DataType,
					IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, item.DataMode),
					IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, item.DataMode)
				};
				break;
			case SVChannelType.Diagnostic:
				channelRate.ChRatesDiagnostic = new ChannelRate
				{
					DataPointPeriodSec = item.DataPointPeriodSec,
					SampleRateMs = item.SampleRateMs,
					DataType = item.DataType,
					IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, item.DataMode),
					IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, item.DataMode)
				};
				break;
			}
		}
		return channelRate;
	}

	/// <summary>
	/// Starts a new ChannelConfig, so any setting not written below keeps the default of a fresh
	/// ChannelConfig.
	/// </summary>
	internal ChannelConfig GetCollectionChannelConfig()
	{
		ChannelConfig channelConfig = new ChannelConfig
		{
			ExcPulseDurationMs = ExcPulseDurationMs
		};
		foreach (ChannelRates item in this)
		{
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
				// Only the first 7 analog channels get excitation settings, but every analog
				// channel gets an analog mode.
				if (item.Index < 7)
				{
					channelConfig.AnalogBuiltIn[item.Index] = new AnalogChannelConfig
					{
						ExcMode = item.ExcitationMode,
						ExcValue = item.Excitation
					};
				}
				channelConfig.AnalogModes[item.Index] = item.AnalogMode;
				break;
			case SVChannelType.Digital:
				channelConfig.Digital.PullUpEnabled[item.Index] = item.Pullup;
				channelConfig.Digital.SineNotSquare[item.Index] = item.Coil;
				channelConfig.Digital.FastFilterEnabled[item.Index] = item.FastFilter;
				break;
			}
		}
		return channelConfig;
	}

	/// <summary>
	/// Every WatchList lookup here and in the other Is*Dirty checks uses the string indexer, so
	/// each channel must have these keys registered or the lookup fails.
	/// </summary>
	internal bool IsChConfigDirty()
	{
		foreach (ChannelRates item in this)
		{
			bool flag = false;
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
				if (item.Index < 7 && (item.WatchList["Excitation"].IsDirty || item.WatchList["ExcitationMode"].IsDirty || item.WatchList["Label"].IsDirty))
				{
					flag = true;
				}
				break;
			case SVChannelType.Digital:
				if (item.WatchList["Pullup"].IsDirty || item.WatchList["Coil"].IsDirty || item.WatchList["Label"].IsDirty)
				{
					flag = true;
				}
				break;
			}
			if (flag)
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsChSensorConfigDirty()
	{
		foreach (ChannelRates item in this)
		{
			if (item.WatchList["IsEnabled"].IsDirty || item.WatchList["DataMode"].IsDirty || item.WatchList["SampleRateMs"].IsDirty || item.WatchList["DataPointPeriodSec"].IsDirty || item.WatchList["Bearing"].IsDirty || item.WatchList["Height"].IsDirty || item.WatchList["Slope"].IsDirty || item.WatchList["Offset"].IsDirty || item.WatchList["Description"].IsDirty || item.WatchList["Units"].IsDirty || item.WatchList["SerialNum"].IsDirty || item.WatchList["AnalogMode"].IsDirty || item.WatchList["VaneDeadBandEast"].IsDirty || item.WatchList["VaneDeadBandWest"].IsDirty || item.WatchList["VaneMountingAngle"].IsDirty || item.WatchList["ThermistorA"].IsDirty)
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsChRatesDirty()
	{
		foreach (ChannelRates item in this)
		{
			if (item.WatchList["SerialNum"].IsDirty || item.WatchList["ThermistorA"].IsDirty || item.WatchList["AnalogMode"].IsDirty || item.WatchList["VaneDeadBandEast"].IsDirty || item.WatchList["VaneDeadBandWest"].IsDirty || item.WatchList["VaneMountingAngle"].IsDirty)
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsChDiagnosticDirty()
	{
		foreach (ChannelRates item in this)
		{
			// Serial and power channels are left out here; IsSerialRegDirty and IsPowerRegDirty
			// check the same three fields for those types.
			if (item.ChannelType != SVChannelType.RS485 && item.ChannelType != SVChannelType.Power && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["IsEnabled"].IsDirty))
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsSerialRegDirty()
	{
		foreach (ChannelRates item in this)
		{
			if (item.ChannelType == SVChannelType.RS485 && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["IsEnabled"].IsDirty))
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsPowerRegDirty()
	{
		foreach (ChannelRates item in this)
		{
			if (item.ChannelType == SVChannelType.Power && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["IsEnabled"].IsDirty))
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsControlRegDirty()
	{
		foreach (ChannelRates item in this)
		{
			// The calculated-channel fields are checked only on Power-type items.
			if (item.ChannelType == SVChannelType.Power && (item.WatchList["Description"].IsDirty || item.WatchList["IsEnabled"].IsDirty || item.WatchList["CalculationType"].IsDirty || item.WatchList["GhiSourceChannel"].IsDirty || item.WatchList["DifSourceChannel"].IsDirty || item.WatchList["NumeratorSourceChannel"].IsDirty || item.WatchList["DenominatorSourceChannel"].IsDirty || item.WatchList["InputChannel"].IsDirty))
			{
				return true;
			}
		}
		return false;
	}

	internal bool IsSerialChannelsDirty()
	{
		bool result = false;
		foreach (ChannelRates item in this)
		{
			if (item.ChannelType != SVChannelType.RS485)
			{
				continue;
			}
			result = item.WatchList["Bearing"].IsDirty || item.WatchList["Height"].IsDirty || item.WatchList["Slope"].IsDirty || item.WatchList["Offset"].IsDirty || item.WatchList["Description"].IsDirty || item.WatchList["Units"].IsDirty || item.WatchList["IsEnabled"].IsDirty || item.WatchList["RegisterAddress"].IsDirty || item.WatchList["NumberOfRegisters"].IsDirty || item.WatchList["DataTypeName"].IsDirty || item.WatchList["SelectedDevice"].IsDirty || item.WatchList["SelectedMeasurand"].IsDirty || item.WatchList["Measurand"].IsDirty || item.WatchList["Device"].IsDirty || item.IsConfigFileDataDirty;
			if (result)
			{
				break;
			}
		}
		return result;
	}

	internal ChannelDescriptors GetCollectionSensorDescriptors()
	{
		ChannelDescriptors result = new ChannelDescriptors();
		foreach (ChannelRates item in this)
		{
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
			{
				// A missing Offset or VaneMountingAngle is sent as 0. For Direction and
				// DirectionMag the mounting angle replaces the offset.
				double offset = item.Offset ?? 0.0;
				string units = item.Units;
				ChannelMathType mathType = item.MathType;
				double vaneMountingAngle = item.VaneMountingAngle ?? 0.0;
				switch (item.DataType)
				{
				case SVDataType.VaneWithOffset:
					units = ChannelRates.SerialCombineUnitData(item.Units, item.Offset);
					offset = vaneMountingAngle;
					break;
				case SVDataType.VaneWithNoOffset:
					offset = vaneMountingAngle;
					break;
				}
				result.AnalogDescriptors[item.Index] = new AnalogChannelDescriptor
				{
					Sensor = new SensorDescriptor
					{
						Height = (item.Height ?? 655.35),
						Bearing = (item.Bearing ?? 655.35),
						Slope = item.Slope.Value,
						Offset = offset,
						Description = item.Description,
						SerialNum = item.SerialNum
					},
					ScmType = item.SCMType,
					Units = units,
					VaneDeadBand = new VaneDeadBand
					{
						EastSide = item.VaneDeadBandEast.Value,
						WestSide = item.VaneDeadBandWest.Value
					},
					MathType = mathType,
					VaneMountingAngle = vaneMountingAngle,
					ThermistorA = (float)item.ThermistorA,
					ThermistorB = (float)item.ThermistorB,
					ThermistorC = (float)item.ThermistorC,
					ReferenceVoltage = item.ReferenceVoltage
				};
				break;
			}
			case SVChannelType.Digital:
				result.DigitalDescriptors[item.Index] = new DigitalChannelDescriptor
				{
					Sensor = new SensorDescriptor
					{
						Height = (item.Height ?? 655.35),
						Bearing = (item.Bearing ?? 655.35),
						Slope = ((!item.IsMetric) ? ImperialMetricConvert.Convert(item.Slope.Value, item.DataType) : item.Slope.Value),
						Offset = ((!item.IsMetric) ? ImperialMetricConvert.Convert(item.Offset.Value, item.DataType) : item.Offset.Value),
						Description = item.Description,
						SerialNum = item.SerialNum
					}
				};
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// The serial channels sit at collection positions 26 through 49, giving exactly 24
	/// descriptors. Slot 0 is position 26.
	/// </summary>
	internal SerialDescriptor[] GetCollectionSerialDescriptors()
	{
		SerialDescriptor[] array = new SerialDescriptor[24];
		int num = 0;
		for (ushort num2 = 26; num2 <= 49; num2++)
		{
			ChannelRates channelRates = base[num2];
			// When SlaveAddress does not parse as a byte, the address sent is 0.
			byte.TryParse(channelRates.SlaveAddress, out var result);
			array[num] = new SerialDescriptor
			{
				Height = (channelRates.Height ?? 655.35),
				Bearing = (channelRates.Bearing ?? 655.35),
				Slope = (channelRates.Slope ?? 1.0),
				Offset = (channelRates.Offset ?? 0.0),
				Description = channelRates.Description,
				SerialNum = channelRates.SerialNum,
				Units = channelRates.Units,
				SlaveAddress = result,
				StartingRegister = (ushort)channelRates.RegisterAddress,
				NumRegBytesToRead = (byte)channelRates.NumberOfRegisters,
				CommChannel = channelRates.SerialPort
			};
			// Device and measurand fields stay at their defaults when nothing is selected.
			if (channelRates.Device != null)
			{
				array[num].DeviceId = channelRates.Device.DeviceId;
				array[num].EndianTypeReg16 = channelRates.Device.EndianTypeReg16;
				array[num].EndianTypeReg32 = channelRates.Device.EndianTypeReg32;
				array[num].BaudRateSpecs = channelRates.Device.BaudRate;
				array[num].DuplexType = channelRates.Device.Duplex;
			}
			if (channelRates.Measurand != null)
			{
				array[num].ReadFunctionCode = channelRates.Measurand.ReadFunctionCode;
				array[num].MathType = channelRates.Measurand.MathType;
				array[num].ControlType = channelRates.Measurand.ControlType;
				array[num].DataType = channelRates.Measurand.DataType;
				array[num].ScalingDataType = channelRates.Measurand.ScalingDataType;
				array[num].ScalingDivisor = channelRates.Measurand.ScalingDivisor;
				if (channelRates.IsHeaterControlChannel)
				{
					array[num].FunctionCode = channelRates.Measurand.ControlFunctionCode;
					array[num].ControlStartAddress = channelRates.Measurand.ControlStartAddress;
					array[num].CommandCode = channelRates.Measurand.CommandCode;
					// Example: a selected temperature channel of 2 is sent as 15 (2 + 14 - 1). A
					// negative selection is sent as 0.
					array[num].SelectedTempChannel = (byte)((channelRates.SelectedTempChannel >= 0) ? (channelRates.SelectedTempChannel + 14 - 1) : 0);
					array[num].TemperatureThreshold = (byte)channelRates.TemperatureThreshold;
				}
				else if (channelRates.IsFanControlChannel)
				{
					array[num].FunctionCode = channelRates.Measurand.ControlFunctionCode;
					array[num].ControlStartAddress = channelRates.Measurand.ControlStartAddress;
					// A fan channel sends command code 0 unless the fan is on.
					array[num].CommandCode = ((!channelRates.IsFanOn) ? ((byte)0) : channelRates.Measurand.CommandCode);
				}
			}
			num++;
		}
		return array;
	}

	/// <summary>
	/// The calculated channels sit at positions 50 through 59, giving exactly 10 descriptors.
	/// </summary>
	internal CalculatedDescriptor[] GetCollectionCalculatedDescriptors()
	{
		CalculatedDescriptor[] array = new CalculatedDescriptor[10];
		int num = 0;
		for (int i = 50; i <= 59; i++)
		{
			ChannelRates channelRates = base[i];
			array[num] = new CalculatedDescriptor
			{
				Description = channelRates.Description,
				Units = channelRates.Units,
				Function = channelRates.CalculationType,
				DataType = channelRates.CalculatedDataType,
				GHIChannel = 0,
				DIFChannel = 0,
				NumeratorChannel = 0,
				DenominatorChannel = 0
			};
			if (array[num].Function == CalculatedMathFunction.Dni)
			{
				array[num].GHIChannel = channelRates.GhiSourceChannel;
				array[num].DIFChannel = channelRates.DifSourceChannel;
			}
			else if (array[num].Function == CalculatedMathFunction.Albedo || array[num].Function == CalculatedMathFunction.Ratio)
			{
				array[num].NumeratorChannel = channelRates.NumeratorSourceChannel;
				array[num].DenominatorChannel = channelRates.DenominatorSourceChannel;
			}
			else if (array[num].Function == CalculatedMathFunction.DailyInsolation || array[num].Function == CalculatedMathFunction.DailySum)
			{
				array[num].InputChannel = channelRates.InputChannel;
			}
			num++;
		}
		return array;
	}

	internal ChannelRate[] GetCollectionSerialRates()
	{
		ChannelRate[] array = new ChannelRate[24];
		ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
		int num = 0;
		for (ushort num2 = 26; num2 <= 49; num2++)
		{
			ChannelRates channelRates = base[num2];
			array[num++] = new ChannelRate
			{
				DataPointPeriodSec = channelRates.DataPointPeriodSec,
				SampleRateMs = channelRates.SampleRateMs,
				DataType = channelRates.DataType,
				IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, channelRates.DataMode),
				IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, channelRates.DataMode)
			};
		}
		return array;
	}

	internal ChannelRate[] GetCollectionPowerRates()
	{
		ChannelRate[] array = new ChannelRate[10];
		ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
		int num = 0;
		for (int i = 50; i <= 59; i++)
		{
			ChannelRates channelRates = base[i];
			array[num++] = new ChannelRate
			{
				DataPointPeriodSec = channelRates.DataPointPeriodSec,
				SampleRateMs = channelRates.SampleRateMs,
				DataType = SVDataType.Anem,
				IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, channelRates.DataMode),
				IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, channelRates.DataMode)
			};
		}
		return array;
	}

	internal void CleanCollection()
	{
		foreach (ChannelRates item in this)
		{
			item.Clean();
		}
	}

	public void Saved()
	{
		foreach (ChannelRates item in this)
		{
			item.Saved();
		}
	}

	/// <summary>
	/// Writes each watched property's OldValue back through reflection, which raises change events
	/// again, then clears the item's tracking. Watch keys that do not match a property name are
	/// skipped.
	/// </summary>
	public void Reset()
	{
		foreach (ChannelRates item in this)
		{
			foreach (KeyValuePair<string, DirtyableProperty<object>> watch in item.WatchList)
			{
				PropertyInfo property = ((object)item).GetType().GetProperty(watch.Key);
				if (property != null)
				{
					property.SetValue(item, watch.Value.OldValue, null);
				}
			}
			item.Reset();
		}
	}

	/// <summary>
	/// Raised with the property name whenever any item's property changes, so listeners do not have
	/// to subscribe to each item.
	/// </summary>
	public event PropertyChangedEventHandler ItemsChanged;

	private void InvokeItemsChanged(string propName)
	{
		if (this.ItemsChanged != null)
		{
			this.ItemsChanged(this, new PropertyChangedEventArgs(propName));
		}
	}
}
