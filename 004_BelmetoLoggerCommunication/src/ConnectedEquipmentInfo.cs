/*
 * Holds the identity and state reported for a connected logger and its optional iPack. This covers
 * the site number and description; serial, firmware and model for each device; lockout counters;
 * battery voltage; and presence flags. ToString renders these as labelled lines.
 */
using System;
using System.Text;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
	[Serializable]
	public class ConnectedEquipmentInfo : BaseDomainType
	{
		public ConnectedEquipmentInfo()
		{
			// Both Equipment objects are created here because ToString dereferences them; setting
			// either property to null makes ToString throw NullReferenceException.
			iPackInfo = new Equipment();
			LoggerInfo = new Equipment();
			SiteDescription = string.Empty;
		}

		public bool iPackPresent { get; set; }

		public string SiteDescription { get; set; }

		public uint SiteNumber { get; set; }

		public Equipment iPackInfo { get; set; }

		public Equipment LoggerInfo { get; set; }

		public byte AttemptsRemaining { get; set; }

		public byte LockoutDays { get; set; }

		/// <summary>
		/// Printed as the raw byte, so a stored 125 appears as 125 and is not divided by ten.
		/// </summary>
		public byte MainBatteryVoltageInTenths { get; set; }

		public bool PinRequired { get; set; }

		public bool SDCardInserted { get; set; }

		public bool UserPresent { get; set; }

		public WiringPanelTypeExtended WiringPanelType { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine();
			sb.AppendLine();
			sb.AppendLine( "ConnectedEquipmentInfo" );
			sb.AppendLine( "Site # : " + SiteNumber );
			sb.AppendLine( "Site Description: " + SiteDescription );

			sb.AppendLine();
			sb.AppendLine( "iPack Info" );
			sb.AppendLine( "\tSerNumber: " + iPackInfo.SerialNumber );
			sb.AppendLine( "\tFwVersion: " + iPackInfo.FirmwareVersion );
			sb.AppendLine( "\tModel: " + iPackInfo.Model );
			sb.AppendLine();
			sb.AppendLine( "Logger Info" );
			sb.AppendLine( "\tSerNumber: " + LoggerInfo.SerialNumber );
			sb.AppendLine( "\tFwVersion: " + LoggerInfo.FirmwareVersion );
			sb.AppendLine( "\tModel: " + LoggerInfo.Model );


			sb.AppendLine("Ipack present: " + iPackPresent );
			sb.AppendLine("User present: " + UserPresent);
			sb.AppendLine("SD Card Present: " + SDCardInserted);
			sb.AppendLine( "Pin required: " + PinRequired );
			sb.AppendLine("WiringPanelType (iPack Only): " + WiringPanelType);
			sb.AppendLine("Attemps Remaining: " + AttemptsRemaining);
			sb.AppendLine("Lockout Days: " + LockoutDays);
			sb.AppendLine( "Logger Main Battery Voltage only V21+: " + MainBatteryVoltageInTenths);


			return sb.ToString();
		}
	}

}
