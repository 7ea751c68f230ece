/*
 * Declares a log that adds timestamped text entries and returns them per device type.
 */
using System;

namespace Belmeto.LoggerApp.SymPro.Interfaces
{
    public interface IConnectionLog
    {
        void Add(Models.ConnectionLog.DeviceType deviceType, DateTime dateTime, string entry);

        string GetLog(Models.ConnectionLog.DeviceType deviceType);
    }
}
