/*
 * Adds project and location data to the connected-equipment details: names, integer longitude and
 * latitude, altitude, time zone offset, units and a location lock flag. ToString first embeds the
 * wrapped ConnectedEquipmentInfo text, then appends its own fields.
 */
using System;
using System.Text;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
	[Serializable]
	public class ExtendedEquipmentInfo : BaseDomainType
	{
		public ExtendedEquipmentInfo()
		{
			// Created here because ToString calls EquipmentInfo.ToString() and would throw on
			// null.
			EquipmentInfo = new ConnectedEquipmentInfo();
			LocationName = string.Empty;
			ProjectName = string.Empty;
		}

		/// <summary>
		/// A signed byte, so the offset ranges from -128 to 127; it is printed as the raw number.
		/// </summary>
		public sbyte TimeZoneOffset { get; set; }

		public ConnectedEquipmentInfo EquipmentInfo { get; set; }

		public string ProjectName { get; set; }

		public string LocationName { get; set; }

		public int DegreesLongitude { get; set; }

		public int DegreesLatitude { get; set; }

		public Int16 AltitudeInMeters { get; set; }

		public SvUnits UnitsOfMeasure { get; set; }

		public bool IsLocationLocked { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( EquipmentInfo.ToString() );
			sb.AppendLine();
			sb.AppendLine( "Project Name: " + ProjectName );

			sb.AppendLine( "Location Name: " + LocationName );
			sb.AppendLine( "DegreesLongitude: " + DegreesLongitude );
			sb.AppendLine( "DegreesLatitude: " + DegreesLatitude );
			sb.AppendLine( "AltitudeInMeters: " + AltitudeInMeters );
			sb.AppendLine( "TimeZoneOffset: " + TimeZoneOffset );
			sb.AppendLine( "UnitsOfMeasure: " + UnitsOfMeasure );
			// Uses Append rather than AppendLine, so unlike the other ToString methods here the
			// result ends without a trailing newline.
			sb.Append( string.Format( "{0}:\t\t{1}", "IsLocationLocked", IsLocationLocked ) );
			return sb.ToString();
		}
	}
}
