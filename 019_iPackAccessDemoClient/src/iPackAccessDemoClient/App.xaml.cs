/*
 * Reads the process command line into a table of lowercased switches once, then copies the known
 * switches into public static fields that DemoViewModel reads in its constructor to choose the
 * server, port, register block and logging options. "/?" prints usage to the parent console and
 * ends the process before base.OnStartup runs, so no window opens. Text switches come back null
 * when absent. Flag switches come back true when present and null otherwise, never false.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;

using iPackAccessDemoClient.Models;
using static iPackAccessDemoClient.Models.Enums;

namespace iPackAccessDemoClient
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Null when /server was not given; otherwise the raw text after the switch, or an empty
        /// string when the switch had no value.
        /// </summary>
        public static string Server;
        public static string Port;
        /// <summary>
        /// Compared with register block descriptions exactly as typed, because only switch names
        /// are lowercased, not their values.
        /// </summary>
        public static string BlockType;
        public static bool? SaveLog;
        public static bool? StartLogging;
        public static bool? WinDump;
        public static string WinDumpInterface;
        public static bool? AlternateHeaderNaming;

        protected override void OnStartup(StartupEventArgs e)
        {
            // The first access parses the command line; later reads return the same dictionary.
            var switches = CommandSwitches;
            if (switches.ContainsKey("/?"))
            {
                ExecuteHelp();
                Environment.Exit(0);
            }

            Server = SetSwitchString(switches, @"/server");
            Port = SetSwitchString(switches, @"/port");
            BlockType = SetSwitchString(switches, @"/blocktype");
            SaveLog = SetSwitchBool(switches, @"/savelog");
            StartLogging = SetSwitchBool(switches, @"/startlogging");
            // True whenever /windump appears, with or without an interface name after it.
            WinDump = SetSwitchBool(switches, @"/windump");
            if (WinDump != null)
            {
                // The interface name is the value that followed /windump in the parsed table.
                WinDumpInterface = SetSwitchString(switches, @"/windump");
                if (WinDumpInterface == null)
                {
                    Console.WriteLine(@"windump arg set but missing interface (windump will not be started)");
                    WinDump = null;
                }
            }

            // Only presence counts, so this ends up true when /alternateheader is given and false
            // otherwise.
            AlternateHeaderNaming = SetSwitchBool(switches, @"/alternateheader");
            if (AlternateHeaderNaming == null)
            {
                AlternateHeaderNaming = false;
            }

            base.OnStartup(e);
        }

        /// <summary>
        /// Returns the stored value, which is an empty string for a switch given without a value
        /// and null for an absent switch. Callers pass the name lowercased because keys are stored
        /// lowercased.
        /// </summary>
        private string SetSwitchString(Dictionary<string, string> switches, string switchName)
        {
            string server = null;
            if (switches.ContainsKey(switchName))
            {
                switches.TryGetValue(switchName, out server);
            }
            return server;
        }

        /// <summary>
        /// Checks presence only: "/savelog" and "/savelog x" both give true, and an absent switch
        /// gives null rather than false.
        /// </summary>
        private bool? SetSwitchBool(Dictionary<string, string> switches, string switchName)
        {
            bool? savelog = null;
            if (switches.ContainsKey(switchName))
            {
                savelog = true;
            }
            return savelog;
        }

        private void ExecuteHelp()
        {
            try
            {
                var Message = new StringBuilder();
                Message.AppendLine("Renewable BELMETO Systems Modbus Demo App");
                Message.AppendLine("Software Version:\t" + Assembly.GetExecutingAssembly().GetName().Version);
                Message.AppendLine();

                Message.AppendLine("Available arguments:");
                Message.AppendLine("/server [{server}] : Modbus server name or ip address");
                Message.AppendLine("/port [502(default)|{port}] sets port number");

                var types = new List<string>();
                // Lists only blocks of the Symphonie_PRO server type, the same blocks the view
                // model searches when applying /blocktype, and marks the "ALL" block as the
                // default.
                foreach (RegisterBlock block in BlockDefinitions.RegisterBlocks)
                {
                    if (block.ServerType == ModbusServerEnum.Symphonie_PRO)
                    {
                        if (block.Description == "ALL")
                            types.Add("ALL(default)");
                        else
                            types.Add("\"" + block.Description + "\"");
                    }
                }
                Message.AppendLine(@"/blocktype [" + string.Join(@"|", types.ToArray()) + @"] : sets register block type");
                Message.AppendLine("/savelog : turns on save log results to file");
                Message.AppendLine("/startlogging : turns on log results to file");
                Message.AppendLine("/windump [interface]: starts on WinDump.exe {requires pc to installed have required dependencies");
                Message.AppendLine("/alternateheader : use alternate friendlier header naming");
                WriteToConsole(Message.ToString());
            }
            catch (Exception Ex)
            {
                Console.WriteLine(@"Unexpected error: " + Ex.Message);
            }
        }

        /// <summary>
        /// Windows API import. Called with -1 it attaches this GUI process to its parent's console,
        /// so the help text appears in the command window that started the app.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool AttachConsole(int processId);
        public void WriteToConsole(string message)
        {
            // The return value of AttachConsole is ignored.
            AttachConsole(-1);
            Console.WriteLine(message);
        }

        private Dictionary<string, string> _CommandSwitches;

        /// <summary>
        /// Skips argument 0, the executable path. A "/"-prefixed argument becomes a lowercased key.
        /// If the next argument does not start with "/", it becomes the value and is consumed;
        /// otherwise the value is an empty string. A repeated switch keeps its first occurrence,
        /// and bare words that do not follow a switch are ignored. Example: "/Port 503 /savelog
        /// /port 9" gives {"/port": "503", "/savelog": ""}.
        /// </summary>
        public Dictionary<string, string> CommandSwitches
        {
            get
            {
                if (_CommandSwitches == null)
                {
                    _CommandSwitches = new Dictionary<string, string>();

                    var Args = Environment.GetCommandLineArgs();
                    for (var i = 1; i < Args.Length; i++)
                    {
                        if (Args[i].StartsWith(@"/") && !_CommandSwitches.ContainsKey(Args[i].ToLowerInvariant()))
                        {
                            if (Args.Length > (i + 1) && !Args[i + 1].StartsWith(@"/"))
                            {
                                _CommandSwitches.Add(Args[i].ToLowerInvariant(), Args[i + 1]);
                                // Moves past the consumed value so it is not examined as a switch.
                                i++;
                            }
                            else
                            {
                                _CommandSwitches.Add(Args[i].ToLowerInvariant(), String.Empty);
                            }
                        }
                    }
                }

                return _CommandSwitches;
            }
        }
    }
}
