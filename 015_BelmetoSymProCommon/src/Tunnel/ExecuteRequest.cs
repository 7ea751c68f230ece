using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// A command routed to a logger. The payload always uses PayloadSize bytes on the wire.
    /// </summary>
    [Serializable]
    public class ExecuteRequest : ICustomSerializable
    {
        public ExecuteRequest()
        {
            // The payload is pre-filled with PayloadSize zero bytes, which is 1500 by default.
            Payload = new byte[PayloadSize];
        }

        /// <summary>
        /// Payload size
        /// </summary>
        public static int PayloadSize = 1500;

        /// <summary>
        /// Serialize into a byte array for network transfer
        /// </summary>
        /// <param name="tunnelClientVersion"></param>
        /// <returns></returns>
        public byte[] Serialize(string tunnelClientVersion = "0.0.0")
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                var cidIsNull = (DeviceName == null);
                bw.Write(cidIsNull);
                if (cidIsNull == false)
                {
                    bw.Write(DeviceName);
                }

                bw.Write(Command);
                bw.Write(RouteFlag);
                // The payload is written raw with no length prefix, so it must be exactly
                // PayloadSize bytes long or the reader goes out of step. A null payload throws.
                bw.Write(Payload);
                bw.Write(IsClientRequest);
                // The Guid is sent as its string form and parsed back with new Guid(string).
                bw.Write(CorrelationId.ToString());

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deserialize from a byte array from the network
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ExecuteRequest Deserialize(byte[] data)
        {
            var er = new ExecuteRequest();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                if (br.ReadBoolean() == false)
                {
                    er.DeviceName = br.ReadString();
                }

                er.Command = br.ReadUInt16();
                er.RouteFlag = br.ReadUInt32();
                er.Payload = br.ReadBytes(PayloadSize);
                er.IsClientRequest = br.ReadBoolean();
                er.CorrelationId = new Guid(br.ReadString());
            }

            return er;
        }

        /// <summary>
        /// Name of the device
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Command
        /// </summary>
        public ushort Command { get; set; }

        /// <summary>
        /// Route Flag
        /// </summary>
        public uint RouteFlag { get; set; }

        /// <summary>
        /// Payload of the request
        /// </summary>
        public byte[] Payload { get; set; }

        /// <summary>
        /// True if created by a client, otherwise false
        /// </summary>
        public bool IsClientRequest { get; set; }

        /// <summary>
        /// The UUID is used to obtain the original requester
        /// </summary>
        public Guid CorrelationId { get; set; }
    }
}
