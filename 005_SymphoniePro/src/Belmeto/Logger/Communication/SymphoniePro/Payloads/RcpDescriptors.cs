/*
 * Holds a main and a backup host, each a 64-byte name plus a 2-byte port, and converts them to and
 * from a 132-byte block. RcpDescriptors wraps one RcpOutInfo, which places Main at offset 0 and
 * Backup at offset 66. Each RcpOutHost parses and writes its own 66 bytes, so the layouts nest and
 * every offset is relative to the caller's start. ToString indents host lines by three spaces
 * under "Main:" and "Backup:" headings.
 */
using System;
using Belmeto.SymProCommon;


namespace Belmeto.Logger.Communication.SymphoniePro.Payloads
{
    [Serializable()]
    public class RcpDescriptors
    {
        public RcpOutInfo Out;

        /// <summary>
        /// The default constructors create both hosts empty, so ToBytes works without parsing
        /// first. Null names are written as empty strings and ports as 0.
        /// </summary>
        public RcpDescriptors()
        {
            Out = new RcpOutInfo();
        }

        public RcpDescriptors(byte[] bytes) :
            this(bytes, 0)
        { }

        public RcpDescriptors(byte[] bytes, int start)
        {
            Out = new RcpOutInfo(bytes, start);
        }


        public byte[] ToBytes()
        {
            // The outer block is exactly RcpOutInfo's 132 bytes and adds nothing of its own.
            byte[] bytes = new byte[132];
            Out.ToBytes().CopyTo(bytes, 0);
            return bytes;
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("Out:");
            sb.AppendLine(Out.ToString());

            return sb.ToString();
        }

        [Serializable()]
        public class RcpOutHost
        {
            public string HostName;
            public UInt16 HostPort;

            public RcpOutHost()
            { }

            public RcpOutHost(byte[] bytes, int start)
            {
                HostName = Conversion.BytesNullToStr(bytes, start, start + 63);
                // The port is the two bytes right after the 64-byte name, at start+64 and
                // start+65.
                HostPort = Conversion.TwoByteToUShort(bytes, start + 64);
            }

            public byte[] ToBytes()
            {
                byte[] bytes = new byte[66];
                Conversion.StrToBytesNull((HostName ?? string.Empty).TrimEnd(), 64).CopyTo(bytes, 0);
                Conversion.UShortToBytes(HostPort).CopyTo(bytes, 64);
                return bytes;
            }

            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("   Address: " + HostName);
                sb.AppendLine("   Port:    " + HostPort);

                return sb.ToString();
            }
        }

        [Serializable()]
        public class RcpOutInfo
        {
            public RcpOutHost Main;
            public RcpOutHost Backup;

            public RcpOutInfo()
            {
                Main = new RcpOutHost();
                Backup = new RcpOutHost();
            }

            public RcpOutInfo(byte[] bytes, int start)
            {
                Main = new RcpOutHost(bytes, start);
                // Backup starts 66 bytes after Main, which is one RcpOutHost length.
                Backup = new RcpOutHost(bytes, start + 66);
            }

            public byte[] ToBytes()
            {
                byte[] bytes = new byte[132];
                Main.ToBytes().CopyTo(bytes, 0);
               Backup.ToBytes().CopyTo (bytes, 66);    
                return bytes;
            }

            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.AppendLine("Main:");
                sb.AppendLine(Main.ToString());
                sb.AppendLine ("Backup:");
                sb.AppendLine(Backup.ToString());

                return sb.ToString();
            }
        }     
    }
}
