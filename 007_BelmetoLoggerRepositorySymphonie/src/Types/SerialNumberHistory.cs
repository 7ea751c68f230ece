/*
 * Records a serial number with its own ID and the time of the change, as plain properties over
 * private fields.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    [SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes", Justification = "NOTE TO FUTURE:  we put them in a folder anyway.")]
    public class SerialNumberHistory
    {
        #region Variables

        int _serialNumberID;
        int _serialNumber;

        DateTime _timeStamp;

        #endregion Variables Variables

        public SerialNumberHistory()
        {
            // Sets 0 explicitly, the same value the int field would default to. SerialNumberID and
            // TimeStamp keep their defaults, 0 and DateTime.MinValue.
            SerialNumber = 0;
        }

        public int SerialNumberID
        {
            get { return _serialNumberID; }
            set { _serialNumberID = value; }
        }

        public int SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// Indicate the time at which this changed took place.
        /// </summary>
        public DateTime TimeStamp
        {
            get { return _timeStamp; }
            set { _timeStamp = value; }
        }
    }
}
