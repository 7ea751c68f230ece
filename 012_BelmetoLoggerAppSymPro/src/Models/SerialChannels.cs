/*
 * Builds the 24 RS485 serial channel entries, logger channels 27 to 50, as ChannelRates objects.
 * When logger data is present, each entry copies the matching serial descriptor and channel rate.
 * It then looks up its device by DeviceId and its measurand by starting register, and flags
 * whether the file data differs from the logger's. When either array is null, fixed defaults are
 * used instead. SetSharedProperty keeps the serial number, height, bearing and device the same
 * across entries that share a register address and slave address.
 */
using System.Collections.Generic;
using System.Linq;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Models
{
    public class SerialChannels
    {
        /// <summary>
        /// Both arrays are indexed 0 to 23 by serialChannelIndex, so when not null each needs at
        /// least 24 entries.
        /// </summary>
        public static List<ChannelRates> GenerateChannels(ISymPROSite symProSite, SensorConfigurationFactory sensorConfigurationFactory, SerialDescriptor[] serialDescriptors, ChannelRate[] channelRates)
        {
            var returnValues = new List<ChannelRates>();
            var serialChannelIndex = 0;

            var channelDataModeConverter = new AppCode.ChannelDataModeConverter();

            // Index is channel - 14 + 1, so channel 27 gets Index 14 and channel 50 gets Index 37.
            const int startingIndex = 27;
            const int GenericSerialPortChannelCount = 24;
            for (var serialChannel = startingIndex; serialChannel < startingIndex + GenericSerialPortChannelCount; serialChannel++)
            {
                // If either array is missing, the channel is added as disabled ModbusRTU with a
                // 600-second data period and no AppSite.
                if (serialDescriptors == null || channelRates == null)
                {
                    returnValues.Add(new ChannelRates(sensorConfigurationFactory)
                    {
                        Index = serialChannel - 14 + 1,
                        Channel = serialChannel,
                        ChannelType = SVChannelType.RS485,
                        IsVisible = true,
                        DataMode = SVDataMode.Disabled,
                        DataType = SVDataType.ModbusRTU,
                        Description = string.Empty,
                        Slope = 1.0,
                        Offset = 0.0,
                        Pullup = false,
                        Coil = true,
                        IsMetric = true,
                        SCMType = SVSCMTYPE.None,
                        DataPointPeriodSec = 600,
                        AnalogMode = SVAnalogMode.SVAutoRange
                    });
                }
                else
                {
                    // A slave address of 0 is stored as an empty string rather than "0".
                    returnValues.Add(new ChannelRates(sensorConfigurationFactory)
                    {
                        AppSite = symProSite,
                        Index = serialChannel - 14 + 1,
                        Channel = serialChannel,
                        ChannelType = SVChannelType.RS485,
                        IsVisible = true,
                        DataType = channelRates[serialChannelIndex].DataType,
                        Height = serialDescriptors[serialChannelIndex].Height,
                        Bearing = serialDescriptors[serialChannelIndex].Bearing,
                        Slope = serialDescriptors[serialChannelIndex].Slope,
                        Offset = serialDescriptors[serialChannelIndex].Offset,
                        SerialNum = serialDescriptors[serialChannelIndex].SerialNum,
                        Units = serialDescriptors[serialChannelIndex].Units,
                        SlaveAddress = serialDescriptors[serialChannelIndex].SlaveAddress == 0
                            ? string.Empty
                            : serialDescriptors[serialChannelIndex].SlaveAddress.ToString(),
                        RegisterAddress = serialDescriptors[serialChannelIndex].StartingRegister,
                        NumberOfRegisters = serialDescriptors[serialChannelIndex].NumRegBytesToRead,
                        SerialPort = serialDescriptors[serialChannelIndex].CommChannel,
                        IsMetric = true,
                        SCMType = SVSCMTYPE.None,
                        DataPointPeriodSec = channelRates[serialChannelIndex].DataPointPeriodSec,
                        SampleRateMs = channelRates[serialChannelIndex].SampleRateMs,
                        AnalogMode = SVAnalogMode.SVAutoRange,
                        Description = serialDescriptors[serialChannelIndex].Description,
                        MathType = serialDescriptors[serialChannelIndex].MathType
                    });
                    // One entry is added per loop pass, so the list index equals
                    // serialChannelIndex. A null SensorDefinitions list gives a null device and
                    // takes the fallback branch.
                    var device = returnValues[serialChannelIndex].SensorDefinitions?.FirstOrDefault(x => x.DeviceId == serialDescriptors[serialChannelIndex].DeviceId);
                    if (device == null)
                    {
                        // This is a fallback in case the desired device cannot be located in the configuration file
                        returnValues[serialChannelIndex].Device = new SerialSensorConfiguration { DeviceId = 9999 };
                    }
                    else
                    {
                        // In the fallback branch Measurand, fan, heater and dirty fields are never
                        // set. They are set only here, when the device was found.
                        returnValues[serialChannelIndex].Device = device;
                        // The measurand is the device channel whose StartingRegister equals the
                        // descriptor's, or null if none does.
                        returnValues[serialChannelIndex].Measurand = returnValues[serialChannelIndex].Device?.SensorChannels?.FirstOrDefault(x => x.StartingRegister == serialDescriptors[serialChannelIndex].StartingRegister);

                        // The fan counts as on when the stored command code equals the measurand's
                        // code. Channels that are not fan channels always count as on, and that
                        // includes one with no matching measurand (IsFanControlChannel is then false).
                        returnValues[serialChannelIndex].IsFanOn = returnValues[serialChannelIndex].IsFanControlChannel
                            ? serialDescriptors[serialChannelIndex].CommandCode == returnValues[serialChannelIndex].Measurand?.CommandCode
                            : true;

                        if (returnValues[serialChannelIndex].IsHeaterControlChannel)
                        {
                            // A stored temperature channel of 0 means none and becomes -1; any
                            // other value is shifted like Index, so 27 becomes 14.
                            returnValues[serialChannelIndex].SelectedTempChannel = serialDescriptors[serialChannelIndex].SelectedTempChannel == 0
                                ? -1
                                : serialDescriptors[serialChannelIndex].SelectedTempChannel - 14 + 1;
                            // The stored threshold is cast to a signed byte for the heater
                            // setting.
                            returnValues[serialChannelIndex].TemperatureThreshold = (sbyte) serialDescriptors[serialChannelIndex].TemperatureThreshold;
                        }

                        // In case one of the logger channels contains data different from the version
                        // in the file, set the dirty flag. This will indicate the logger should save
                        // the logger data to the file.

                        returnValues[serialChannelIndex].IsConfigFileDataDirty =
                            CompareSerialChannelsIsDirty(serialDescriptors[serialChannelIndex], returnValues[serialChannelIndex]);
                    }

                    // The data mode is set from the two rate flags whether or not the device was
                    // found.
                    returnValues[serialChannelIndex].DataMode = channelDataModeConverter.ConvertBoolsToDataMode(channelRates[serialChannelIndex].IsStatisticalDataEnabled,
                        channelRates[serialChannelIndex].IsRawSampleEnabled);
                }

                // Both default and loaded entries are marked as no longer loading before
                // SetWatchProperties is called on them.
                returnValues[serialChannelIndex].LoadingValuesFromLogger = false;
                returnValues[serialChannelIndex].SetWatchProperties();

                serialChannelIndex++;
            }
            
            return returnValues;
        }

        /// <summary>
        /// Returns true at the first field where the logger descriptor differs from the
        /// configuration file. It checks device settings first, then measurand fields if there is a
        /// measurand, then control fields for heater and fan channels.
        /// </summary>
        private static bool CompareSerialChannelsIsDirty(SerialDescriptor fileSerialDescriptor, ChannelRates rate)
        {
            if (fileSerialDescriptor.EndianTypeReg16 != rate.Device.EndianTypeReg16
                || fileSerialDescriptor.EndianTypeReg32 != rate.Device.EndianTypeReg32
                || fileSerialDescriptor.BaudRateSpecs != rate.Device.BaudRate
                || fileSerialDescriptor.DuplexType != rate.Device.Duplex)
                return true;

            if (rate.Measurand != null)
            {
                if (fileSerialDescriptor.ReadFunctionCode != rate.Measurand.ReadFunctionCode
                    || fileSerialDescriptor.MathType != rate.Measurand.MathType
                    || fileSerialDescriptor.ControlType != rate.Measurand.ControlType
                    || fileSerialDescriptor.DataType != rate.Measurand.DataType
                    || fileSerialDescriptor.ScalingDataType != rate.Measurand.ScalingDataType
                    || fileSerialDescriptor.ScalingDivisor != rate.Measurand.ScalingDivisor)
                    return true;

                if (rate.IsHeaterControlChannel)
                {
                    if (fileSerialDescriptor.FunctionCode != rate.Measurand.ControlFunctionCode
                        || fileSerialDescriptor.ControlStartAddress != rate.Measurand.ControlStartAddress
                        || fileSerialDescriptor.CommandCode != rate.Measurand.CommandCode)
                        return true;
                }

                // For a fan channel that is off, the expected command code is 0 rather than the
                // measurand's code.
                if (rate.IsFanControlChannel
                    && (fileSerialDescriptor.FunctionCode != rate.Measurand.ControlFunctionCode
                        || fileSerialDescriptor.ControlStartAddress != rate.Measurand.ControlStartAddress
                        || fileSerialDescriptor.CommandCode != (rate.IsFanOn ? rate.Measurand.CommandCode : 0)))
                    return true;
            }

            return false;
        }

        public static void SetSharedProperty(IList<ChannelRates> items, ChannelRates sourceRate, string propertyThatChanged)
        {
            // No syncing is done while the source entry is flagged as loading.
            if (sourceRate.LoadingValuesFromLgr)
                return;

            // After a device change, or a change to a non-null slave address, the source takes its
            // shared values from the first entry with registers on the same register and slave
            // address. That entry can be the source itself if it is in the list.
            if (propertyThatChanged == "Device" ||
                (propertyThatChanged == "SlaveAddress" && sourceRate.SlaveAddress != null))
            {
                var existing = items.FirstOrDefault(r => r.NumberOfRegisters > 0 && r.RegisterAddress == sourceRate.RegisterAddress &&
                                                         r.SlaveAddress == sourceRate.SlaveAddress);
                if (existing != null)
                {
                    sourceRate.SerialNum = existing.SerialNum;
                    sourceRate.Height = existing.Height;
                    sourceRate.Bearing = existing.Bearing;
                    sourceRate.Device = existing.Device;
                }
            }

            // The query runs lazily during the loop. It matches every entry with registers on the
            // source's register and slave address, the source included if listed.
            var existingRegisters = items.Where(r => r.NumberOfRegisters > 0 &&
                                                     r.RegisterAddress == sourceRate.RegisterAddress &&
                                                     r.SlaveAddress == sourceRate.SlaveAddress);

            foreach (var existing in existingRegisters)
            {
                // Only the property named in propertyThatChanged is copied. Any other name leaves
                // every entry unchanged.
                if (propertyThatChanged == "SerialNum")
                {
                    // Each property is written only when it differs, so matching entries are left
                    // untouched.
                    if (existing.SerialNum != sourceRate.SerialNum)
                        existing.SerialNum = sourceRate.SerialNum;
                }
                else if (propertyThatChanged == "Height")
                {
                    if (existing.Height != sourceRate.Height)
                        existing.Height = sourceRate.Height;
                }
                else if (propertyThatChanged == "Bearing")
                {
                    if (existing.Bearing != sourceRate.Bearing)
                        existing.Bearing = sourceRate.Bearing;
                }
                else if (propertyThatChanged == "Device")
                {
                    if (existing.Device != sourceRate.Device)
                        existing.Device = sourceRate.Device;
                }
            }
        }
    }
}
