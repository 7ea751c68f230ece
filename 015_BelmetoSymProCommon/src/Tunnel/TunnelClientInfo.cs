/*
 * Converts client details to and from a byte array as three strings in a fixed order: desktop
 * version, tunnel client version, then client name. Deserialize reads them back in that same
 * order, so that order is the byte layout and both methods must change together.
 */
using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
	/// <summary>
	/// Dictates all information which can be transferred over objects.
	/// </summary>
	[Serializable]
	public class TunnelClientInfo : ICustomSerializable
	{
		public TunnelClientInfo()
		{
		}

		public byte[] Serialize(string tunnelClientVersion = "0.0.0")
		{
			using (var ms = new MemoryStream())
			using (var writer = new BinaryWriter(ms))
			{
				// The write order here must match the reads in Deserialize, because inserting or
				// reordering a field shifts every value after it.
				writer.WriteNullableString(DesktopVersion);
				writer.WriteNullableString(TunnelClientVersion);
				writer.WriteNullableString(ClientName);
				return ms.ToArray();
			}
		}

		public static TunnelClientInfo Deserialize(byte[] data)
		{
			TunnelClientInfo instance = new TunnelClientInfo();
			using (MemoryStream memoryStream = new MemoryStream(data))
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				instance.DesktopVersion = binaryReader.ReadSerializedString();
				instance.TunnelClientVersion = binaryReader.ReadSerializedString();
				instance.ClientName = binaryReader.ReadSerializedString();
				return instance;
			}
		}

		public string DesktopVersion { get; set; }

		public string TunnelClientVersion { get; set; }
		
		public string ClientName { get; set; }
	}
}
