using System;
using System.Linq;
using System.Text;
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using RecentEvent = Belmeto.Logger.Communication.SymphoniePro.Payloads.RecentEvent;
using SecurityStatus = Belmeto.Logger.Communication.SymphoniePro.Payloads.SecurityStatus;

// Conversions between the payload structures of GPPITransport and the domain types of
// Belmeto.Logger.Communication.

internal static class SensorMapper
{
    private const ushort NotSet = 65535;

    /// <summary>Height and bearing in hundredths; 65535 means "not set" (null).</summary>
    internal static SensorDescriptor Map(SensorData data)
    {
        return new SensorDescriptor
        {
            Height = data.Height == NotSet ? (double?)null : data.Height / 100.0,
            Bearing = data.Bearing == NotSet ? (double?)null : data.Bearing / 100.0,
            Slope = Conversion.SingleToDoubleWithSigFigs(data.Slope),
            Offset = Conversion.SingleToDoubleWithSigFigs(data.Offset),
            Description = data.Description ?? string.Empty,
            SerialNum = data.SerialNum ?? string.Empty
        };
    }

    internal static SensorData Map(SensorDescriptor sensor)
    {
        return new SensorData
        {
            Height = sensor.Height.HasValue ? (ushort)Math.Round(sensor.Height.Value * 100) : NotSet,
            Bearing = sensor.Bearing.HasValue ? (ushort)Math.Round(sensor.Bearing.Value * 100) : NotSet,
            Slope = (float)sensor.Slope,
            Offset = (float)sensor.Offset,
            Description = sensor.Description ?? string.Empty,
            SerialNum = sensor.SerialNum ?? string.Empty
        };
    }
}

internal static class RecentEventMapper
{
    /// <summary>Hands the event's wire bytes to RecentEvent, which reads time, class, id and text.</summary>
    internal static RecentEvent ToRecentEvent(RecentEventPayload payload)
    {
        return new RecentEvent(payload.EncodeToBytes());
    }
}

internal static class SecurityStatusMapper
{
    internal static SecurityStatus ToSecurityStatus(SecurityStatusPayload payload)
    {
        return new SecurityStatus { PINEnabled = payload.GetPinEnabled(), EncryptionEnabled = payload.GetEncryptionEnabled() };
    }
}

/// <summary>
/// Site descriptor over DeviceInfoPayload: site number, description, location, project,
/// longitude and latitude in 1e-7 degrees, altitude, time zone in quarter hours, units and the
/// location lock.
/// </summary>
internal sealed class SiteDescriptorMapper
{
    internal SiteDescriptor ToSiteDescriptor(DeviceInfoPayload payload)
    {
        return new SiteDescriptor
        {
            SiteNumber = payload.SerialNumber(),
            SiteDescription = payload.ModelName(),
            Location = payload.FirmwareVersion(),
            Project = payload.HardwareRevision(),
            DegreesLongitude = payload.Capacity() / 1e7,
            DegreesLatitude = payload.Threshold() / 1e7,
            AltitudeInMeters = payload.Adjustment(),
            TimeZoneOffset = payload.Correction() / 4.0,
            Units = payload.Units(),
            IsLocationLocked = payload.IsEnabled()
        };
    }

    internal DeviceInfoPayload ToSiteDescriptorPayload(SiteDescriptor descriptor)
    {
        var payload = new DeviceInfoPayload();
        payload.SerialNumber(descriptor.SiteNumber);
        payload.ModelName(descriptor.SiteDescription);
        payload.FirmwareVersion(descriptor.Location);
        payload.HardwareRevision(descriptor.Project);
        payload.Capacity((int)Math.Round(descriptor.DegreesLongitude * 1e7));
        payload.Threshold((int)Math.Round(descriptor.DegreesLatitude * 1e7));
        payload.Adjustment(descriptor.AltitudeInMeters);
        payload.Correction((sbyte)Math.Round(descriptor.TimeZoneOffset * 4));
        payload.Units(descriptor.Units);
        payload.IsEnabled(descriptor.IsLocationLocked);
        return payload;
    }
}

/// <summary>
/// SMTP descriptor over SiteInfoPayload (706 bytes): host (64), port, user name, password,
/// from, from name, to (64 each), to name (96), cc1, cc2 (64 each), subject (96).
/// </summary>
internal sealed class SmtpDescriptorMapper
{
    internal SmtpDescriptor ToSmtpDescriptor(SiteInfoPayload payload)
    {
        return new SmtpDescriptor
        {
            HostName = payload.PrimaryName(),
            HostPort = payload.Port(),
            Username = payload.SecondaryName(),
            Password = payload.Apn(),
            From = payload.Pin(),
            FromName = payload.Username(),
            To = payload.Password(),
            ToName = payload.Description(),
            Cc1 = payload.Phone(),
            Cc2 = payload.Address(),
            Subject = payload.Notes()
        };
    }

