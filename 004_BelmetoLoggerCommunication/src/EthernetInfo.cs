/*
 * Holds a device's network settings and prints them as labelled lines; every string starts empty
 * rather than null.
 */
using System.Text;

namespace Belmeto.Logger.Communication
{
	public class EthernetInfo
	{
		public EthernetInfo()
		{
			// Two slots: index 0 is the primary DNS and index 1 the secondary. ToString reads
			// both, so a shorter array makes it throw.
			Dns = new string[]{string.Empty, string.Empty};
			StaticIp = string.Empty;
			SubnetMask = string.Empty;
			Gateway = string.Empty;
		}

		public string StaticIp { get; set; }

		public string SubnetMask { get; set; }

		public string Gateway { get; set; }

		public string[] Dns { get; set; }

		public bool EnableDhcp { get; set; }

		public bool Bgan { get; set; }

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( "Static IpAddress: " + StaticIp );
			sb.AppendLine( "SubnetMask: " + SubnetMask );
			sb.AppendLine( "Gateway: " + Gateway );
			sb.AppendLine( "Primary DNS: " + Dns[0] );
			sb.AppendLine( "Secondary DNS: " + Dns[1] );
			sb.AppendLine( "EnableDhcp: " + EnableDhcp );
			sb.AppendLine( "BGAN Mode: " + Bgan );
			return sb.ToString();
		}
	}
}
