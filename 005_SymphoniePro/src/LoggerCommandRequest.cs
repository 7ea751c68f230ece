/*
 * Describes a logger command request. It holds a BytePayload created at construction and reports
 * LOGGER_COMMAND_REQUEST as its command and LOGGER as its route.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands;

internal sealed class LoggerCommandRequest : PayloadHolder<BytePayload>
{
    public LoggerCommandRequest()
    {
        SetPayload(new BytePayload());
    }

    internal override LegacyCommand GetCommand()
    {
        return LegacyCommand.LOGGER_COMMAND_REQUEST;
    }

    internal override RouteFlag GetRoute()
    {
        return RouteFlag.LOGGER;
    }
}
