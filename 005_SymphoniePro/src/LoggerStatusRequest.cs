/*
 * Describes a logger status request. It holds an empty Packet created at construction and reports
 * LOGGER_STATUS_REQUEST as its command and LOGGER as its route.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;

internal sealed class LoggerStatusRequest : PayloadHolder<Packet>
{
    internal LoggerStatusRequest()
    {
        SetPayload(new Packet());
    }

    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LOGGER_STATUS_REQUEST;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
