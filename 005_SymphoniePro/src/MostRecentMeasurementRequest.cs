/*
 * Pairs a fresh MostRecentMeasurementPayload with a fixed legacy command code and the logger
 * route. Sending code can ask the holder for the payload, command and route without any extra
 * setup.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed class MostRecentMeasurementRequest : PayloadHolder<MostRecentMeasurementPayload>
{
	public MostRecentMeasurementRequest()
	{
		SetPayload(new MostRecentMeasurementPayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)396;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
