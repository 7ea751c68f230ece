using System;
using System.Linq;
using Belmeto.Logger.Communication.SymphoniePro;
using Belmeto.Stubs.LoggerStandIn;
using Xunit;

namespace Belmeto.Tests.SymphoniePro
{
    /// <summary>
    /// One logger stand-in on a free 127.0.0.1 port, reached the way the program reaches a logger:
    /// Monitor lists the device library's connections (opening a SymCom for each), and a GPPISV
    /// session runs over the listed SymCom.
    /// </summary>
    internal sealed class StandInLogger : IDisposable
    {
        public StandInLogger()
        {
            Server = new LoggerStandInServer();
            Server.Start(0);
            Server.SetPortVariable();
        }

        public LoggerStandInServer Server { get; }

        public LoggerState State => Server.Device.State;

        public GPPISV Session { get; private set; }

        public static StandInLogger Connected()
        {
            var logger = new StandInLogger();
            var site = ListSites().Single();
            logger.Session = new GPPISV(site.SymCom);
            return logger;
        }

        /// <summary>As the program starts: the monitor is made with its log folder, then lists.</summary>
        public static System.Collections.Generic.List<Monitor.SiteInfo> ListSites()
        {
            Monitor.GetInstance(System.IO.Path.GetTempPath());
            return Monitor.GetSiteInfoList();
        }

        public void Dispose()
        {
            Session?.Terminate();
            Server.Stop();
        }
    }

    /// <summary>The stand-in's port travels in one process-wide variable: these tests run one at a time.</summary>
    [CollectionDefinition("Logger stand-in", DisableParallelization = true)]
    public sealed class LoggerStandInCollection
    {
    }
}
