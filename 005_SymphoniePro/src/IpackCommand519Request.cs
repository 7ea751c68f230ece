using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

/// <summary>
/// Sends command 519, routed to IPACK rather than the logger.
/// </summary>
internal sealed class IpackCommand519Request : PayloadHolder<IpackCommand519Payload>
{
	public IpackCommand519Request()
	{
		SetPayload(new IpackCommand519Payload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)519;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.IPACK;
	}
}
