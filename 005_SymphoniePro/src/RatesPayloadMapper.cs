/*
 * Builds and parses the sensor group rate payload. RS-485, digital and analog rate arrays map to
 * the 6-, 12- and 14-row tables through ChannelRateMapper. The single diagnostic rate is handled
 * field by field through ResetWatcher().
 */
using System;

using Belmeto.Logger.Communication;

/// <summary>
/// Structures to build channel rate request payloads
/// </summary>
internal sealed class RatesPayloadMapper : ChannelRateMapper
{
  #region ChannelRates

  /// <summary> Convert rate structure to application request payload </summary>
  internal SensorGroupPayload WriteChannelRatesPayload(ChannelRates rates)
  {
    var request = new SensorGroupPayload();
    // ToPayloadArray turns a null entry into a default FlitRecord rather than failing, but the
    // arrays themselves must be non-null.
    request.FillRows6(ToPayloadArray(rates.ChRatesRs485));
    request.FillRows12(ToPayloadArray(rates.ChRatesDigital));
    request.FillRows14(ToPayloadArray(rates.ChRatesAnalog));

    // The diagnostic rate has no row table, so each of its five fields is written separately;
    // rates.ChRatesDiagnostic must be non-null.
    request.ResetWatcher().SetDataPointPeriod(rates.ChRatesDiagnostic.DataPointPeriodSec);
    request.ResetWatcher().SetSampleRate(rates.ChRatesDiagnostic.SampleRateMs);
    request.ResetWatcher().SetDataType(rates.ChRatesDiagnostic.DataType);
    request.ResetWatcher().SetStatisticalEnabled(rates.ChRatesDiagnostic.IsStatisticalDataEnabled);
    request.ResetWatcher().SetRawSampleEnabled(rates.ChRatesDiagnostic.IsRawSampleEnabled);
    return request;
  }

  /// <summary>
  /// Convert channel rate response entry into struct
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  internal ChannelRates ReadChannelRatesPayload(SensorGroupPayload response)
  {
    // FromPayloadList casts each row with as, so a row that is not a FlitRecord yields a default
    // ChannelRate instead of throwing.
    var rates = new ChannelRates
    {
      ChRatesDigital = FromPayloadList(response.GetRows12()),
      ChRatesAnalog = FromPayloadList(response.GetRows14()),
      ChRatesRs485 = FromPayloadList(response.GetRows6()),
      ChRatesDiagnostic =
              {
                  DataPointPeriodSec = response.ResetWatcher().GetDataPointPeriod(),
                  SampleRateMs = response.ResetWatcher().GetSampleRate(),
                  DataType = response.ResetWatcher().GetDataType(),
                  IsStatisticalDataEnabled = response.ResetWatcher().GetStatisticalEnabled(),
                  IsRawSampleEnabled = response.ResetWatcher().GetRawSampleEnabled()
              }
    };
    return rates;
  }
  #endregion ChannelRates
}
