using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Specifies a device. 
    /// </summary>
    [Serializable]
    public class ConnectionInfo : ICustomSerializable
    {

        /// <summary>
        /// Describes one relay connection. The field order in Serialize and Deserialize must stay
        /// in step.
        /// </summary>
        public ConnectionInfo()
        {
        }

        /// <summary>
        /// Serialize to a byte array for transfer over network
        /// </summary>
        /// <param name="tunnelClientVersion"></param>
        /// <returns></returns>
        public byte[] Serialize(string tunnelClientVersion = "0.0.0")
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(Connected);
                bw.WriteNullableString(Type);
                // The timestamp is written with ToBinary, which keeps its Kind. FromBinary on the
                // reading side restores it.
                bw.Write(ConnectedTimestamp.ToBinary());
                bw.WriteNullableDateTime(DisconnectedTimestamp);
                bw.WriteNullableString(Id);
                bw.WriteNullableString(Name);
                // This is a uint, so it takes 4 bytes and the reader uses ReadUInt32.
                bw.Write(MetLinkSendCommandCount);
                return ms.ToArray();
            }
        }
        /// <summary>
        /// Deserialize from a byte array transferred over network
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ConnectionInfo Deserialize(byte[] data)
        {
            var ci = new ConnectionInfo();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                ci.Connected = br.ReadBoolean();
                ci.Type = br.ReadSerializedString();
                ci.ConnectedTimestamp = DateTime.FromBinary(br.ReadInt64());
                ci.DisconnectedTimestamp = br.ReadSerializedDateTime();
                ci.Id = br.ReadSerializedString();
                ci.Name = br.ReadSerializedString();
                ci.MetLinkSendCommandCount = br.ReadUInt32();
            }

            return ci;
        }

        public bool Connected { get; set; }

        public string Type { get; set; }

        public DateTime ConnectedTimestamp { get; set; }

        public DateTime? DisconnectedTimestamp { get; set; }

        /// <summary>
        /// Most likely the IP Address for the device
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Most likely the Hostname for the device
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Met-Link Send Command Count
        /// </summary>
        public uint MetLinkSendCommandCount { get; set; }
    }
}
