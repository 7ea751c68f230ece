namespace Belmeto.Logger.Repository.SymphoniePro
{
    /// <summary>
    /// Unit, data type and direction names that SensorHistory shows; the resource table behind them
    /// is not in the repository, so each answers the text its name gives.
    /// </summary>
    internal static class BelmetoStrings
    {
        internal static string Generic_MeterPerSecond => "m/s";
        internal static string SensorHistory_Revolutions => "rev";
        internal static string SensorHistory_Anemometer => "Anemometer";
        internal static string SensorHistory_Totalizer => "Totalizer";
        internal static string SensorHistory_Vane => "Vane";
        internal static string SensorHistory_VaneWithStandardDeviation => "Vane with SD";
        internal static string SensorHistory_RangeCheckStatus => "Range Check Status";
        internal static string SensorHistory_Temperature => "Temperature";
        internal static string SensorHistory_Humidity => "Humidity";
        internal static string SensorHistory_Pressure => "Pressure";
        internal static string SensorHistory_HeaterStatus => "Heater Status";
        internal static string SensorHistory_Intensity => "Intensity";
        internal static string SensorHistory_Other => "Other";
        internal static string SensorHistory_Unknown => "Unknown";
        internal static string SensorHistory_North => "N";
        internal static string SensorHistory_NorthNorthEast => "NNE";
        internal static string SensorHistory_NorthEast => "NE";
        internal static string SensorHistory_EastNortheast => "ENE";
        internal static string SensorHistory_East => "E";
        internal static string SensorHistory_EastSoutheast => "ESE";
        internal static string SensorHistory_SouthEast => "SE";
        internal static string SensorHistory_SouthSoutheast => "SSE";
        internal static string SensorHistory_South => "S";
        internal static string SensorHistory_SouthSouthWest => "SSW";
        internal static string SensorHistory_SouthWest => "SW";
        internal static string SensorHistory_WestSouthwest => "WSW";
        internal static string SensorHistory_West => "W";
        internal static string SensorHistory_WestNorthwest => "WNW";
        internal static string SensorHistory_NorthWest => "NW";
        internal static string SensorHistory_NorthNorthWest => "NNW";
    }

    /// <summary>
    /// Separator of the export column headers that DataPoint builds.
    /// </summary>
    internal static class mcst
    {
        internal const string Comma = ",";
    }
}
