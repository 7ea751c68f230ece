/*
 * Holds every channel of a logger as an observable list of ChannelRates view models and converts
 * it back into communication-layer structures. The full constructor fills the list in a fixed
 * order: analog, digital and RS485 rates, then one diagnostic entry, each item numbered within its
 * own type. The Get* methods depend on those per-type indices and on the fixed list positions
 * 26–49 and 50–59 when they build output arrays. Each collection change rewires item
 * PropertyChanged handlers so that item edits reach ItemsChanged. The Is*Dirty methods query
 * WatchList entries by property group, and Saved, CleanCollection and Reset act on that tracking
 * state.
 */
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
	/// Chains to this() first so that the CollectionChanged handler is attached before any Add.
	/// Each Add below therefore rewires item handlers.
	/// </summary>
	public ChannelRatesCollection(ISymPROSite site, Belmeto.Logger.Communication.ChannelRates chRates, ChannelConfig channelConfig, ChannelDescriptors channelDescriptor, bool isMetric)
		: this()
	{
		// The index restarts at 0 for each channel type. An item's Index is its slot in that
		// type's array (for example, the third digital rate gets Index 2), and
		// GetCollectionAnalogRates and GetCollectionChannelConfig write back to that slot.
		int index = 0;
		ExcPulseDurationMs = channelConfig.ExcPulseDurationMs;
		foreach (ChannelRate item in chRates.ChRatesAnalog)
		{
			Add(new ChannelRates(site, this, item, channelConfig, channelDescriptor, SVChannelType.Analog, index, isMetric));
			index++;
		}
		index = 0;
		foreach (ChannelRate item in chRates.ChRatesDigital)
		{
			Add(new ChannelRates(site, this, item, channelConfig, channelDescriptor, SVChannelType.Digital, index, isMetric));
			index++;
		}
		index = 0;
		foreach (ChannelRate item in chRates.ChRatesRs485)
		{
			Add(new ChannelRates(site, this, item, channelConfig, channelDescriptor, SVChannelType.RS485, index, isMetric));
			index++;
		}
		// The single diagnostic rate is appended last and always gets Index 0.
		Add(new ChannelRates(site, this, chRates.ChRatesDiagnostic, channelConfig, channelDescriptor, SVChannelType.Diagnostic, 0, isMetric));
	}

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
		// Any add, remove, replace or reset rescans the whole list rather than only the changed
		// items.
		WireAllItemChanges();
	}

	private void WireAllItemChanges()
	{
		foreach (ChannelRates item in this)
		{
			ChannelRates channelRates = item;
			// Removing the handler before adding it keeps one subscription per item. Without the
			// removal, every later collection change would attach another copy and fire duplicate
			// events.
			channelRates.PropertyChanged -= HandleItemPropertyChanged;
			channelRates.PropertyChanged += HandleItemPropertyChanged;
		}
	}

	private void HandleItemPropertyChanged(object sender, PropertyChangedEventArgs e)
	{
		// The item's property name is forwarded as the ItemsChanged property name; the sender
		// becomes the collection, not the item.
		InvokeItemsChanged(e.PropertyName);
		// A Pullup edit also raises a Reset CollectionChanged. That Reset runs HandleRatesChanged,
		// which rewires all items again.
		if (e.PropertyName == "Pullup")
		{
			OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
		}
		// Passes the full item list, the edited item (null if the sender is not a ChannelRates)
		// and the property name to SerialChannels.SetSharedProperty.
		SerialChannels.SetSharedProperty(base.Items, sender as ChannelRates, e.PropertyName);
	}

	/// <summary>
	/// Builds a new rates object from the items. Only the Analog, Digital and Diagnostic cases
	/// write anything, so RS485 and Calculation items are skipped here; their rates come from
	/// GetCollectionSerialRates and GetCollectionPowerRates.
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
				// DataMode is split into two booleans by the converter: statNotraw false gives the
				// raw-sample flag, and true gives the statistical flag.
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

	internal ChannelConfig GetCollectionChannelConfig()
	{
		// The excitation pulse duration copied in by the constructor goes back out unchanged.
		ChannelConfig channelConfig = new ChannelConfig
		{
			ExcPulseDurationMs = ExcPulseDurationMs
		};
		foreach (ChannelRates item in this)
		{
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
				// Only analog indices 0–6 get an AnalogBuiltIn excitation entry, but every analog
				// index writes its AnalogMode.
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
				// The item's Coil value is stored in the SineNotSquare array.
				channelConfig.Digital.SineNotSquare[item.Index] = item.Coil;
				channelConfig.Digital.FastFilterEnabled[item.Index] = item.FastFilter;
				break;
			}
		}
		return channelConfig;
	}

	internal bool IsChConfigDirty()
	{
		foreach (ChannelRates item in this)
		{
			// The flag is reset for each item, and the method returns at the first dirty item.
			// Analog items at index 7 or above never count here.
			bool isDirty = false;
			switch (item.ChannelType)
			{
			case SVChannelType.Analog:
				if (item.Index < 7 && (item.WatchList["Excitation"].IsDirty || item.WatchList["ExcitationMode"].IsDirty || item.WatchList["Description"].IsDirty))
				{
					isDirty = true;
				}
				break;
			case SVChannelType.Digital:
				if (item.WatchList["Pullup"].IsDirty || item.WatchList["Coil"].IsDirty || item.WatchList["FastFilter"].IsDirty || item.WatchList["Description"].IsDirty)
				{
					isDirty = true;
				}
				break;
			}
			if (isDirty)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks the same sensor property set on every channel type, including RS485, Calculation and
	/// Diagnostic.
	/// </summary>
	internal bool IsChSensorConfigDirty()
	{
		foreach (ChannelRates item in this)
		{
			if (item.WatchList["DataMode"].IsDirty || item.WatchList["SampleRateMs"].IsDirty || item.WatchList["DataPointPeriodSec"].IsDirty || item.WatchList["Bearing"].IsDirty || item.WatchList["Height"].IsDirty || item.WatchList["Slope"].IsDirty || item.WatchList["Offset"].IsDirty || item.WatchList["Description"].IsDirty || item.WatchList["Units"].IsDirty || item.WatchList["SerialNum"].IsDirty || item.WatchList["AnalogMode"].IsDirty || item.WatchList["VaneDeadBandEast"].IsDirty || item.WatchList["VaneDeadBandWest"].IsDirty || item.WatchList["VaneMountingAngle"].IsDirty || item.WatchList["ThermistorA"].IsDirty)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Checks a subset of the sensor keys above, with no filter on channel type.
	/// </summary>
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
			// Applies the SerialPort, SlaveAddress and DataMode check to every type except RS485
			// and Calculation. IsSerialRegDirty and IsPowerRegDirty cover those two types with the
			// same keys.
			if (item.ChannelType != SVChannelType.RS485 && item.ChannelType != SVChannelType.Calculation && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["DataMode"].IsDirty))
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
			if (item.ChannelType == SVChannelType.RS485 && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["DataMode"].IsDirty))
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
			if (item.ChannelType == SVChannelType.Calculation && (item.WatchList["SerialPort"].IsDirty || item.WatchList["SlaveAddress"].IsDirty || item.WatchList["DataMode"].IsDirty))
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
			// Checks the same Calculation items as IsPowerRegDirty, but against description, mode,
			// function type and the source-channel keys.
			if (item.ChannelType == SVChannelType.Calculation && (item.WatchList["Description"].IsDirty || item.WatchList["DataMode"].IsDirty || item.WatchList["CalculationType"].IsDirty || item.WatchList["GhiSourceChannel"].IsDirty || item.WatchList["DifSourceChannel"].IsDirty || item.WatchList["NumeratorSourceChannel"].IsDirty || item.WatchList["DenominatorSourceChannel"].IsDirty || item.WatchList["InputChannel"].IsDirty))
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
			// The result is overwritten for each RS485 item and the loop breaks as soon as one is
			// dirty. The per-item IsConfigFileDataDirty flag counts as well as the watched keys.
			result = item.WatchList["Bearing"].IsDirty || item.WatchList["Height"].IsDirty || item.WatchList["Slope"].IsDirty || item.WatchList["Offset"].IsDirty || item.WatchList["Description"].IsDirty || item.WatchList["Units"].IsDirty || item.WatchList["DataMode"].IsDirty || item.WatchList["RegisterAddress"].IsDirty || item.WatchList["NumberOfRegisters"].IsDirty || item.WatchList["DataType"].IsDirty || item.WatchList["Measurand"].IsDirty || item.WatchList["Device"].IsDirty || item.IsConfigFileDataDirty;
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
				// A null Offset or VaneMountingAngle becomes 0.
				double offset = item.Offset ?? 0.0;
				string units = item.Units;
				ChannelMathType mathType = item.MathType;
				double vaneMountingAngle = item.VaneMountingAngle ?? 0.0;
				switch (item.DataType)
				{
				// For vanes, the descriptor's Offset field carries the mounting angle. With
				// VaneWithOffset the item's own Offset is folded into the Units string through
				// SerialCombineUnitData instead.
				case SVDataType.VaneWithOffset:
					units = ChannelRates.SerialCombineUnitData(item.Units, item.Offset);
					offset = vaneMountingAngle;
					break;
				case SVDataType.VaneWithNoOffset:
					offset = vaneMountingAngle;
					break;
				}
				// A null Height or Bearing is written as 655.35. Slope, the dead-band values and
				// the ThermistorA–C values are read without a null fallback.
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
				// Slope and Offset are stored as entered when the item is metric; otherwise
				// ImperialMetricConvert converts them by DataType. Both use .Value, so a null
				// Offset on a digital item throws instead of defaulting to 0.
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

	internal SerialDescriptor[] GetCollectionSerialDescriptors()
	{
		SerialDescriptor[] descriptors = new SerialDescriptor[24];
		int slot = 0;
		// List positions 26–49 map to descriptor slots 0–23 (slot = position − 26). The list must
		// hold at least 50 items or base[position] throws.
		for (ushort position = 26; position <= 49; position++)
		{
			ChannelRates channelRates = base[position];
			// If parsing fails, for example "300" or an empty string, result is 0, and that
			// becomes the slave address.
			byte.TryParse(channelRates.SlaveAddress, out var result);
			// Null Slope becomes 1.0 and null Offset becomes 0.0. RegisterAddress and
			// NumberOfRegisters are cast down to ushort and byte.
			descriptors[slot] = new SerialDescriptor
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
			// Device and Measurand fields are set only when those objects exist; otherwise the
			// descriptor keeps its defaults.
			if (channelRates.Device != null)
			{
				descriptors[slot].DeviceId = channelRates.Device.DeviceId;
				descriptors[slot].EndianTypeReg16 = channelRates.Device.EndianTypeReg16;
				descriptors[slot].EndianTypeReg32 = channelRates.Device.EndianTypeReg32;
				descriptors[slot].BaudRateSpecs = channelRates.Device.BaudRate;
				descriptors[slot].DuplexType = channelRates.Device.Duplex;
			}
			if (channelRates.Measurand != null)
			{
				descriptors[slot].ReadFunctionCode = channelRates.Measurand.ReadFunctionCode;
				descriptors[slot].MathType = channelRates.Measurand.MathType;
				descriptors[slot].ControlType = channelRates.Measurand.ControlType;
				descriptors[slot].DataType = channelRates.Measurand.DataType;
				descriptors[slot].ScalingDataType = channelRates.Measurand.ScalingDataType;
				descriptors[slot].ScalingDivisor = channelRates.Measurand.ScalingDivisor;
				if (channelRates.IsHeaterControlChannel)
				{
					descriptors[slot].FunctionCode = channelRates.Measurand.ControlFunctionCode;
					descriptors[slot].ControlStartAddress = channelRates.Measurand.ControlStartAddress;
					descriptors[slot].CommandCode = channelRates.Measurand.CommandCode;
					// A non-negative selection is shifted by +13 (selection 2 is written as 15),
					// and a negative selection is written as 0.
					descriptors[slot].SelectedTempChannel = (byte)((channelRates.SelectedTempChannel >= 0) ? (channelRates.SelectedTempChannel + 14 - 1) : 0);
					descriptors[slot].TemperatureThreshold = (byte)channelRates.TemperatureThreshold;
				}
				else if (channelRates.IsFanControlChannel)
				{
					descriptors[slot].FunctionCode = channelRates.Measurand.ControlFunctionCode;
					descriptors[slot].ControlStartAddress = channelRates.Measurand.ControlStartAddress;
					// The measurand's command code is sent only while IsFanOn is true; a fan that
					// is off sends 0.
					descriptors[slot].CommandCode = ((!channelRates.IsFanOn) ? ((byte)0) : channelRates.Measurand.CommandCode);
				}
			}
			slot++;
		}
		return descriptors;
	}

	internal CalculatedDescriptor[] GetCollectionCalculatedDescriptors()
	{
		CalculatedDescriptor[] descriptors = new CalculatedDescriptor[10];
		int slot = 0;
		// List positions 50–59 fill the 10 calculated descriptors in order.
		for (int i = 50; i <= 59; i++)
		{
			ChannelRates channelRates = base[i];
			descriptors[slot] = new CalculatedDescriptor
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
			// All source channels start at 0 and only the ones the function uses are filled: GHI
			// and DIF for Dni, numerator and denominator for Albedo and Ratio.
			if (descriptors[slot].Function == CalculatedMathFunction.Dni)
			{
				descriptors[slot].GHIChannel = channelRates.GhiSourceChannel;
				descriptors[slot].DIFChannel = channelRates.DifSourceChannel;
			}
			else if (descriptors[slot].Function == CalculatedMathFunction.Albedo || descriptors[slot].Function == CalculatedMathFunction.Ratio)
			{
				descriptors[slot].NumeratorChannel = channelRates.NumeratorSourceChannel;
				descriptors[slot].DenominatorChannel = channelRates.DenominatorSourceChannel;
			}
			else if (descriptors[slot].Function == CalculatedMathFunction.DailyInsolation || descriptors[slot].Function == CalculatedMathFunction.DailySum)
			{
				// InputChannel is not in the initializer, so for the other functions it keeps the
				// descriptor's default value.
				descriptors[slot].InputChannel = channelRates.InputChannel;
			}
			slot++;
		}
		return descriptors;
	}

	internal ChannelRate[] GetCollectionSerialRates()
	{
		ChannelRate[] rates = new ChannelRate[24];
		ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
		int slot = 0;
		// Uses the same 26–49 → 0–23 mapping as GetCollectionSerialDescriptors, so rate slot n
		// pairs with descriptor slot n.
		for (ushort position = 26; position <= 49; position++)
		{
			ChannelRates channelRates = base[position];
			rates[slot++] = new ChannelRate
			{
				DataPointPeriodSec = channelRates.DataPointPeriodSec,
				SampleRateMs = channelRates.SampleRateMs,
				DataType = channelRates.DataType,
				IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, channelRates.DataMode),
				IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, channelRates.DataMode)
			};
		}
		return rates;
	}

	internal ChannelRate[] GetCollectionPowerRates()
	{
		ChannelRate[] rates = new ChannelRate[10];
		ChannelDataModeConverter channelDataModeConverter = new ChannelDataModeConverter();
		int slot = 0;
		for (int i = 50; i <= 59; i++)
		{
			ChannelRates channelRates = base[i];
			// DataType is fixed to SVDataType.Anem for all ten entries instead of being taken from
			// the item.
			rates[slot++] = new ChannelRate
			{
				DataPointPeriodSec = channelRates.DataPointPeriodSec,
				SampleRateMs = channelRates.SampleRateMs,
				DataType = SVDataType.Anem,
				IsRawSampleEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: false, channelRates.DataMode),
				IsStatisticalDataEnabled = channelDataModeConverter.ConvertDataModeToBool(statNotraw: true, channelRates.DataMode)
			};
		}
		return rates;
	}

	internal void CleanCollection()
	{
		foreach (ChannelRates item in this)
		{
			// Delegates to each item's Clean; the collection itself keeps no dirty state.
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
	/// Rolls each item back to the values recorded in its WatchList, then calls the item's own
	/// Reset.
	/// </summary>
	public void Reset()
	{
		foreach (ChannelRates item in this)
		{
			foreach (KeyValuePair<string, DirtyableProperty<object>> watch in item.WatchList)
			{
				// Reflection maps each watch key to a property of the same name on the item's
				// runtime type. Keys with no matching property are skipped without error.
				PropertyInfo property = ((object)item).GetType().GetProperty(watch.Key);
				if (property != null)
				{
					// The restore goes through the normal setter, so item change notifications and
					// the handlers wired above can fire during the rollback.
					property.SetValue(item, watch.Value.OldValue, null);
				}
			}
			// Called after the properties are restored, so the item's tracking state is reset
			// last.
			item.Reset();
		}
	}

	/// <summary>
	/// Raised with the collection as sender whenever any wired item reports a property change.
	/// </summary>
	public event PropertyChangedEventHandler ItemsChanged;

	private void InvokeItemsChanged(string propName)
	{
		// With no subscribers, the change is dropped without error.
		if (this.ItemsChanged != null)
		{
			this.ItemsChanged(this, new PropertyChangedEventArgs(propName));
		}
	}
}
