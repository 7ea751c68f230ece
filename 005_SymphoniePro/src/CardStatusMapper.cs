/*
 * Builds a CardStatus snapshot from a card status response by copying each getter's result into
 * the matching property (capacity, free and used bytes, processing, presence, write protection,
 * label); the mapper keeps no state between calls.
 */
using System;

using Belmeto.Logger.Communication;

/// <summary>
/// Stateless, so one instance can convert any number of responses.
/// </summary>
internal sealed class CardStatusMapper
{
  /// <summary>
  /// Convert response to a class structure
  /// </summary>
  /// <param name="response"></param>
  /// <returns></returns>
  public CardStatus ToCardStatus(CardStatusPayload response)
  {
    return new CardStatus
    {
      CapacityInBytes = response.GetCapacity(),
      BytesFree = response.GetBytesFree(),
      MeasurementDataUsedInBytes = response.GetMeasurementDataUsed(),
      IsProcessingActive = response.GetProcessingActive(),
      IsPresent = response.GetPresent(),
      IsWriteProtected = response.GetWriteProtected(),
      VolumeLabel = response.GetVolumeLabel(),
    };
  }
}
