/*
 * Pairs a fresh PackageRangePayload with a fixed legacy command code and the logger route. The
 * payload is set at construction, so callers do not need to supply one.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class PackageRangeSummaryRequest : PayloadHolder<PackageRangePayload>
{
	public PackageRangeSummaryRequest()
	{
		SetPayload(new PackageRangePayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)33;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
