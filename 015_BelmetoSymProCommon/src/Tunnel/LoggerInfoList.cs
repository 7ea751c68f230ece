/*
 * Wraps a list of LoggerInfo records and turns it into bytes and back with the same layout as the
 * connection list: a null flag, a ushort count, then each record prefixed by its ushort length.
 * Serialize passes its version string to every record, while Deserialize always parses records
 * with SymProConstants.API_VERSION.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Belmeto.SymProCommon.Tunnel
{
    [Serializable]
    public class LoggerInfoList
    {
        public LoggerInfoList()
        {
        }

        public LoggerInfoList(List<LoggerInfo> loggerInfos)
        {
            LoggerInfos = loggerInfos;
        }

        public void Add(LoggerInfo item)
        {
            // Creates the list on first Add, which is also how Deserialize fills it.
            if (LoggerInfos == null)
                LoggerInfos = new List<LoggerInfo>();
            LoggerInfos.Add(item);
        }

        public List<LoggerInfo> LoggerInfos { get; set; }

        /// <summary>
        /// Serialize to byte array for network transfer
        /// </summary>
        /// <returns></returns>
        public byte[] Serialize(string tunnelClientVersionString = "0.0.0")
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                if (LoggerInfos == null)
                {
                    bw.Write(true);
                }
                else
                {
                    bw.Write(false);
                    // Count and record lengths are cast to ushort; values above 65535 wrap.
                    bw.Write((ushort)LoggerInfos.Count);
                    foreach (var logger in LoggerInfos)
                    {
                        var serializedLogger = logger.Serialize(tunnelClientVersionString);
                        bw.Write((ushort)serializedLogger.Length);
                        bw.Write(serializedLogger);
                    }
                }

                return ms.ToArray();
            }
        }

        public static LoggerInfoList Deserialize(byte[] data)
        {
            LoggerInfoList lia = new LoggerInfoList();

            using (var ms = new MemoryStream(data))
            using (var br = new BinaryReader(ms))
            {
                bool listIsNull = br.ReadBoolean();
                if (listIsNull == false)
                {
                    var count = br.ReadUInt16();
                    // A count of 0 never calls Add, so an empty list that was written comes back
                    // with LoggerInfos null.
                    for (int i = 1; i <= count; i++)
                    {
                        var size = br.ReadUInt16();
                        var serializedLoggerInfo = br.ReadBytes(size);
                        // Whether the three version-gated LoggerInfo bytes are read depends on
                        // SymProConstants.API_VERSION, not on the version given to Serialize.
                        lia.Add(LoggerInfo.Deserialize(serializedLoggerInfo, SymProConstants.API_VERSION));
                    }
                }
            }

            return lia;
        }
    }
}
