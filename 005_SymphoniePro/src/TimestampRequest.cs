/*
 * Pairs a fresh TimestampPayload with a fixed legacy command code and the logger route, so the
 * request is complete once it is constructed.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class TimestampRequest : PayloadHolder<TimestampPayload>
{
	public TimestampRequest()
	{
		SetPayload(new TimestampPayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)547;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
