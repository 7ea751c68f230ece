/*
 * Extension methods on a log4net ILog write messages at a custom "Relay" level, passing this class
 * as the boundary type so caller location skips these wrappers.
 */
using log4net;
using log4net.Core;
using System;
using System.Reflection;

namespace Belmeto.LoggerApp.Diagnostics
{
    public static class IMessageLoggerExtentions
    {
        /// <summary>
        /// At 50000, between log4net's INFO (40000) and WARN (60000), these messages pass an INFO
        /// threshold but not a WARN one.
        /// </summary>
        private static readonly Level relayLevel = new Level(50000, "Relay");

        public static void Action(this ILog log, string message)
        {
            log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType, relayLevel, message, null);
        }
        public static void Action(this ILog log, LogMessageType message)
        {
            log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType, relayLevel, message, null);
        }
        public static void ActionFormat(this ILog log, string message, params object[] args)
        {
            // Formatting runs before the logger checks its level, and a placeholder index beyond
            // args throws FormatException.
            var msg = string.Format(message, args);
            log.Logger.Log(MethodBase.GetCurrentMethod().DeclaringType, relayLevel, msg, null);
        }
    }
}
