/*
 * A SensorListProvider that builds a new SensorList from a number and an enabled flag on each
 * call.
 */
using Belmeto.LoggerApp.SymPro.Data;

namespace Belmeto.LoggerApp.SymPro
{
	internal sealed class SensorListFactory : SensorListProvider
	{
		public SensorListFactory()
		{
		}

		public SensorList CreateSensorList(int number, bool enabled)
		{
			return new SensorList(number, enabled);
		}
	}
}
