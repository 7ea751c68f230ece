/*
 * Carries a client's request to the tunnel server and converts it to and from bytes. Each request
 * gets a fresh correlation id, and assigning LoggerExecuteRequest copies that id onto the inner
 * request so a reply can be matched to its sender. The byte layout is the request type as one
 * byte, the id as a length-prefixed string, a null flag with an optional length-prefixed payload,
 * and an Int32 length for the nested execute request, where 0 means none.
 */
using System;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Initial Request to the server for a specified logger
    /// </summary>
    [Serializable]
    public class ClientRequest : ICustomSerializable
    {
        private ExecuteRequest _loggerExecuteRequest;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClientRequest()
        {
            CorrelationId = Guid.NewGuid();
        }

        /// <summary>
        /// Serialize to byte array for network transfer
        /// </summary>
        /// <param name="tunnelClientVersion"></param>
        /// <returns></returns>
        public byte[] Serialize(string tunnelClientVersion = "0.0.0")
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                // Stored as one byte, so every request type value must fit in 0 to 255.
                bw.Write((byte) RequestType);
                bw.Write(CorrelationId.ToString());
                bool loggerObjIsNull = (RequestPayload == null);
                bw.Write(loggerObjIsNull);
                if (loggerObjIsNull == false)
                {
                    bw.Write(RequestPayload.Length);
                    bw.Write(RequestPayload);
                }
                if (LoggerExecuteRequest == null)
                {
                    // The literal 0 is an int, so this writes four bytes, matching the ReadInt32
                    // that Deserialize uses for this length.
                    bw.Write(0);
                }
                else
                {
                    var executeRequest = LoggerExecuteRequest.Serialize(SymProConstants.API_VERSION);
                    bw.Write(executeRequest.Length);
                    bw.Write(executeRequest);
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deserialize from byte array for network transfer
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ClientRequest Deserialize(byte[] data)
        {
            var cr = new ClientRequest();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                cr.RequestType = (ClientRequestType)br.ReadByte();
                // The id must be read before LoggerExecuteRequest is set below, because the setter
                // copies this CorrelationId onto the nested request and overwrites the one it was
                // deserialized with.
                cr.CorrelationId = new Guid(br.ReadString());
                if (br.ReadBoolean() == false)
                {
                    var count = br.ReadInt32();
                    cr.RequestPayload = br.ReadBytes(count);
                }
                
                var logExReqSize = br.ReadInt32();
                if (logExReqSize > 0)
                {
                    var logExReqBytes = br.ReadBytes(logExReqSize);
                    cr.LoggerExecuteRequest = ExecuteRequest.Deserialize(logExReqBytes);
                }
            }

            return cr;
        }
        
        /// <summary>
        /// Request type
        /// </summary>
        public ClientRequestType RequestType { get; set; }

        /// <summary>
        /// Request to execute on the logger
        /// </summary>
        public ExecuteRequest LoggerExecuteRequest
        {
            get { return _loggerExecuteRequest; }
            set
            {
                _loggerExecuteRequest = value;
                // The value must not be null, as it is dereferenced here; changing CorrelationId
                // later does not update the nested request.
                _loggerExecuteRequest.CorrelationId = CorrelationId;
            }
        }

        /// <summary>
        /// Request payload
        /// </summary>
        public byte[] RequestPayload { get; set; }

        /// <summary>
        /// Request identifier
        /// </summary>
        public Guid CorrelationId { get; set; }
    }
}
