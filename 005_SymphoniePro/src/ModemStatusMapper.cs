using System;

using Belmeto.Logger.Communication;

/// <summary>
/// Structure for modem antenna strength and registration state
/// </summary>
internal sealed class ModemStatusMapper
{
  /// <summary>
  /// Convert response to a struct
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  public IPackModemStatus ToModemStatus(ModemRegistrationPayload response)
  {
    // AntennaStrength comes from Mode and RegistrationState from RegState.
    return new IPackModemStatus
    {
      AntennaStrength = response.Mode(),
      RegistrationState = response.RegState(),
    };
  }
}