    internal SiteInfoPayload ToSmtpDescriptorPayload(SmtpDescriptor descriptor)
    {
        var payload = new SiteInfoPayload();
        payload.PrimaryName(descriptor.HostName);
        payload.Port(descriptor.HostPort);
        payload.SecondaryName(descriptor.Username);
        payload.Apn(descriptor.Password);
        payload.Pin(descriptor.From);
        payload.Username(descriptor.FromName);
        payload.Password(descriptor.To);
        payload.Description(descriptor.ToName);
        payload.Phone(descriptor.Cc1);
        payload.Address(descriptor.Cc2);
        payload.Notes(descriptor.Subject);
        return payload;
    }
}

/// <summary>Time service over DeviceStatePayload: flags bit 7 GPS, bit 6 SNTP, then the SNTP server (64).</summary>
internal sealed class TimeServiceConfigurationMapper
{
    internal TimeServiceConfiguration ToTimeServiceConfiguration(DeviceStatePayload payload)
    {
        return new TimeServiceConfiguration { UseGps = payload.IsEnabled(), UseSntp = payload.IsVisible(), SntpServer = payload.GetName() };
    }

    internal DeviceStatePayload ToTimeServicePayload(TimeServiceConfiguration configuration)
    {
        var payload = new DeviceStatePayload();
        payload.SetEnabled(configuration.UseGps);
        payload.SetVisible(configuration.UseSntp);
        payload.SetName(configuration.SntpServer);
        return payload;
    }
}

internal static class CallScheduleMapper
{
    internal static CallSchedule ToCallSchedule(ConfigPayload payload)
    {
        var data = payload.ReadValue();
        return new CallSchedule
        {
            SessionTimeoutMin = data.SessionTimeoutMin,
            IdleTimeoutMin = data.IdleTimeoutMin,
            ListenTimeoutMin = data.ListenTimeoutMin,
            RcpInCall = ToCallTime(data.Calls[0]),
            RcpOutCall = ToCallTime(data.Calls[1]),
            SmtpCall = ToCallTime(data.Calls[2]),
            FtpCall = ToCallTime(data.Calls[3])
        };
    }

    internal static ConfigPayload ToCallSchedulePayload(CallSchedule schedule)
    {
        var payload = new ConfigPayload();
        var data = payload.ReadValue();
        data.SessionTimeoutMin = schedule.SessionTimeoutMin;
        data.IdleTimeoutMin = schedule.IdleTimeoutMin;
        data.ListenTimeoutMin = schedule.ListenTimeoutMin;
        data.Calls[0] = ToCallData(schedule.RcpInCall);
        data.Calls[1] = ToCallData(schedule.RcpOutCall);
        data.Calls[2] = ToCallData(schedule.SmtpCall);
        data.Calls[3] = ToCallData(schedule.FtpCall);
        payload.WriteValue(data);
        return payload;
    }

    private static CallTime ToCallTime(ConfigPayload.CallData data)
    {
        return new CallTime
        {
            Enabled = StructSerializer.GetBit(data.Flags, 7),
            Mode = data.Mode,
            CallDayOfWeek = data.CallDayOfWeek,
            CallIntervalMin = data.CallIntervalMin,
            CallTimeOfDayInMin = data.CallTimeOfDayInMin
        };
    }

    private static ConfigPayload.CallData ToCallData(CallTime call)
    {
        if (call == null)
            return default(ConfigPayload.CallData);

        return new ConfigPayload.CallData
        {
            Flags = StructSerializer.SetBit(0, 7, call.Enabled),
            Mode = call.Mode,
            CallDayOfWeek = call.CallDayOfWeek,
            CallIntervalMin = call.CallIntervalMin,
            CallTimeOfDayInMin = call.CallTimeOfDayInMin
        };
    }
}

internal static class CalculatedDescriptorMapper
{
    internal static CalculatedDescriptor ToCalculatedDescriptor(PowerPayload.CalculatedRecord record)
    {
        return new CalculatedDescriptor
        {
            Description = record.Description ?? string.Empty,
            Units = record.Units ?? string.Empty,
            Function = record.Function,
            DataType = record.DataType,
            GHIChannel = record.GhiChannel,
            DIFChannel = record.DifChannel,
            NumeratorChannel = record.NumeratorChannel,
            DenominatorChannel = record.DenominatorChannel,
            InputChannel = record.InputChannel
        };
    }

