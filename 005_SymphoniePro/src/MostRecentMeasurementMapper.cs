/*
 * Parses a most recent measurement response into a MostRecentMeasurement. The supply and reference
 * voltages come from the milli-value getters and the two sensor currents from the tenth-value
 * getters. Per-channel samples are then copied by index for each channel group.
 */
using Belmeto.Logger.Communication;
using Belmeto.Logger.Communication.SymphoniePro.Payload;

internal sealed class MostRecentMeasurementMapper
{
  #region Most Recent Measurement

  /// <summary>
  /// Parse most recent measurement
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  internal MostRecentMeasurement ToMostRecentMeasurement(MostRecentMeasurementPayload response)
  {
    var sample = new MostRecentMeasurement()
    {
      Batt12V = response.GetMilliValueOne(),
      SensorCurr12V = response.GetTenthValueOne(),
      Batt2V = response.GetMilliValueTwo(),
      SensorCurr5V = response.GetTenthValueTwo(),
      Rail33V = response.GetMilliValueThree(),
      Rail52V = response.GetMilliValueFour(),
      Ref5V = response.GetMilliValueFive(),
      Ref25V = response.GetMilliValueSix(),
      Ref3V = response.GetMilliValueSeven(),
    };

    // Counts are 14 analog, 12 digital, 24 serial and 10 calculated, matching the channel counts
    // used elsewhere; each sample array must already be at least that long.
    for (int idx = 0; idx < 14; idx++)
    {
      sample.AnalogSamples[idx] = response.GetUShortValue(idx);
    }
    for (int idx = 0; idx < 12; idx++)
    {
      sample.DigitalSamples[idx] = response.GetUIntValue(idx);
    }
    for (int idx = 0; idx < 24; idx++)
    {
      sample.SerialSamples[idx] = response.GetPackedValue(idx);
    }
    for (int idx = 0; idx < 10; idx++)
    {
      sample.CalculatedSamples[idx] = response.GetSmallValue(idx);
    }

    return sample;
  }
  #endregion Most Recent Measurement
}
