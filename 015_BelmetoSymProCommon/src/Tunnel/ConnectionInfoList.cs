/*
 * Wraps a list of ConnectionInfo records and turns it into a byte array and back, using a null
 * flag, a ushort count and each record prefixed by its ushort length. Records are serialized with
 * SymProConstants.API_VERSION. Deserialize builds the list through Add, so the list stays null
 * when the count is zero.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    [Serializable]
    public class ConnectionInfoList
    {
        public ConnectionInfoList()
        {
        }

        public ConnectionInfoList(List<ConnectionInfo> infos)
        {
            ConnectionInfos = infos;
        }

        /// <summary>
        /// Creates the list on first use, so Add works on an instance made by the default
        /// constructor.
        /// </summary>
        public void Add(ConnectionInfo item)
        {
            if (ConnectionInfos == null)
                ConnectionInfos = new List<ConnectionInfo>();
            ConnectionInfos.Add(item);
        }

        public List<ConnectionInfo> ConnectionInfos { get; set; }

        /// <summary>
        /// Serialize to byte array for network transfer
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize()
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                if (ConnectionInfos == null)
                {
                    bw.Write(true);
                }
                else
                {
                    bw.Write(false);
                    // Count and record lengths are cast to ushort; values above 65535 wrap.
                    bw.Write((ushort)ConnectionInfos.Count);
                    foreach (var connector in ConnectionInfos)
                    {
                        var serializedConnector = connector.Serialize(SymProConstants.API_VERSION);
                        bw.Write((ushort)serializedConnector.Length);
                        bw.Write(serializedConnector);
                    }
                }

                return ms.ToArray();
            }
        }

        public static ConnectionInfoList Deserialize(byte[] data)
        {
            ConnectionInfoList cia = new ConnectionInfoList();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                bool listIsNull = br.ReadBoolean();
                if (listIsNull == false)
                {
                    var count = br.ReadUInt16();
                    // With a count of 0 the loop never calls Add, so an empty list that was
                    // written comes back as a null ConnectionInfos.
                    for (int i = 1; i <= count; i++)
                    {
                        var size = br.ReadUInt16();
                        var serializedConnectorInfo = br.ReadBytes(size);
                        cia.Add(ConnectionInfo.Deserialize(serializedConnectorInfo));
                    }
                }
            }

            return cia;
        }
    }
}
