/*
 * Holds serial number, firmware version and model for one device, all zero by default.
 */
using System;

namespace Belmeto.Logger.Communication
{
	/// <summary>
	/// Add'l info
	/// </summary>
	[Serializable]
	public class Equipment
	{
		public Equipment()
		{
		}
		public uint SerialNumber { get; set; }
		public uint FirmwareVersion { get; set; }
		public UInt16 Model { get; set; }
	}
}
