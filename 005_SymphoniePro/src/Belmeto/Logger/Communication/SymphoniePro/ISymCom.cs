/*
 * Defines a device connection that sends a raw flit as bytes and returns the response bytes. It
 * also exposes cached equipment information and connection statistics, and can be closed or
 * disconnected.
 */
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication.SymphoniePro
{
	public interface ISymCom
	{
		uint Handle { get; set; }

		string DeviceName { get; }

		byte[] SendCommand(byte[] flit);

		void Close();

		void Disconnect();

		ConnectedEquipmentInfo GetEquipInfo();

		ConnectedEquipmentInfo EquipInfo { get; }

		ExtendedEquipmentInfo EquipInfoExtended { get; }

		ConnectionStatistics GetConnectionStats();

		void ClearEquipInfoCache();
	}
}
