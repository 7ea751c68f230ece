using System.Linq;
using Belmeto.Logger.Communication.SymphoniePro.Payload;
using Belmeto.SymProCommon;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;

// Request messages GPPITransport sends, each a payload type with its command code and route.

/// <summary>Prepares a package file in the logger's transfer buffer (u32 package number, format byte).</summary>
internal sealed class PackageReadRequest : PayloadHolder<PackageSource>
{
    public PackageReadRequest()
    {
        SetPayload(new PackageSource());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)32;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Opens or loads a firmware file from its header; the reply gives the file state and offset.</summary>
internal sealed class FirmwareHeaderRequest : PayloadHolder<FirmwareStatusPayload>
{
    public FirmwareHeaderRequest()
    {
        SetPayload(new FirmwareStatusPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)182;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads recent event number n (one byte) while event logging is paused (18 .. 19).</summary>
internal sealed class RecentEventRequest : PayloadHolder<RecentEventPayload>
{
    public RecentEventRequest()
    {
        SetPayload(new RecentEventPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)20;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Writes the channel configuration.</summary>
internal sealed class ChannelConfigWriteRequest : PayloadHolder<ChannelConfigPayload>
{
    public ChannelConfigWriteRequest()
    {
        SetPayload(new ChannelConfigPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)401;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Writes the 12 digital and 14 analog channel descriptors.</summary>
internal sealed class ChannelDescriptorsWriteRequest : PayloadHolder<ChannelDescriptorPayload>
{
    public ChannelDescriptorsWriteRequest()
    {
        SetPayload(new ChannelDescriptorPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)413;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the site descriptor.</summary>
internal sealed class SiteDescriptorRequest : PayloadHolder<DeviceInfoPayload>
{
    public SiteDescriptorRequest()
    {
        SetPayload(new DeviceInfoPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)415;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the modem's PPP settings.</summary>
internal sealed class PppInfoRequest : PayloadHolder<PppSettings>
{
    public PppInfoRequest()
    {
        SetPayload(new PppSettings());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)475;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}

/// <summary>Reads serial channel descriptors 1-12.</summary>
internal sealed class SerialDescriptorsFirstRequest : PayloadHolder<ChannelTablePayload>
{
    public SerialDescriptorsFirstRequest()
    {
        SetPayload(new ChannelTablePayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)536;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads serial channel descriptors 13-24.</summary>
internal sealed class SerialDescriptorsSecondRequest : PayloadHolder<ChannelTablePayload>
{
    public SerialDescriptorsSecondRequest()
    {
        SetPayload(new ChannelTablePayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)538;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Writes the 10 calculated channel descriptors.</summary>
internal sealed class CalculatedDescriptorsWriteRequest : PayloadHolder<PowerPayload>
{
    public CalculatedDescriptorsWriteRequest()
    {
        SetPayload(new PowerPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)546;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the time service configuration.</summary>
internal sealed class TimeServiceRequest : PayloadHolder<DeviceStatePayload>
{
    public TimeServiceRequest()
    {
        SetPayload(new DeviceStatePayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)507;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Writes the call schedule.</summary>
internal sealed class CallScheduleWriteRequest : PayloadHolder<ConfigPayload>
{
    public CallScheduleWriteRequest()
    {
        SetPayload(new ConfigPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)481;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the RCP hosts.</summary>
internal sealed class RcpDescriptorRequest : PayloadHolder<RcpSource>
{
    public RcpDescriptorRequest()
    {
        SetPayload(new RcpSource());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)483;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the SMTP descriptor.</summary>
internal sealed class SmtpDescriptorRequest : PayloadHolder<SiteInfoPayload>
{
    public SmtpDescriptorRequest()
    {
        SetPayload(new SiteInfoPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)486;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the wiring panel type (one byte).</summary>
internal sealed class WiringPanelRequest : PayloadHolder<BytePayload>
{
    public WiringPanelRequest()
    {
        SetPayload(new BytePayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)495;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads whether PIN and encryption are enabled.</summary>
internal sealed class SecurityStatusRequest : PayloadHolder<SecurityStatusPayload>
{
    public SecurityStatusRequest()
    {
        SetPayload(new SecurityStatusPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)498;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Reads the iPack's GPS position.</summary>
internal sealed class GpsDataRequest : PayloadHolder<GpsSource>
{
    public GpsDataRequest()
    {
        SetPayload(new GpsSource());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)432;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}

/// <summary>Reads one block of the prepared file: the command alone, the offset and size travel in a BlockReadRequest.</summary>
internal sealed class BlockReadResponse : PayloadBase
{
    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)503;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}

/// <summary>Keeps the iPack session alive; no payload either way.</summary>
internal sealed class ModemKeepAliveRequest : PayloadBase
{
    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)511;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.IPACK;
    }
}

/// <summary>
/// Reboot or format status (453), asked on the route the caller names (logger or iPack).
/// </summary>
internal sealed class RebootStatusRequest : PayloadHolder<RebootStatusPayload>
{
    private readonly RouteFlag _route;

    public RebootStatusRequest(RouteFlag route)
    {
        _route = route;
        SetPayload(new RebootStatusPayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return (LegacyCommand)453;
    }

    internal override RouteFlag GetRoute()
    {
        return _route;
    }
}

/// <summary>Offset (u32) and size (u16) of one block of the prepared file to read.</summary>
internal sealed class BlockReadRequest
{
    private readonly uint _offset;
    private readonly ushort _size;

    public BlockReadRequest(uint offset, ushort size)
    {
        _offset = offset;
        _size = size;
    }

    public ushort GetDataSize()
    {
        return _size;
    }

    public byte[] EncodeToBytes()
    {
        return Conversion.UIntToBytes(_offset).Concat(Conversion.UShortToBytes(_size)).ToArray();
    }
}
