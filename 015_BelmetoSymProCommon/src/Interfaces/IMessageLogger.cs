/*
 * Declares logging at exception, error, warning, info, action and debug levels; each text level
 * has one overload taking just a message and one also taking a site number.
 */
using System;

namespace Belmeto.SymProCommon.Interfaces
{
    public interface IMessageLogger
    {
        void LogException(Exception exception);
        void LogError(string message);
        void LogError(uint siteNumber, string message);
        void LogWarningMessage(string message);
        void LogWarningMessage(uint siteNumber, string message);
        void LogInfoMessage(string message);
        void LogInfoMessage(uint siteNumber, string message);
        void LogActionMessage(string message);
        void LogActionMessage(uint siteNumber, string message);
        void LogDebugMessage(string message);
        void LogDebugMessage(uint siteNumber, string message);
    }
}
