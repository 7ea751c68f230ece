using Belmeto.Logger.Repository.SymphoniePro.Types;

namespace Belmeto.Logger.Export.SymphoniePro.ExportFormatters
{
    /// <summary>
    /// Builds the text of one column heading from its parts, joined by underscores: for a channel
    /// "Ch3_Anem_(80.0)_N_Avg_m/s", for a diagnostic "iPackBatt_Avg_V".
    /// </summary>
    public class ColumnHeaderFormatter
    {
        public string GetColumnHeader(SensorHistory sensorHistory, string typeName, string columnName)
        {
            return "Ch" + sensorHistory.ExportChannel + "_" + typeName + "_" + (sensorHistory.HeightString ?? string.Empty).Trim() + "_" +
                   (sensorHistory.DirectionString ?? string.Empty).Trim() + "_" + columnName + "_" + sensorHistory.UnitsString;
        }

        public string GetColumnHeader(string name, string columnName, string units)
        {
            return name + "_" + columnName + "_" + units;
        }
    }
}
