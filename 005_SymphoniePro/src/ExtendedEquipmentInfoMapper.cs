/*
 * Builds extended equipment info from a device record by reusing its generic fields. The min and
 * max values become longitude and latitude, the delta becomes altitude, the scale becomes the time
 * zone offset and the mode becomes the units.
 */
using Belmeto.Logger.Communication;
using static Belmeto.SymProCommon.Enums;

internal sealed class ExtendedEquipmentInfoMapper
{
	public ExtendedEquipmentInfo ToExtendedEquipmentInfo(DeviceRecordPayload inPayload)
	{
		// The nested device is mapped by ConnectedEquipmentInfoMapper.
		return new ExtendedEquipmentInfo
		{
			EquipmentInfo = new ConnectedEquipmentInfoMapper().ToConnectedEquipmentInfo(inPayload.GetDevice()),
			ProjectName = inPayload.GetDeviceLabel(),
			LocationName = inPayload.GetSecondaryLabel(),
			DegreesLongitude = inPayload.GetMinValue(),
			DegreesLatitude = inPayload.GetMaxValue(),
			AltitudeInMeters = inPayload.GetDelta(),
			TimeZoneOffset = inPayload.GetScale(),
			UnitsOfMeasure = (SvUnits)(int)inPayload.GetMode(),
			IsLocationLocked = inPayload.IsRecordEnabled()
		};
	}
}
