using System;
using Belmeto.Logger.Communication.Connecting;
using static Belmeto.Logger.Communication.SymphoniePro.Constants.Enums;

namespace Belmeto.Logger.Communication.SymphoniePro
{
    /// <summary>
    /// The transport GPPISV picks for logger firmware 20600 and above; it sends every command the
    /// way GPPITransport does.
    /// </summary>
    internal class WideGppiTransport : GPPITransport
    {
        public WideGppiTransport(ushort blockSize, Func<ushort, RouteFlag, byte[], GPPIFlit> sendFlitMethod, Func<ushort, RouteFlag, byte[], ISiteConnector, GPPIFlit> sendFlitMethodWithSiteConnector)
            : base(blockSize, sendFlitMethod, sendFlitMethodWithSiteConnector)
        {
        }
    }
}
