using System;
using Belmeto.Common.Network;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Result of an ExecuteRequest, matched back to that request by CorrelationId. This class has
    /// no binary serializer.
    /// </summary>
    [Serializable]
    public class ExecuteResponse
    {
        public ExecuteResponse()
        {
            // A new response reports no error and an empty byte array instead of null.
            Error = ResponseError.None;
            ResponseBytes = new byte[0];
        }

        /// <summary>
        /// If Executed by the server, this will be the TCP Client reference
        /// </summary>
        public ITcpClientAdapter Client { get; set; }

        /// <summary>
        /// Generated response from the logger for the request
        /// </summary>
        public byte[] ResponseBytes { get; set; }

        /// <summary>
        /// Error condition of the response
        /// </summary>
        public ResponseError Error { get; set; }

        /// <summary>
        /// An error message if present. Null if no error condition
        /// </summary>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// UUID of the request that generated this response
        /// </summary>
        public Guid CorrelationId { get; set; }
    }
}
