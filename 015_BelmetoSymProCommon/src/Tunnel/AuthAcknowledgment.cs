/*
 * Packs an authentication result and the list of loggers it exposes into a byte array and back.
 * The layout is a success flag, then a flag that is true when the list is null, then a ushort
 * record count followed by each LoggerInfo record prefixed with its ushort length. Both directions
 * handle the records with SymProConstants.API_VERSION, so the tunnelClientVersion argument has no
 * effect here.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    /// <summary>
    /// Initial response to TunnelClient authentication request
    /// </summary>
    [Serializable]
    public class AuthAcknowledgment : ICustomSerializable
    {
        /// <summary>
        /// True if authentication successful, otherwise false
        /// </summary>
        public bool Successful { get; set; }

        /// <summary>
        /// List of available Loggers
        /// </summary>
        public List<LoggerInfo> ConnectedLoggers { get; set; }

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
                bw.Write(Successful);
                if (ConnectedLoggers == null)
                {
                    // A null list is written as the single flag true; for example an unsuccessful
                    // reply with no list is just the two bytes 00 01.
                    bw.Write(true);
                }
                else
                {
                    bw.Write(false);
                    // Count and each record length are cast to ushort, so values above 65535 wrap.
                    bw.Write((ushort)ConnectedLoggers.Count);
                    foreach (var logger in ConnectedLoggers)
                    {
                        var serializedLogger = logger.Serialize(SymProConstants.API_VERSION);
                        bw.Write((ushort)serializedLogger.Length);
                        bw.Write(serializedLogger);
                    }
                }

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Deserialize from byte array for network transfer
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static AuthAcknowledgment Deserialize(byte[] data)
        {
            var aa = new AuthAcknowledgment();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                aa.Successful = br.ReadBoolean();
                var listIsNull = br.ReadBoolean();
                // An empty list comes back as an empty list, kept distinct from null by the flag.
                if (listIsNull == false)
                {
                    var count = br.ReadUInt16();
                    aa.ConnectedLoggers = new List<LoggerInfo>();
                    // Loop runs count times, reading each record's length before its bytes.
                    for (int i = 1; i <= count; i++)
                    {
                        var size = br.ReadUInt16();
                        var serialziedLoggerInfo = br.ReadBytes(size);
                        aa.ConnectedLoggers.Add(LoggerInfo.Deserialize(serialziedLoggerInfo, SymProConstants.API_VERSION));
                    }
                }
            }
            return aa;
        }
        
    }
}
