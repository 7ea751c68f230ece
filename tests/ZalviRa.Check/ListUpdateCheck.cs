using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZalviRa;

namespace Belmeto.Tests.ZalviRa
{
    /// <summary>
    /// Runs the tray monitor's form against the logger stand-in (started here as a process on a
    /// free port): the start lists the stand-in's connection, Refresh shows a connection the
    /// stand-in gained since, and Exit closes only after Yes in its confirmation.
    /// </summary>
    public static class ListUpdateCheck
    {
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        private static int passed;
        private static int failed;

        private static string answeredCaption;

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Open(string device, ref uint handle);

        [DllImport("BELMETOCom.dll", CharSet = CharSet.Unicode)]
        private static extern uint nrgcom_Close(uint handle);

        [STAThread]
        public static int Main(string[] args)
        {
            int port = FreePort();
            Environment.SetEnvironmentVariable("BELMETO_LOGGER_PORT", port.ToString());
            Process standIn = Process.Start(new ProcessStartInfo("dotnet", "\"" + args[0] + "\" " + port)
            {
                UseShellExecute = false,
                RedirectStandardInput = true
            });
            try
            {
                WaitForListener(port);
                WelvaVex form = new WelvaVex();
                System.Windows.Forms.Timer start = new System.Windows.Forms.Timer { Interval = 2000 };
                start.Tick += (s, e) =>
                {
                    start.Enabled = false;
                    Run(form);
                };
                start.Enabled = true;
                Application.Run(form);
                Check("Yes in the exit confirmation closes the monitor", form.IsDisposed);
            }
            catch (Exception ex)
            {
                Check("no exception: " + ex, false);
            }
            finally
            {
                standIn.Kill();
            }
            Console.WriteLine(passed + " passed, " + failed + " failed");
            return failed == 0 ? 0 : 1;
        }

        private static void Run(WelvaVex form)
        {
            DataGridView grid = (DataGridView)typeof(WelvaVex).GetField("ConnectGrid", Private).GetValue(form);

            // The start (HideTimer) hid the form into the tray and listed the stand-in's USB
            // connection with the equipment it reports (stand-in LoggerState defaults).
            Check("start hides the form into the tray", !form.Visible);
            Check("start lists one connection", grid.Rows.Count == 1);
            if (grid.Rows.Count == 1)
            {
                DataGridViewCellCollection cells = grid.Rows[0].Cells;
                Check("row shows site 4711 'Standin Hill', logger 820123, USB#1 (id 1)",
                    Equals(cells[0].Value, 4711u) && Equals(cells[1].Value, "Standin Hill") && Equals(cells[2].Value, 820123u)
                    && Equals(cells[6].Value, "USB") && Equals(cells[8].Value, 1u) && Equals(cells[9].Value, "USB#1"));
            }

            // The stand-in gains an outgoing TCP connection; Refresh lists it too.
            uint handle = 0;
            uint opened = nrgcom_Open("127.0.0.1:47999", ref handle);
            nrgcom_Close(handle);
            Invoke(form, "UpdateBtn_Click");
            Check("Refresh lists the new connection", opened == 0 && grid.Rows.Count == 2 && Equals(grid.Rows[1].Cells[9].Value, "TCPOUT#101")
                && Equals(grid.Rows[1].Cells[6].Value, "TCP/IP out") && Equals(grid.Rows[1].Cells[0].Value, 4711u));

            // Exit asks first: No keeps the monitor, Yes closes it (Application.Run returns).
            Answer("No");
            Invoke(form, "ExitItem_Click");
            Check("Exit asks for confirmation", answeredCaption == "Renewable BELMETO Systems MetLink Monitor");
            Check("No keeps the monitor running", !form.IsDisposed);
            Answer("Yes");
            Invoke(form, "ExitItem_Click");
        }

        /// <summary>
        /// Answers the next message box with the given button (a timer that ticks inside its
        /// modal loop); keeps the caption of the box it answered.
        /// </summary>
        private static void Answer(string button)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Modal)
                    {
                        foreach (Control control in open.Controls)
                        {
                            if (control is Button && control.Text.Replace("&", "") == button)
                            {
                                timer.Enabled = false;
                                answeredCaption = open.Text;
                                ((Button)control).PerformClick();
                                return;
                            }
                        }
                    }
                }
            };
            timer.Enabled = true;
        }

        private static void Invoke(WelvaVex form, string handler)
        {
            typeof(WelvaVex).GetMethod(handler, Private).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        private static void Check(string name, bool ok)
        {
            Console.WriteLine((ok ? "PASS " : "FAIL ") + name);
            if (ok)
            {
                passed++;
            }
            else
            {
                failed++;
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void WaitForListener(int port)
        {
            for (int i = 0; ; i++)
            {
                try
                {
                    using (TcpClient client = new TcpClient())
                    {
                        client.Connect(IPAddress.Loopback, port);
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (i == 100)
                    {
                        throw;
                    }
                    Thread.Sleep(200);
                }
            }
        }
    }
}
