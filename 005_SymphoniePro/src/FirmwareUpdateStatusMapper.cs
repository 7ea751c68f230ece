/*
 * Maps a firmware update status response into a FirmwareUpdateStatus.
 */
using System;

using Belmeto.Logger.Communication;

internal sealed class FirmwareUpdateStatusMapper
{
  /// <summary>
  /// Convert response to a class structure
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  public FirmwareUpdateStatus ToFirmwareUpdateStatus(FirmwareUpdateStatusPayload response)
  {
    // Descriptor = { ... } sets properties on the Descriptor object the constructor already made;
    // it creates no new one, so Descriptor must be non-null at construction.
    return new FirmwareUpdateStatus
    {
      ActiveProcess = response.ActiveProcess(),
      Descriptor =
      {
        ComponentName = response.Label(),
        FwVersion = response.Counter()
      },
      ErrorCode = response.Port(),
      PercentComplete = response.Status(),
    };
  }
}
