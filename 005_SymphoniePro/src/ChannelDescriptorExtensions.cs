/*
 * Translates between the ChannelDescriptors structure and the channel payload. ApplyDescriptors
 * updates the analog entries of an existing descriptors object in place and returns that same
 * object. ToPayload builds a fresh payload from descriptors, writing 12 digital and 14 analog
 * channels. In both directions only VANE and THERMISTOR analog channels carry extra math data;
 * other math types fall through the switch with nothing more read or written.
 */
using System;
using System.Linq;

using Belmeto.Logger.Communication;
using static Belmeto.SymProCommon.Enums;

#pragma warning disable 1591

internal static class ChannelDescriptorExtensions
{
  /// <summary>
  /// Convert request response to class structure
  /// </summary>
  /// <param name="payload"></param>
  /// <param name="descriptors"></param>
  /// <returns></returns>
  internal static ChannelDescriptors ApplyDescriptors(this ChannelPayload payload, ChannelDescriptors descriptors)
  {
    for (byte channel = 0; channel < 12; channel++)
    {
      DigitalChannelExtensions.GetDigitalChannel(payload, channel);
    }

    // AnalogDescriptors must already hold 14 entries; this loop fills existing entries rather than
    // creating them.
    for (byte channel = 0; channel < 14; channel++)
    {
      var result = AnalogChannelMapper.GetAnalogChannel(payload, channel);
      descriptors.AnalogDescriptors[channel].ReferenceVoltage = result.ReferenceVoltage;
      descriptors.AnalogDescriptors[channel].MathType = result.MathType;
      switch (result.MathType)
      {
        case ChannelMathType.VANE:
          // The math bytes are cloned so the reader works on its own array and result.MathConfig
          // is left unchanged.
          var vane = VaneMath.ReadMountingAngle(payload, (byte[])result.MathConfig.Clone());
          // The angle travels in hundredths, e.g. a raw 4550 becomes 45.5.
          descriptors.AnalogDescriptors[channel].VaneMountingAngle = (double)vane.GetValue() / 100;
          break;
        case ChannelMathType.THERMISTOR:
          var th = ThermistorMath.ReadCoefficients(payload, (byte[])result.MathConfig.Clone());
          // ThermistorA, B and C come from Minimum, Maximum and Average in that order; ToPayload
          // writes them back in the same A, B, C order.
          descriptors.AnalogDescriptors[channel].ThermistorA = th.Minimum();
          descriptors.AnalogDescriptors[channel].ThermistorB = th.Maximum();
          descriptors.AnalogDescriptors[channel].ThermistorC = th.Average();
          break;
      }
    }
    return descriptors;
  }

  /// <summary>
  /// Convert descriptors structure to API request
  /// </summary>
  /// <param name="descriptors"></param>
  /// <returns></returns>
  internal static ChannelPayload ToPayload(this ChannelDescriptors descriptors)
  {
    ChannelPayload payload = new ChannelPayload();
    for (byte channel = 0; channel < 12; channel++)
    {
      DigitalChannelExtensions.SetDigitalChannel(payload, channel, descriptors.DigitalDescriptors[channel]);
    }

    for (byte channel = 0; channel < 14; channel++)
    {
      AnalogChannelDescriptor desc = descriptors.AnalogDescriptors[channel];
      AnalogChannelMapper.SetAnalogChannel(payload, channel, desc);

      switch (desc.MathType)
      {
        case ChannelMathType.VANE:
          // Scaling by 100 then casting truncates rather than rounds: 45.567 gives 4556, which
          // reads back as 45.56.
          VaneMath.WriteMountingAngle(payload, channel, (ushort)(desc.VaneMountingAngle * 100));
          break;
        case ChannelMathType.THERMISTOR:
          ThermistorMath.WriteCoefficients(payload, channel, desc.ThermistorA, desc.ThermistorB, desc.ThermistorC);
          break;
      }
    }
    return payload;
  }
}
