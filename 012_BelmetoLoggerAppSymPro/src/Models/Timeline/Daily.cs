/*
 * Extends DataPoint with one integer, DataPointPeriodSec, and adds no logic of its own.
 */
using Belmeto.LoggerApp.SymPro.Interfaces;

#nullable enable
namespace Belmeto.LoggerApp.SymPro.Models.Timeline
{
    public class Daily : DataPoint
    {
        #region Constructor
        public Daily()
        {
        }
        #endregion
        #region Properties - Public
        public int DataPointPeriodSec { get; set; }
        #endregion
    }
}
