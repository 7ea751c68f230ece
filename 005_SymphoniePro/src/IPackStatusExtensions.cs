/*
 * Maps a modem run response into an IPackStatus by copying each getter into one property.
 */
using System;
using System.Linq;

using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payloads;

#pragma warning disable 1591

internal static class IPackStatusExtensions
{
  /// <summary>
  /// Convert status received from engine to structure
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  internal static IPackStatus ToIPackStatus(this ModemRunPayload response)
  {
    // RunMode and RunState are cast to byte and Address to int to fit the property types; the
    // other values are assigned as returned.
    return new IPackStatus
    {
      ClientCount = response.Retries(),
      RunMode = (byte)response.RunMode(),
      ModbusServerState = response.ServerState(),
      RunState = (byte)response.RunState(),
      LastError = response.Timeout(),
      IsModbusEnabled = response.Flag(),
      ModbusClientCount = (int)response.Address(),
    };
  }
}
#pragma warning restore 1591
