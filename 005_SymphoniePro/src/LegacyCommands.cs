/*
 * Command classes that each pair one payload type with a fixed legacy command code and a route,
 * either LOGGER or IPACK. Each constructor creates a new payload and stores it with SetPayload, so
 * an instance carries a payload of the expected type from the start. GetCommand and GetRoute
 * return constants and use no state. The three packed-entry commands go to the logger, while the
 * hardware target and label commands go to IPACK.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;

/// <summary>
/// TenEntryPayload's constructor fills all 10 entries with default records, so this payload is
/// complete as soon as the command exists.
/// </summary>
internal sealed class TenEntryCommand : PayloadHolder<TenEntryPayload>
{
	public TenEntryCommand()
	{
		SetPayload(new TenEntryPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.SP_LOW_GAIN_OFFSETS;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

/// <summary>
/// SensorGroupPayload is built with its 6, 12 and 14 entry arrays allocated and packed, so the
/// payload is ready to marshal right after construction.
/// </summary>
internal sealed class SensorGroupCommand : PayloadHolder<SensorGroupPayload>
{
	public SensorGroupCommand()
	{
		SetPayload(new SensorGroupPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.SP_START2_CONFIG;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

internal sealed class TwentyFourEntryCommand : PayloadHolder<TwentyFourEntryPayload>
{
	public TwentyFourEntryCommand()
	{
		SetPayload(new TwentyFourEntryPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.SP_PSD_PART_DATA;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

/// <summary>
/// HardwareTargetPayload allocates Signature and Hash when it is created, and this class adds only
/// the HARDWARE_TARGET code and the IPACK route.
/// </summary>
internal sealed class HardwareTargetCommand : PayloadHolder<HardwareTargetPayload>
{
	public HardwareTargetCommand()
	{
		SetPayload(new HardwareTargetPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.HARDWARE_TARGET;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}

internal sealed class LabelCommand : PayloadHolder<LabelPayload>
{
	public LabelCommand()
	{
		SetPayload(new LabelPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.LABELS;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}

internal sealed class IpackCommand451 : PayloadHolder<MobileAccessPayload>
{
	public IpackCommand451()
	{
		SetPayload(new MobileAccessPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.MOBILE_ACCESS;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}

internal sealed class IpackCommand518 : PayloadHolder<ModbusPayload>
{
	public IpackCommand518()
	{
		SetPayload(new ModbusPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.IPACK_SETTINGS;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}

internal sealed class IpackCommand476 : PayloadHolder<PppSettings>
{
	public IpackCommand476()
	{
		SetPayload(new PppSettings());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.PPP_SETTINGS;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}

internal sealed class LoggerCommand485 : PayloadHolder<RcpSource>
{
	public LoggerCommand485()
	{
		SetPayload(new RcpSource());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.RCP_SOURCE;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

/// <summary>
/// Shares ChannelTablePayload and the LOGGER route with LoggerCommand539. Only the command code
/// tells the two apart: GET_CHANNEL_TABLE here and SET_CHANNEL_TABLE there.
/// </summary>
internal sealed class LoggerCommand537 : PayloadHolder<ChannelTablePayload>
{
	public LoggerCommand537()
	{
		SetPayload(new ChannelTablePayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.GET_CHANNEL_TABLE;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

internal sealed class LoggerCommand416 : PayloadHolder<DeviceInfoPayload>
{
	public LoggerCommand416()
	{
		SetPayload(new DeviceInfoPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.DEVICE_INFO;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

/// <summary>
/// Uses the same payload type and route as LoggerCommand537, so a caller chooses between reading
/// and writing the table by choosing the class.
/// </summary>
internal sealed class LoggerCommand539 : PayloadHolder<ChannelTablePayload>
{
	public LoggerCommand539()
	{
		SetPayload(new ChannelTablePayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.SET_CHANNEL_TABLE;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

internal sealed class LoggerCommand488 : PayloadHolder<SiteInfoPayload>
{
	public LoggerCommand488()
	{
		SetPayload(new SiteInfoPayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.SITE_INFO;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}

internal sealed class LoggerCommand509 : PayloadHolder<DeviceStatePayload>
{
	internal LoggerCommand509()
	{
		SetPayload(new DeviceStatePayload());
	}

	internal override LegacyCommand GetCommand()
	{
		return LegacyCommand.DEVICE_STATE;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
