using System;
using Belmeto.SymProCommon;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    public static class SingleInstance
    {
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Including the assembly GUID gives every instance of this assembly the same message ID,
        /// distinct from other programs' messages.
        /// </summary>
        public static readonly int WM_SHOWFIRSTINSTANCE =
                   RegisterWindowMessage("WM_SHOWFIRSTINSTANCE|" + Utilities.AssemblyGuid);
        /// <summary>
        /// The Global\ prefix makes the mutex one per machine, so instances in other sessions also
        /// count as second instances.
        /// </summary>
        private static System.Threading.Mutex mutex = new System.Threading.Mutex(
                    false,
                    @"Global\" + Utilities.AssemblyGuid
                    );

        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern int RegisterWindowMessage(string message);
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr wParam, ref App.CopyDataStruct lParam);
        [System.Runtime.InteropServices.DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);
        //HWND_BROADCAST : 0xffff == 65535

        public static bool Start()
        {
            // A zero timeout returns at once; true means this process now owns the mutex and is
            // the first instance.
            return mutex.WaitOne(0, false);
        }

        public static void Stop()
        {
            // ReleaseMutex throws unless the calling thread owns the mutex, so call this only
            // after Start returned true on that thread.
            mutex.ReleaseMutex();
        }

        public static void ShowFirstInstance()
        {
            // The broadcast goes to every top-level window; only windows that handle the
            // registered message react.
            PostMessage(
                (IntPtr)HWND_BROADCAST,
                WM_SHOWFIRSTINSTANCE,
                IntPtr.Zero,
                IntPtr.Zero);
        }

        /// <summary>
        /// This function is for passing command-line parameters (or file-open)
        /// messages from a second instance of an application to the first already
        /// running instance. The messages are sent with
        /// the SendMessage call rather than the PostMessage call. SendMessage waits
        /// for the remote application to return before continuing on with the next
        /// program statement, whereas PostMessage is a "fire and forget" call which does
        /// not wait for a response from the message target. We need the more formalized
        /// messaging in the sender to make sure the message got delivered, otherwise, that
        /// second process may end before the message is delivered.
        /// </summary>
        /// <param name="filename">The filename to have the first instance of this
        /// application open</param>
        public static void PassFilenameToFirstInstance(string filename)
        {
            System.Diagnostics.Process currentProcess =
                System.Diagnostics.Process.GetCurrentProcess();
            System.Diagnostics.Process[] processes =
                System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName);
            // Matching is by process name, so every other process with this name is sent the
            // filename, not just one.
            if (processes.Length > 1)
            {
                foreach (System.Diagnostics.Process process in processes)
                {
                    if (process.Id != currentProcess.Id)
                    {
                        App.CopyDataStruct cds = new App.CopyDataStruct();
                        cds.DwData = new IntPtr((int)App.CopyDataCommands.PassCMDLineArg);
                        // CbData counts characters plus the terminator, e.g. "a.csv" gives 6.
                        cds.CbData = filename.Length + 1; // One extra byte for the \0 character
                        cds.LpData = filename;
                        // SendMessage blocks until the receiving window has handled the message.
                        SendMessage(
                            process.MainWindowHandle,
                            (uint)App.WindowsMessages.WM_COPYDATA,
                            IntPtr.Zero,
                            ref cds);
                    }
                }
            }
        }
    }
}
