/*
 * Pairs a fresh ModbusPayload with a fixed legacy command code. Unlike the logger-routed requests,
 * this one is sent on the IPACK route.
 */
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

internal sealed class ModbusDescriptorRequest : PayloadHolder<ModbusPayload>
{
	public ModbusDescriptorRequest()
	{
		SetPayload(new ModbusPayload());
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
