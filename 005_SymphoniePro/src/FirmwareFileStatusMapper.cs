using System;

using Belmeto.Logger.Communication;

internal sealed class FirmwareFileStatusMapper
{
  /// <summary>
  /// Convert response to a class structure
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  public FirmwareFileLoadOrOpenStatus ToFirmwareFileStatus(FirmwareStatusPayload response)
  {
    // OffsetIfOpen is taken from GetStatusCode.
    return new FirmwareFileLoadOrOpenStatus
    {
      Status = response.GetStatusOptions(),
      OffsetIfOpen = response.GetStatusCode(),
    };
  }
}
