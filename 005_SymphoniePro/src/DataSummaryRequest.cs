/*
 * Pairs a fresh DataSummaryPayload with a fixed legacy command code and the logger route, so the
 * request is complete once it is constructed.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class DataSummaryRequest : PayloadHolder<DataSummaryPayload>
{
	public DataSummaryRequest()
	{
		SetPayload(new DataSummaryPayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)34;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
