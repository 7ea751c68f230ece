/*
 * Copies GPS readings into real-time GPS data. The fix counts as valid only when the fix status is
 * exactly 1, and any other value gives false.
 */
using Belmeto.Logger.Communication;

internal sealed class RealTimeGpsDataMapper
{
	public RealTimeGpsData ToRealTimeGpsData(GpsSource inPayload)
	{
		return new RealTimeGpsData
		{
			IsFixValid = inPayload.GetFixStatus() == 1,
			UtilityErrorCode = inPayload.GetErrorCode(),
			DegreesLatitude = inPayload.GetLatitude(),
			DegreesLongitude = inPayload.GetLongitude(),
			NumberOfSatellites = inPayload.GetSatelliteCount(),
			AltitudeInMeters = inPayload.GetAltitude()
		};
	}
}
