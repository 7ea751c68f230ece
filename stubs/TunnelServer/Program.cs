// Stand-in for the tunnel server (see TunnelServer): runs until Enter or Ctrl-C.
// Port: first argument, else BELMETO_TUNNEL_PORT, else 47100. Settings: see TunnelServerSettings.
using System;
using System.Threading;

namespace Belmeto.Stubs.TunnelServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length == 0 || !int.TryParse(args[0], out port))
            {
                if (!int.TryParse(Environment.GetEnvironmentVariable("BELMETO_TUNNEL_PORT"), out port))
                    port = 47100;
            }

            using (var server = new TunnelServer(TunnelServerSettings.FromEnvironment()))
            {
                server.Start(port);
                Console.WriteLine("Tunnel server stand-in listening on 127.0.0.1:{0}", server.Port);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                if (!Console.IsInputRedirected)
                    new Thread(() => { Console.ReadLine(); stop.Set(); }) { IsBackground = true }.Start();
                stop.WaitOne();
            }

            return 0;
        }
    }
}
