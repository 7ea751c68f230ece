/*
 * Converts the tunnel version to and from a byte array holding a single string, which Serialize
 * writes and Deserialize reads back.
 */
using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
	/// <summary>
	/// Dictates all information which can be transferred over objects.
	/// </summary>
	[Serializable]
	public class TunnelInfo : ICustomSerializable
	{
		public TunnelInfo()
		{
		}

		public byte[] Serialize(string tunnelClientVersion = "0.0.0")
		{
			using (var ms = new MemoryStream())
			using (var writer = new BinaryWriter(ms))
			{
				writer.WriteNullableString(TunnelVersion);
				return ms.ToArray();
			}
		}

		public static TunnelInfo Deserialize(byte[] data)
		{
			TunnelInfo instance = new TunnelInfo();
			using (MemoryStream memoryStream = new MemoryStream(data))
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				// Only the first string is read, so any bytes after it in data are ignored and
				// only TunnelVersion is set.
				instance.TunnelVersion = binaryReader.ReadSerializedString();
				return instance;
			}
		}

		public string TunnelVersion { get; set; }
	}
}
