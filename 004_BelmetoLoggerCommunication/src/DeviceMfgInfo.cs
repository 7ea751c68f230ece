/*
 * Holds a device's manufacturing data: hardware target, assembly model and version, serial number
 * and build date. Each value prints as a labelled line.
 */
using System;
using System.Text;
using Belmeto.SymProCommon;

namespace Belmeto.Logger.Communication
{
	[Serializable]
	public class DeviceMfgInfo : BaseDomainType
	{
		public DeviceMfgInfo()
		{
		}

		public HardwareTargetT HardwareTarget { get; set; }

		public ushort AssemblyModel { get; set; }

		public ushort AssemblyModelVersionNumber { get; set; }

		public uint SerialNumber { get; set; }

		/// <summary>
		/// Left unset it stays DateTime.MinValue, which ToString prints in the current culture's
		/// format.
		/// </summary>
		public DateTime ManufactureDate { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( "HardwareTarget: " + HardwareTarget );
			sb.AppendLine( "AssemblyModel: " + AssemblyModel );
			sb.AppendLine( "AssemblyModelVersionNumber: " + AssemblyModelVersionNumber );
			sb.AppendLine( "SerialNumber: " + SerialNumber );
			sb.AppendLine( "ManufData: " + ManufactureDate );
			return sb.ToString();
		}
	}
}
