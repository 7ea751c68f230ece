/*
 * Pairs a fresh HardwareTargetPayload with a fixed legacy command code and the logger route, so
 * the sending code can get the payload, command and destination from this request.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class MfgInfoRequest : PayloadHolder<HardwareTargetPayload>
{
	public MfgInfoRequest()
	{
		SetPayload(new HardwareTargetPayload());
	}

	internal override Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand GetCommand()
	{
		return (Belmeto.Logger.Communication.SymphoniePro.Constants.FlitCommands.LegacyCommand)155;
	}

	internal override RouteFlag GetRoute()
	{
		return RouteFlag.LOGGER;
	}
}
