/*
 * Converts between the channel descriptor payload and ChannelDescriptors. Reading maps the sensor
 * of each of 12 digital channels, plus sensor, SCM type, units and east/west vane dead band for
 * each of 14 analog channels. Writing sends the same fields back. SensorMapper.Map is used in both
 * directions.
 */
using System;
using System.Linq;

using Belmeto.Logger.Communication;

#pragma warning disable 1591

internal static class ChannelDescriptorPayloadExtensions
{
  /// <summary>
  /// Convert response got from logger to structure of channel descriptors
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  internal static ChannelDescriptors ToChannelDescriptors(this ChannelDescriptorPayload response)
  {
    // The loops index DigitalDescriptors and AnalogDescriptors straight away, so a new
    // ChannelDescriptors must already contain 12 digital and 14 analog entries, each with a
    // VaneDeadBand object.
    var descriptors = new ChannelDescriptors();

    for (byte channel = 0; channel < 12; channel++)
    {
      descriptors.DigitalDescriptors[channel].Sensor
        = SensorMapper.Map(response.GetDigitalSensor(channel));
    }

    for (byte channel = 0; channel < 14; channel++)
    {
      AnalogChannelData info = response.GetChannelInfo(channel);
      descriptors.AnalogDescriptors[channel].Sensor
        = SensorMapper.Map(info.GetSensor());
      descriptors.AnalogDescriptors[channel].ScmType
        = info.GetScmType();
      descriptors.AnalogDescriptors[channel].Units
        = info.GetUnits();
      // Dead band values travel in tenths, e.g. a raw 25 becomes 2.5.
      descriptors.AnalogDescriptors[channel].VaneDeadBand.EastSide
        = (double)(decimal)info.GetVaneEast() / 10;
      descriptors.AnalogDescriptors[channel].VaneDeadBand.WestSide
        = (double)(decimal)info.GetVaneWest() / 10;
    }

    return descriptors;
  }

  /// <summary>
  /// Convert structure of channel descriptors to application request payload
  /// </summary>
  /// <param name="descriptors"></param>
  /// <returns></returns>
  internal static ChannelDescriptorPayload ToDescriptorPayload(this ChannelDescriptors descriptors)
  {
    var request = new ChannelDescriptorPayload();

    for (byte channel = 0; channel < 12; channel++)
    {
      request.SetDigitalSensor(channel, SensorMapper.Map(descriptors.DigitalDescriptors[channel].Sensor));
    }

    for (byte channel = 0; channel < 14; channel++)
    {
      AnalogChannelDescriptor desc = descriptors.AnalogDescriptors[channel];
      // The dead band is scaled by 10 and cast to byte, which truncates: 2.57 is sent as 25 and
      // reads back as 2.5.
      request.SetChannelInfo(
        channel,
        SensorMapper.Map(desc.Sensor),
        desc.ScmType,
        desc.Units,
        (byte)(desc.VaneDeadBand.EastSide * 10),
        (byte)(desc.VaneDeadBand.WestSide * 10)
        );
    }
    return request;
  }
}
