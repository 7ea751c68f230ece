using System;

using Belmeto.Logger.Communication;

#pragma warning disable 1591

internal class ChannelRateMapper
{
  /// <summary> Convert rate structure to application request payload </summary>
  internal FlitRecord[] ToPayloadArray(ChannelRate[] sources)
  {
    // Output has one entry per source, in the same order.
    FlitRecord[] entries = new FlitRecord[sources.Length];
    for (int idx = 0; idx < sources.Length; idx++)
    {
      entries[idx] = ToPayload(sources[idx]);
    }
    return entries;
  }

  /// <summary> Convert application response payload to rate structure </summary>
  internal ChannelRate[] FromPayloadList(PayloadList sources)
  {
    // The list is sized from Count; an entry that is not a FlitRecord becomes null through the
    // as-cast and yields a default rate.
    ChannelRate[] entries = new ChannelRate[sources.Count];
    for (int idx = 0; idx < entries.Length; idx++)
    {
      var source = sources[idx] as FlitRecord;
      entries[idx] = FromPayload(source);
    }
    return entries;
  }

  /// <summary>
  /// Convert channel rate struct to entry request
  /// </summary>
  /// <param name="source"></param>
  /// <returns></returns>
  internal FlitRecord ToPayload(ChannelRate source)
  {
    // A null rate gives an empty entry, so array positions stay aligned with channels.
    if (source == null)
    {
      return new FlitRecord();
    }

    var entry = new FlitRecord();

    entry.SetDataPointPeriod(source.DataPointPeriodSec);
    entry.SetSampleRate(source.SampleRateMs);
    entry.SetDataType(source.DataType);
    entry.SetStatisticalEnabled(source.IsStatisticalDataEnabled);
    entry.SetRawSampleEnabled(source.IsRawSampleEnabled);
    return entry;
  }

  /// <summary>
  /// Convert channel rate response entry into struct
  /// </summary>
  /// <param name="entry"></param>
  /// <returns></returns>
  internal ChannelRate FromPayload(FlitRecord entry)
  {
    var rate = new ChannelRate();
    // A null entry gives a default rate rather than null.
    if (entry != null)
    {
      rate.DataPointPeriodSec = entry.GetDataPointPeriod();
      rate.SampleRateMs = entry.GetSampleRate();
      rate.DataType = entry.GetDataType();
      rate.IsStatisticalDataEnabled = entry.GetStatisticalEnabled();
      rate.IsRawSampleEnabled = entry.GetRawSampleEnabled();
    }
    return rate;
  }
}
#pragma warning restore 1591
