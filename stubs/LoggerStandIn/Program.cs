// Stand-in for a data logger with an iPack (see LoggerStandInServer): runs the server until
// Enter or Ctrl-C, with three days of packages recorded. Port: first argument, else
// BELMETO_LOGGER_PORT, else 47000. The iPack's Modbus TCP server (ModbusListener) runs beside it
// when a port is given: second argument, else BELMETO_MODBUS_PORT.
using System;
using System.Threading;

namespace Belmeto.Stubs.LoggerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length == 0 || !int.TryParse(args[0], out port))
            {
                if (!int.TryParse(Environment.GetEnvironmentVariable(LoggerStandInServer.PortVariable), out port))
                    port = 47000;
            }

            int modbusPort;
            if (args.Length < 2 || !int.TryParse(args[1], out modbusPort))
            {
                if (!int.TryParse(Environment.GetEnvironmentVariable(ModbusListener.PortVariable), out modbusPort))
                    modbusPort = -1;
            }

            using (var server = new LoggerStandInServer())
            using (var modbus = new ModbusListener(server.Device))
            {
                // A logger in the field holds the packages of its last days.
                server.Device.Record(3);
                server.Start(port);
                Console.WriteLine("Logger stand-in (serial {0}) listening on 127.0.0.1:{1}", server.Device.State.LoggerSerial, server.Port);
                if (modbusPort >= 0)
                {
                    modbus.Start(modbusPort);
                    Console.WriteLine("Modbus TCP server listening on 127.0.0.1:{0}", modbus.Port);
                }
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