    internal static PowerPayload.CalculatedRecord ToCalculatedDescriptorPayload(CalculatedDescriptor descriptor)
    {
        return new PowerPayload.CalculatedRecord
        {
            Description = descriptor.Description ?? string.Empty,
            Units = descriptor.Units ?? string.Empty,
            Function = descriptor.Function,
            DataType = descriptor.DataType,
            GhiChannel = (byte)descriptor.GHIChannel,
            DifChannel = (byte)descriptor.DIFChannel,
            NumeratorChannel = (byte)descriptor.NumeratorChannel,
            DenominatorChannel = (byte)descriptor.DenominatorChannel,
            InputChannel = (byte)descriptor.InputChannel
        };
    }
}

/// <summary>
/// Serial (Modbus RS-485) channel descriptor over one ChannelTablePayload record. Mounting and
/// scaling use the limit, gain, offset and text fields; the protocol settings use the byte
/// fields. A control start address above 255 needs logger firmware 30412 or later
/// (storeHighByte), which keeps its high byte in the Channel field.
/// </summary>
internal static class SerialDescriptorMapper
{
    internal static SerialDescriptor ToSerialDescriptor(ModbusChannelSettings settings, bool storeHighByte)
    {
        byte flags = settings.Flags();
        return new SerialDescriptor
        {
            Height = settings.MinLimit().HasValue ? settings.MinLimit().Value / 100.0 : (double?)null,
            Bearing = settings.MaxLimit().HasValue ? settings.MaxLimit().Value / 100.0 : (double?)null,
            Slope = Conversion.SingleToDoubleWithSigFigs(settings.Gain()),
            Offset = Conversion.SingleToDoubleWithSigFigs(settings.Offset()),
            Description = settings.Label() ?? string.Empty,
            SerialNum = settings.Units() ?? string.Empty,
            Units = settings.Description() ?? string.Empty,
            DeviceId = settings.Address(),
            StartingRegister = settings.Register(),
            SlaveAddress = settings.Precision(),
            NumRegBytesToRead = settings.Length(),
            BaudRateSpecs = (BaudRateSpecs)settings.Decimals(),
            ReadFunctionCode = (ReadFunctionCodes)settings.Category(),
            FunctionCode = (WriteFunctionCodes)settings.Group(),
            CommandCode = settings.Ordinal(),
            SelectedTempChannel = settings.Order(),
            TemperatureThreshold = settings.Status(),
            ControlStartAddress = (ushort)(settings.OffsetIndex() | (storeHighByte ? settings.Channel() << 8 : 0)),
            EndianTypeReg16 = StructSerializer.GetBit(flags, 0) ? EndianType.LittleEndian : EndianType.BigEndian,
            EndianTypeReg32 = StructSerializer.GetBit(flags, 1) ? EndianType.LittleEndian : EndianType.BigEndian,
            DuplexType = StructSerializer.GetBit(flags, 2) ? Duplex.Full : Duplex.Half,
            CommChannel = StructSerializer.GetBit(flags, 3) ? Rs485SerialPort.PortB : Rs485SerialPort.PortA,
            MathType = (ChannelMathType)(flags >> 4),
            ControlType = settings.ControlType(),
            DataType = settings.DataType(),
            ScalingDataType = settings.ScaleType(),
            ScalingDivisor = settings.Divisor()
        };
    }

    internal static ModbusChannelSettings ToSerialDescriptorPayload(SerialDescriptor descriptor, bool storeHighByte)
    {
        var settings = new ModbusChannelSettings();
        settings.MinLimit(descriptor.Height.HasValue ? (ushort)Math.Round(descriptor.Height.Value * 100) : (ushort?)null);
        settings.MaxLimit(descriptor.Bearing.HasValue ? (ushort)Math.Round(descriptor.Bearing.Value * 100) : (ushort?)null);
        settings.Gain((float)descriptor.Slope);
        settings.Offset((float)descriptor.Offset);
        settings.Label(descriptor.Description);
        settings.Units(descriptor.SerialNum);
        settings.Description(descriptor.Units);
        settings.Address(descriptor.DeviceId);
        settings.Register(descriptor.StartingRegister);
        settings.Precision(descriptor.SlaveAddress);
        settings.Length(descriptor.NumRegBytesToRead);
        settings.Decimals((byte)descriptor.BaudRateSpecs);
        settings.Category((byte)descriptor.ReadFunctionCode);
        settings.Group((byte)descriptor.FunctionCode);
        settings.Ordinal(descriptor.CommandCode);
        settings.Order(descriptor.SelectedTempChannel);
        settings.Status(descriptor.TemperatureThreshold);
        settings.OffsetIndex((byte)descriptor.ControlStartAddress);
        settings.Channel(storeHighByte ? (byte)(descriptor.ControlStartAddress >> 8) : (byte)0);
        byte flags = 0;
        flags = StructSerializer.SetBit(flags, 0, descriptor.EndianTypeReg16 == EndianType.LittleEndian);
        flags = StructSerializer.SetBit(flags, 1, descriptor.EndianTypeReg32 == EndianType.LittleEndian);
        flags = StructSerializer.SetBit(flags, 2, descriptor.DuplexType == Duplex.Full);
        flags = StructSerializer.SetBit(flags, 3, descriptor.CommChannel == Rs485SerialPort.PortB);
        settings.Flags((byte)(flags | ((byte)descriptor.MathType << 4)));
        settings.ModbusCode((byte)(((byte)descriptor.ControlType & 0x0F) | ((byte)descriptor.DataType << 4)));
        settings.ScaleCode((byte)(((byte)descriptor.ScalingDataType & 0x07) | ((byte)descriptor.ScalingDivisor << 5)));
        return settings;
    }
}

