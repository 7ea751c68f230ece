/*
 * Turns a ChannelConfig into the payload used to apply a channel configuration. The excitation
 * pulse duration goes into the flags. The three digital option lists and the analog mode list are
 * copied in as payload lists. Excitation mode and value are then written for each built-in analog
 * entry.
 */
using System;
using System.Linq;

using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed partial class ChannelConfigPayloadMapper
{
  /// <summary>
  /// Convert configuration to request payload for applying configuration
  /// </summary>
  /// <param name="config"></param>
  /// <returns></returns>
  internal ChannelConfigPayload ToChannelConfigPayload(ChannelConfig config)
  {
    var request = new ChannelConfigPayload();
    request.SetFlags(config.ExcPulseDurationMs);

    request.SetPullUpEnabled((PayloadList)config.Digital.PullUpEnabled.ToList());
    request.SetSineNotSquare((PayloadList)config.Digital.SineNotSquare.ToList());
    request.SetFastFilterEnabled((PayloadList)config.Digital.FastFilterEnabled.ToList());

    request.SetAnalogModes((PayloadList)config.AnalogModes.ToList());
    // Only indices 0 to 6 are written, so config.AnalogBuiltIn needs at least seven entries.
    for (int idx = 0; idx < 7; idx++)
    {
      // Mode and value for the same index are written together, keeping the two payload arrays
      // aligned entry by entry.
      request.GetExcitationModes()[idx] = config.AnalogBuiltIn[idx].ExcMode;
      request.GetExcitationValues()[idx] = config.AnalogBuiltIn[idx].ExcValue;
    }
    return request;
  }
}
