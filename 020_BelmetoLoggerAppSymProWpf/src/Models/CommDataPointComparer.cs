/*
 * Orders remote-communication data points by timestamp and breaks timestamp ties by duration in
 * seconds.
 */
using System;
using Belmeto.Logger.Repository.SymphoniePro.Types;
using System.Collections.Generic;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    public class CommDataPointComparer : IComparer<DataPointsSVRemoteComm>
    {
        public int Compare(DataPointsSVRemoteComm x, DataPointsSVRemoteComm y)
        {
            // A null on either side throws ArgumentException instead of being ordered.
            if (x == null || y == null)
                throw new ArgumentException("Unable to compare null items.");

            // Sort by timestamp
            int compareValue = x.TimeStamp.CompareTo(y.TimeStamp);
            
            if (compareValue == 0)
            {
                compareValue = x.DurationInSec.CompareTo(y.DurationInSec);

                // Items equal on both keys are never reported as equal: x is always placed after
                // y.
                if (compareValue == 0)
                    return 1;

                return compareValue;
            }
            else
            {
                return compareValue; // Time Stamps are different so sort it correctly 
            }
        }
    }
}
