using Belmeto.Common;

namespace Belmeto.SymProCommon.Structures
{
    /// <summary>
    /// These members take the implicit values 0 to 3 in declared order.
    /// </summary>
    public enum ImportErrorType
    {
        DuplicateDataPoint,
        DuplicateDataPointsFound,
        ImportPackageInvalidDateMessage,
        DuplicateSensorHistoryKeyFound,
        // Names the import (013) raises: a timestamp held by several data points, and a sensor
        // history already stored for the channel and time.
        T1DuplicateTimestamp = DuplicateDataPointsFound,
        DuplicateSensorHistory = DuplicateSensorHistoryKeyFound,
        // Names 012 uses that the list above lacks.
        AddingSite,
        Analytics,
        InvalidImport
    }
}
