using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
	/// <summary>
	/// Represents a response returned to the client.
	/// </summary>
	[Serializable]
	public class TunnelResponse : ICustomSerializable
	{
		public TunnelResponse()
		{
			Error = ResponseError.None;
			ResponseBytes = new byte[0];
		}

		public byte[] Serialize(string tunnelClientVersionString = "0.0.0")
		{
			using (var ms = new MemoryStream())
			using (var writer = new BinaryWriter(ms))
			{
				writer.Write((byte) ResponseType);
				writer.Write((byte) Error);
				writer.WriteNullableString(ErrorMessage);
				// Guid.ToString writes the 36-character hyphenated form, which Deserialize reads
				// back with Guid.Parse.
				writer.Write(CorrelationId.ToString()); ;
				// A null array is written as length 0, so it reads back as the empty array the
				// constructor sets.
				if (ResponseBytes == null)
				{
					writer.Write(0);
				}
				else
				{
					writer.Write(ResponseBytes.Length);
					writer.Write(ResponseBytes);
				}				
				return ms.ToArray();
			}
		}

		public static TunnelResponse Deserialize(byte[] data)
		{
			var instance = new TunnelResponse();
			using (var memoryStream = new MemoryStream(data))
			using (var binaryReader = new BinaryReader(memoryStream))
			{
				
				// Bytes are cast without range checks, so unknown values become undefined enum
				// members.
				instance.ResponseType = (TunnelResponseType)binaryReader.ReadByte();
				instance.Error = (ResponseError)binaryReader.ReadByte();
				instance.ErrorMessage = binaryReader.ReadSerializedString();
				instance.CorrelationId = Guid.Parse(binaryReader.ReadString());
				// Only a positive length reads bytes; zero or negative leaves ResponseBytes as the
				// empty array.
				var bytesLength = binaryReader.ReadInt32();
				if (bytesLength > 0)
				{
					instance.ResponseBytes = binaryReader.ReadBytes(bytesLength);
				}				
				return instance;
			}
		}
		
		// The type of the response.
		public TunnelResponseType ResponseType { get; set; }

		// Gets whether there's an error or not.
		public ResponseError Error { get; set; }

		// Gets the additional error message provided if any.
		public string ErrorMessage { get; set; }

		// Gets additional bytes of information provided if any.
		public byte[] ResponseBytes { get; set; }

		// The request correlation id.
		public Guid CorrelationId { get; set; }
	}
}
