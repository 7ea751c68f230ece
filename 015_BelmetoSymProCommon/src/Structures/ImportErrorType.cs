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
        DuplicateSensorHistoryKeyFound
    }
}
