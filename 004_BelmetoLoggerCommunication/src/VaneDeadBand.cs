/*
 * Serializable pair of east and west side values, both defaulting to 0.
 */
using System;

namespace Belmeto.Logger.Communication
{
    [Serializable]
    public class VaneDeadBand
    {
        public VaneDeadBand()
        {}

        public double EastSide { get; set; }
        public double WestSide { get; set; }
    }
}
