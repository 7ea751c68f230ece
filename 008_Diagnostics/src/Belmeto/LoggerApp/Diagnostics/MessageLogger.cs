using System.Globalization;
using System.ComponentModel;
using System;

using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Util;

using Belmeto.SymProCommon;
using Belmeto.SymProCommon.Interfaces;
using LL  = Belmeto.LoggerApp.Diagnostics.MessageLoggerExtentionMethods;

namespace Belmeto.LoggerApp.Diagnostics
{
    /// <summary>
    /// Enum list with all types of logging used in the system
    /// </summary>
    public enum MessageLogMode
    {
        /// <summary>
        /// Logs user related messages
        /// </summary>
        [Description("User")]
        USER = 0,
        
                /// <summary>
        /// Logs automation related messages
        /// </summary>
        [Description("Autonomous")]
        AUTONOMOUS,
        /// <summary>
        /// Logs internal messages
        /// </summary>
        [Description("Internal")]
        INTERNAL,        
        /// <summary>
        /// Logs communication messages
        /// </summary>
        [Description("Communication")]
        COMMUNICATION,
        /// <summary>
        /// Logs iPack messages
        /// </summary>
        [Description("iPack")]
        IPACK,
        /// <summary>
        /// Logs Automation messages
        /// </summary>
        [Description("Automation")]
        AUTOMATION,
        // Names 012 uses that the list above lacks.
        File,
        Database,
        EndOfFlowReport,
        Detailed,
        Default,
        Off,
        Memory,

        // Names the main program (020) uses.
        ConsoleOnly,
        LogToEventViewer,
        Logger,
        NonImportExportFiles,
        None,
        Output,
        Silent,
        Slow,
        TestRun,
    }

    /// <summary>
    /// Log message with an optional site number
    /// </summary>
    public class LogMessageType
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="msg"></param>
        public LogMessageType(string msg)
        {
            SiteNumber = null;
            Message    = msg;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="siteNumber">Site Number</param>
        /// <param name="msg">Message to log in file</param>
        public LogMessageType(int siteNumber, string msg)
        {
            SiteNumber = siteNumber;
            Message    = msg;
        }

        /// <summary>
        /// Override ToString to handle message logging
        /// </summary>
        /// <returns>Message formatted to string</returns>
        public override string ToString()
        {
            return Message;
        }

        /// <summary>
        /// Get or set the Site Number
        /// </summary>
        public int? SiteNumber { get; set; }

        /// <summary>
        /// Get or set the Message
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// Handle all messages logged to the logger system
    /// </summary>
    public class MessageLogger : IMessageLogger
    {
        private ILog _log;

        /// <summary>
        /// Setup Machine Name Property
        /// </summary>
        static MessageLogger()
        {
            // Sets a global log4net context property once per process, so every logger can add the
            // machine name to its entries.
            GlobalContext.Properties[StringDecoder.DecryptString(1308482675)]       = Environment.MachineName;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logClass"><see cref="Type"/> The class type</param>
        public MessageLogger(Type logClass)
        {
            _log = LogManager.GetLogger(string.Format( StringDecoder.DecryptString(1308482680), logClass));
        }

        /// <summary>
        /// Constructor for the default log
        /// </summary>
        public MessageLogger() : this(MessageLogMode.Default)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="logMode"><see cref="MessageLogMode"/> Log Message Mode</param>
        public MessageLogger(MessageLogMode logMode)
        {
            _log    = LogManager.GetLogger(logMode.Description());            
        }

        /// <summary>
        /// Logs any exception
        /// </summary>
        /// <param name="exception">The exception to log</param>
        public void LogException(Exception exception)
        {
            // A null exception is skipped without logging anything.
            if ((_log.IsErrorEnabled) && (exception != null))
            { _log.Error( string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), exception.Message), exception); }
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="message">Message to log in file</param>
        public void LogError(string message)
        {
            if (_log.IsErrorEnabled)
            { _log.Error(string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message)); }
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="siteNumber">Indicates the site number the message is referenced to</param>
        /// <param name="message">Message to log in file</param>
        public void LogError(uint siteNumber, string message)
        {
            // The site number is cast from uint to int, so values above int.MaxValue wrap to
            // negative numbers.
            if (_log.IsErrorEnabled)
            { _log.Error(new LogMessageType((int)siteNumber, string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message))); }
        }

        /// <summary>
        /// Logs a simple warning message
        /// </summary>
        /// <param name="message">Message to log in file</param>
        public void LogWarningMessage(string message)
        {
            if (_log.IsWarnEnabled)
            { _log.Warn(string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message)); }
        }

        /// <summary>
        /// Logs a simple warning message
        /// </summary>
        /// <param name="siteNumber">Indicates the site number the message is referenced to</param>
        /// <param name="message">Message to log in file</param>
        public void LogWarningMessage(uint siteNumber, string message)
        {
            if (_log.IsWarnEnabled)
            { _log.Warn(new LogMessageType((int)siteNumber, string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message))); }
        }

        /// <summary>
        /// Logs a informative message
        /// </summary>
        /// <param name="message">Message to log in file</param>
        public void LogInfoMessage(string message)
        {
            if (_log.IsInfoEnabled)
            { _log.Info(string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message)); }
        }

        /// <summary>
        /// Logs a informative message
        /// </summary>
        /// <param name="siteNumber">Indicates the site number the message is referenced to</param>
        /// <param name="message">Message to log in file</param>
        public void LogInfoMessage(uint siteNumber, string message)
        {
            if (_log.IsInfoEnabled)
            { _log.Info(new LogMessageType((int)siteNumber, string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message))); }
        }

        /// <summary>
        /// Logs a programmer friendly action message
        /// </summary>
        /// <param name="message">Message to log in file</param>
        public void LogActionMessage(string message)
        {
            // Action messages are gated on IsInfoEnabled because log4net has no check for the
            // custom level. If the threshold sits between info and the action level, Action may
            // still be dropped by the logger.
            if (_log.IsInfoEnabled)
            { _log.Action(string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message)); }
        }

        /// <summary>
        /// Logs a programmer friendly action message
        /// </summary>
        /// <param name="siteNumber">Indicates the site number the message is referenced to</param>
        /// <param name="message">Message to log in file</param>
        public void LogActionMessage(uint siteNumber, string message)
        {
            if (_log.IsInfoEnabled)
            { _log.Action(new LogMessageType((int)siteNumber, string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message))); }
        }

        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name="message">Message to log in file</param>
        public void LogDebugMessage(string message)
        {
            if (_log.IsDebugEnabled)
            { _log.Debug(string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message)); }
        }

        /// <summary>
        /// Logs a debug message
        /// </summary>
        /// <param name="siteNumber">Indicates the site number the message is referenced to</param>
        /// <param name="message">Message to log in file</param>
        public void LogDebugMessage(uint siteNumber, string message)
        {
            if (_log.IsDebugEnabled)
            { _log.Debug(new LogMessageType((int)siteNumber, string.Format(CultureInfo.InvariantCulture, StringDecoder.DecryptString(1308482670), message))); }
        }
    }

    /// <summary>
    /// Extends the log4net logger with an action level
    /// </summary>
    public static class MessageLoggerExtentionMethods
    {
        /// <summary>
        /// Level 50000 sits between log4net's Info (40000) and Warn (60000).
        /// </summary>
        private readonly static Level LOG_ACTION_LEVEL = new Level(50000, StringDecoder.DecryptString(1308482643));
    }
}
