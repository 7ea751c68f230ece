/*
 * Holds one SensorHistory, set by the constructor and replaceable afterward through its public
 * property.
 */
using Belmeto.Logger.Repository.SymphoniePro;
using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro
{
    public class SampleDataPoint
    {
        public SampleDataPoint(SensorHistory sh)
        {
            SensorHistory = sh;
        }

        public SensorHistory SensorHistory { get; set; }
    }
}
