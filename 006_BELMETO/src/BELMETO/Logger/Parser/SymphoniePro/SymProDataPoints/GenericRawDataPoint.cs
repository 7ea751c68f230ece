/*
 * Raw data point whose samples are unsigned 16-bit counts.
 */
using System;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class GenericRawDataPoint : GenericRawDataPointBase<ushort>
    {
        public GenericRawDataPoint()
        { }
    }
}
