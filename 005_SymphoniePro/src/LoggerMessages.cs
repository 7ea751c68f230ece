/*
 * Defines the command messages sent to the device. PayloadBase gives each message its legacy
 * command code and route. PayloadHolder adds storage for one typed payload. Each sealed message
 * class fixes the command, the route and the payload type, and its constructor installs a fresh
 * empty payload, so GetPayload returns an object ready to fill. All messages route to LOGGER
 * except the label command, which routes to IPACK.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using FlitCommands = Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;

/// <summary> Base of all command messages </summary>
internal abstract class PayloadBase
{
  protected PayloadBase()
  {
  }

  /// <summary>
  /// Each concrete message returns one fixed command code, tying the message class to one command.
  /// </summary>
  internal abstract FlitCommands.LegacyCommand GetCommand();

  internal abstract RouteFlag GetRoute();
}

/// <summary> Command message carrying a payload </summary>
internal abstract class PayloadHolder<TPayload> : PayloadBase where TPayload : new()
{
  /// <summary>
  /// The field starts at its default until SetPayload runs; each message constructor here sets it.
  /// </summary>
  private TPayload payload;

  protected PayloadHolder()
  {
  }

  public TPayload GetPayload()
  {
    return payload;
  }

  /// <summary>
  /// Replaces the stored payload outright; GetPayload afterwards returns whatever was last set.
  /// </summary>
  public void SetPayload(TPayload value)
  {
    payload = value;
  }
}

/// <summary>
/// Carries the ChannelPayload that ChannelDescriptorExtensions reads from and builds.
/// </summary>
internal sealed class Command529LoggerMessage : PayloadHolder<ChannelPayload>
{
  public Command529LoggerMessage()
  {
    SetPayload(new ChannelPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.Channels;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}

/// <summary>
/// Carries the ten-row payload that RatePayloadMapper reads and writes for calculated channel
/// rates.
/// </summary>
internal sealed class Command412LoggerMessage : PayloadHolder<ChannelDescriptorPayload>
{
  public Command412LoggerMessage()
  {
    SetPayload(new ChannelDescriptorPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.ChannelDescriptors;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}

internal sealed class Command543LoggerMessage : PayloadHolder<TenEntryPayload>
{
  public Command543LoggerMessage()
  {
    SetPayload(new TenEntryPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.CalculatedChannelRates;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}

/// <summary>
/// Serial channel rates use a 24-entry payload, matching the 24 serial samples in the most recent
/// measurement.
/// </summary>
internal sealed class Command534LoggerMessage : PayloadHolder<TwentyFourEntryPayload>
{
  public Command534LoggerMessage()
  {
    SetPayload(new TwentyFourEntryPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.SerialChannelRates;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}

/// <summary>
/// Carries the sensor group payload that RatesPayloadMapper builds and parses.
/// </summary>
internal sealed class Command394LoggerMessage : PayloadHolder<SensorGroupPayload>
{
  public Command394LoggerMessage()
  {
    SetPayload(new SensorGroupPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.ChannelRates;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}

/// <summary>
/// Only this message routes to IPACK instead of LOGGER.
/// </summary>
internal sealed class Command471IPackMessage : PayloadHolder<LabelPayload>
{
  public Command471IPackMessage()
  {
    SetPayload(new LabelPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.Label;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.IPACK;
  }
}

internal sealed class Command497LoggerMessage : PayloadHolder<DeviceRecordPayload>
{
  public Command497LoggerMessage()
  {
    SetPayload(new DeviceRecordPayload());
  }

  internal override FlitCommands.LegacyCommand GetCommand()
  {
    return FlitCommands.LegacyCommand.DeviceRecord;
  }

  internal override RouteFlag GetRoute()
  {
    return RouteFlag.LOGGER;
  }
}