/// <summary>iPack Ethernet status and Modbus settings.</summary>
internal static class IPackPayloadMapper
{
    /// <summary>
    /// Ethernet state (523): MAC address in the low 6 bytes of Serial, link speed in Mbit/s in
    /// Channel, bit 7 full duplex, bit 6 crossover.
    /// </summary>
    internal static IPackEthernetStatus ToEthernetStatus(StatusFlagsPayload payload)
    {
        ulong mac = payload.Serial();
        var macText = string.Join(":", Enumerable.Range(0, 6).Select(i => ((byte)(mac >> (8 * (5 - i)))).ToString("X2")));
        return new IPackEthernetStatus
        {
            MacAddress = macText,
            ModemSpeed = payload.Channel().ToString(),
            FullDuplex = payload.Enabled().ToString(),
            Crossover = payload.Locked().ToString()
        };
    }

    internal static ModbusDescriptor ToModbusDescriptor(ModbusPayload payload)
    {
        var data = payload.ReadValue();
        var descriptor = new ModbusDescriptor
        {
            PowerOnEnable = data.PowerOnEnable != 0,
            SlaveAddress = data.SlaveAddress,
            ServerPort = data.ServerPort,
            SecurityEnable = data.SecurityEnable != 0
        };
        for (int i = 0; i < ModbusDescriptor.SecureListLength; i++)
        {
            descriptor.SecureList[i] = Encoding.ASCII.GetString(data.SecureList, i * ModbusPayload.AddressLength, ModbusPayload.AddressLength).TrimEnd('\0');
        }
        return descriptor;
    }

    internal static ModbusPayload ToModbusPayload(ModbusDescriptor descriptor)
    {
        var payload = new ModbusPayload();
        var data = payload.ReadValue();
        data.PowerOnEnable = (byte)(descriptor.PowerOnEnable ? 1 : 0);
        data.SlaveAddress = descriptor.SlaveAddress;
        data.ServerPort = descriptor.ServerPort;
        data.SecurityEnable = (byte)(descriptor.SecurityEnable ? 1 : 0);
        for (int i = 0; i < ModbusDescriptor.SecureListLength && descriptor.SecureList != null && i < descriptor.SecureList.Length; i++)
        {
            var bytes = Encoding.ASCII.GetBytes(descriptor.SecureList[i] ?? string.Empty);
            Array.Copy(bytes, 0, data.SecureList, i * ModbusPayload.AddressLength, Math.Min(bytes.Length, ModbusPayload.AddressLength - 1));
        }
        payload.WriteValue(data);
        return payload;
    }
}

internal sealed partial class ChannelConfigPayloadMapper
{
    /// <summary>Convert the configuration read from the logger to the application structure.</summary>
    internal ChannelConfig ToChannelConfig(ChannelConfigPayload payload)
    {
        var config = new ChannelConfig { ExcPulseDurationMs = payload.GetFlags() };
        var pullUp = payload.GetPullUpEnabled();
        var sine = payload.GetSineNotSquare();
        var fastFilter = payload.GetFastFilterEnabled();
        for (int i = 0; i < config.Digital.PullUpEnabled.Length && i < pullUp.Count; i++)
        {
            config.Digital.PullUpEnabled[i] = (bool)pullUp[i];
            config.Digital.SineNotSquare[i] = (bool)sine[i];
            config.Digital.FastFilterEnabled[i] = (bool)fastFilter[i];
        }
        var modes = payload.GetAnalogModes();
        for (int i = 0; i < config.AnalogModes.Length && i < modes.Count; i++)
        {
            config.AnalogModes[i] = (SVAnalogMode)modes[i];
        }
        var excitationModes = payload.GetExcitationModes();
        var excitationValues = payload.GetExcitationValues();
        for (int i = 0; i < config.AnalogBuiltIn.Length; i++)
        {
            config.AnalogBuiltIn[i].ExcMode = (SVChannelExcitationMode)excitationModes[i];
            config.AnalogBuiltIn[i].ExcValue = (SVChannelExcitation)excitationValues[i];
        }
        return config;
    }
}
