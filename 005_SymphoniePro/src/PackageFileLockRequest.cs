/*
 * Pairs a fresh PackageFileLockPayload with a fixed legacy command code and the logger route. The
 * constructor sets the payload, so callers do not need to supply one.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class PackageFileLockRequest : PayloadHolder<PackageFileLockPayload>
{
	public PackageFileLockRequest()
	{
		SetPayload(new PackageFileLockPayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)515;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
