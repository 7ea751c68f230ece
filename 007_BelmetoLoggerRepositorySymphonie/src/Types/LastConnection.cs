/*
 * Holds the most recent connection details recorded for one site: the time; the logger firmware,
 * serial number and model; the iPack firmware, serial number and model; battery; and signal
 * strength. Every value but SiteNumber is nullable, so a field can show that nothing was recorded
 * instead of reading as zero.
 */
using System;

namespace Belmeto.Logger.Repository.SymphoniePro.Types
{
    public class LastConnection
    {
        /// <summary>
        /// The only non-nullable field; reads as 0 until set.
        /// </summary>
        private int _SiteNumber;
        private DateTime? _LastConnectionTime;
        private int? _LastLoggerFirmware;
        private int? _LastLoggerSerialNumber;
        private int? _LastLoggerModel;
        private int? _LastiPackFirmware;
        private int? _LastiPackSerialNumber;
        private int? _LastiPackModel;
        /// <summary>
        /// Stored as short?, so its range is -32768 to 32767, narrower than the int? used for the
        /// other readings.
        /// </summary>
        private short? _LastBatteryTenths;
        private int? _LastSignalStrength;

        #region Member methods

        /// <summary>
        /// Leaves every nullable field null and SiteNumber at 0.
        /// </summary>
        public LastConnection()
        {

        }

        
        public int SiteNumber
        {
            get { return _SiteNumber; }
            set { _SiteNumber = value; }
        }

        /// <summary>
        /// Null when no connection time has been stored. Reading Value without checking HasValue
        /// throws InvalidOperationException in that case.
        /// </summary>
        public DateTime? LastConnectionTime
        {
            get { return _LastConnectionTime; }
            set { _LastConnectionTime = value; }
        }

        public int? LastLoggerFirmware
        {
            get { return _LastLoggerFirmware; }
            set { _LastLoggerFirmware = value; }
        }

        public int? LastLoggerSerialNumber
        {
            get { return _LastLoggerSerialNumber; }
            set { _LastLoggerSerialNumber = value; }
        }

        public int? LastLoggerModel
        {
            get { return _LastLoggerModel; }
            set { _LastLoggerModel = value; }
        }

        public int? LastiPackFirmware
        {
            get { return _LastiPackFirmware; }
            set { _LastiPackFirmware = value; }
        }

        public int? LastiPackSerialNumber
        {
            get { return _LastiPackSerialNumber; }
            set { _LastiPackSerialNumber = value; }
        }

        public int? LastiPackModel
        {
            get { return _LastiPackModel; }
            set { _LastiPackModel = value; }
        }

        public short? LastBatteryTenths
        {
            get { return _LastBatteryTenths; }
            set { _LastBatteryTenths = value; }
        }

        public int? LastSignalStrength
        {
            get { return _LastSignalStrength; }
            set { _LastSignalStrength = value; }
        }

        #endregion
    }
}
