namespace Belmeto.Logger.Communication.SymphoniePro
{
  using System;
  using System.Globalization;
  using System.IO;

  using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;
  using SymProCommon;

  public class CommandExecuteLog
  {
    public static bool LoggingEnabled = false;
    private static object writeLock = new object();
    private static string logFilePrefix = "SymphonieProLog";
    private static string logFilePath = string.Empty;
    private static string logFullFilePath = string.Empty;
    private static bool useIso8601Dates = false;

    public static void AlterLoggingDefaults(string logPath, string logFilePrefix, bool useIso8601)
    {
      logFilePath = logPath;
      CommandExecuteLog.logFilePrefix = logFilePrefix;
      useIso8601Dates = useIso8601;
      // The file name takes today's date once, here; a logger running past midnight keeps writing
      // to the same file until this is called again.
      logFullFilePath = Path.Combine(logFilePath, $"{logFilePrefix}_{DateTime.Now.ToString("yyyyMMdd")}.csv");
    }

    /// <summary>Stopwatch reset to 0 before call and stopped as soon as command exits.</summary>
    private MicroStopwatch stopwatch;

    /// <summary>Stopwatch elapsed time at point when command entered in.</summary>
    private long stopwatchTimeAtBegin;

    /// <summary>Error code of the command.</summary>
    private uint exitErrorCode;
    private readonly bool exitCommand;

    /// <summary>Payload of the received data.</summary>
    private readonly string returnedPayload;

    /// <summary>Name of the command.</summary>
    private readonly string command;

    /// <summary>Constructor for setting up a logging instance.</summary>
    internal CommandExecuteLog(uint initialErrorCode, string command, bool exit, string returnedPayload, string logDirectory)
    {
      // Only the first instance sets the path, so logDirectory is ignored once a path exists,
      // whether set here or through AlterLoggingDefaults.
      if (string.IsNullOrWhiteSpace(logFullFilePath))
      {
        logFullFilePath = Path.Combine(logDirectory, $"{logFilePrefix}_{DateTime.Now.ToString("yyyyMMdd")}.csv");
      }

      this.Error = initialErrorCode;
      this.exitCommand = exit;
      this.command = command;
      this.returnedPayload = returnedPayload;

      // Timing starts at construction, so entry time measures the delay before CaptureElapsed,
      // e.g. 3 ms.
      this.stopwatch = new MicroStopwatch();
      this.stopwatch.Start();
    }

    /// <summary>Marker method to set the time at command entry.</summary>
    internal void CaptureElapsed()
    {
      // If this is never called, entry time stays 0 and elapsed equals exit time.
      this.stopwatchTimeAtBegin = this.stopwatch.ElapsedMilliseconds;
    }

    /// <summary>Marker method to capture time at exit.</summary>
    internal void WriteLogEntry(int? error, uint resultError)
    {
      // Stopping first freezes ElapsedMilliseconds, so elapsed and exit columns below read the
      // same instant, e.g. entry 3, exit 15, elapsed 12.
      this.stopwatch.Stop();

      var dt = DateTime.Now;
      // Both formats use a 12-hour clock without AM/PM, so morning and afternoon rows can read
      // alike.
      var dateTime = dt.ToString(useIso8601Dates ? "yyyy-MM-dd hh:mm:ss.fffK" : "yyyy-MM-dd: hh:mm:ss.fff");
      // A zero result leaves the last column empty; only the low 16 bits are used for the name
      // lookup.
      var resultCode = resultError != 0 ? $"0x{resultError:X} {Constants.ErrorCodes.GetName((ushort)resultError)}" : string.Empty;

      // The order must match the header in CheckLogCreated; payload text is written unescaped, so
      // a semicolon in it adds a column.
      string[] values = {
        dateTime,
        error.ToString(),
        this.Command,
        this.ExitCommand ? "E" : "F",
        this.ReturnedPayload,
        this.TimeCommandEnter.ToString(CultureInfo.InvariantCulture),
        this.TimeCommandElapsed.ToString(CultureInfo.InvariantCulture),
        this.TimeCommandExit.ToString(CultureInfo.InvariantCulture),
        resultCode
      };

      // The row is built even when logging is off.
      var builtLogEntry = string.Join(";", values);

      if (LoggingEnabled)
      {
        // The lock keeps header creation and appends from interleaving across threads in this
        // process.
        lock (writeLock)
        {
          // If log file doesn't exist then create it and write header...
          CheckLogCreated();

          using (var tw = File.AppendText(logFullFilePath))
          {
            tw.WriteLine(builtLogEntry);
          }
        }
      }
    }

    private uint Error
    {
      get
      {
        return this.exitErrorCode;
      }

      set
      {
        this.exitErrorCode = value;
      }
    }

    private bool ExitCommand
    {
      get
      {
        return this.exitCommand;
      }
    }

    private string ReturnedPayload
    {
      get
      {
        return this.returnedPayload;
      }
    }

    private string Command
    {
      get
      {
        return this.command;
      }
    }

    private static void CheckLogCreated()
    {
      if (!File.Exists(logFullFilePath))
      {
        // Written only when the file is missing, so a file created elsewhere gets no header.
        string[] values = { "Date and time", "Result of call", "Command name", "Exit", "Payload returned", "Entry time (ms)", "Elapsed (ms)", "Exit time (ms)", "Error Code" };

        using (var tw = new StreamWriter(logFullFilePath))
        {
          tw.WriteLine(string.Join(";", values));
        }
      }
    }

    /// <summary>Captured marker value of the time when command entered its method.</summary>
    private long TimeCommandEnter
    {
      get
      {
        return this.stopwatchTimeAtBegin;
      }
    }

    /// <summary>Time of execution calculated as the time when method exited minus the time
    /// value of time entry.</summary>
    private long TimeCommandElapsed
    {
      get
      {
        return this.stopwatch.ElapsedMilliseconds - this.stopwatchTimeAtBegin;
      }
    }

    /// <summary>Derived method to return the current stopwatch time value.</summary>
    private long TimeCommandExit
    {
      get { return this.stopwatch.ElapsedMilliseconds; }
    }
  }
}
