// Part of the logger stand-in: settings the logger keeps as blocks. A set command stores the
// block (cut or padded to the block's size); its get command returns it. Blocks not yet written
// are built from the logger's state where the program reads values from them, else zeros.
using System;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterSettingsCommands()
        {
            Setting(394, 393, 165);    // channel rates (digital, analog, diagnostic, header)
            Setting(402, 401, 31);     // channel configuration
            Setting(412, 413, 1404);   // channel descriptors
            Setting(534, 535, 120);    // serial channel rates
            Setting(536, 537, 888);    // serial channel descriptors 1-12
            Setting(538, 539, 888);    // serial channel descriptors 13-24
            Setting(543, 544, 50);     // calculated channel rates
            Setting(545, 546, 370);    // calculated channel descriptors
            Setting(507, 509, 65);     // time service
            Setting(480, 481, 34);     // call schedule
            Setting(483, 485, 132);    // RCP hosts
            Setting(486, 488, 706);    // SMTP
            Setting(475, 476, 304);    // PPP
            Setting(471, 473, 82, EthernetBlock);   // Ethernet settings
            Setting(519, 518, 165, ModbusBlock, ModbusWritten);   // Modbus descriptor

            // Site descriptor: the site number, description, location and project, position,
            // time zone and units; the equipment record reports what it holds.
            Setting(415, 416, 76, SiteBlock, SiteWritten);
        }

        /// <summary>
        /// site number, description (20), location (20), project (20), longitude and latitude
        /// (1e-7 degrees), altitude (m), time zone (quarter hours), flags (bits 0-1 units, bit 2
        /// location locked).
        /// </summary>
        private byte[] SiteBlock()
        {
            var s = State;
            return new PayloadWriter().U32(s.SiteNumber).Text(s.SiteDescription, 20).Text(s.LocationName, 20).Text(s.ProjectName, 20)
                .I32((int)Math.Round(s.Longitude * 1e7)).I32((int)Math.Round(s.Latitude * 1e7))
                .I16((short)Math.Round(s.Altitude)).U8((byte)(sbyte)(s.TimeZoneOffset * 4))
                .U8((byte)((s.Units & 3) | (s.LocationLocked ? 4 : 0))).ToArray();
        }

        private void SiteWritten(byte[] b)
        {
            var s = State;
            s.SiteNumber = BigEndian.ReadUInt32(b, 0);
            s.SiteDescription = BigEndian.ReadString(b, 4, 20);
            s.LocationName = BigEndian.ReadString(b, 24, 20);
            s.ProjectName = BigEndian.ReadString(b, 44, 20);
            s.Longitude = (int)BigEndian.ReadUInt32(b, 64) / 1e7;
            s.Latitude = (int)BigEndian.ReadUInt32(b, 68) / 1e7;
            s.Altitude = (short)BigEndian.ReadUInt16(b, 72);
            s.TimeZoneOffset = (sbyte)((sbyte)b[74] / 4);
            s.Units = (byte)(b[75] & 3);
            s.LocationLocked = (b[75] & 4) != 0;
        }

        /// <summary>Static IP, subnet mask, gateway, DNS 1 and 2 (16 each), flags (bit 7 DHCP, bit 6 BGAN).</summary>
        private byte[] EthernetBlock()
        {
            return new PayloadWriter().Text("192.168.10.20", 16).Text("255.255.255.0", 16).Text("192.168.10.1", 16)
                .Text("192.168.10.1", 16).Text("9.9.9.9", 16).U8(0x80).U8(0).ToArray();
        }

        /// <summary>power-on enable, slave address, server port, security enable, 10 addresses (16 each).</summary>
        private byte[] ModbusBlock()
        {
            return new PayloadWriter().U8((byte)(State.ModbusEnabled ? 1 : 0)).U8(1).U16(502).U8(0).Zeros(160).ToArray();
        }

        private void ModbusWritten(byte[] b)
        {
            State.ModbusEnabled = b[0] != 0;
        }

        /// <summary>A get command answers the stored block, a set command stores into it.</summary>
        private void Setting(ushort get, ushort set, int size, Func<byte[]> initial = null, Action<byte[]> written = null)
        {
            Func<byte[]> read = () =>
            {
                byte[] block;
                if (!State.Blocks.TryGetValue(get, out block))
                {
                    block = new byte[size];
                    var first = initial?.Invoke();
                    if (first != null)
                        Array.Copy(first, block, Math.Min(size, first.Length));
                    State.Blocks[get] = block;
                }

                return (byte[])block.Clone();
            };
            On(get, r => read());
            On(set, r =>
            {
                var block = new byte[size];
                Array.Copy(r.Payload, block, Math.Min(size, r.Payload.Length));
                State.Blocks[get] = block;
                written?.Invoke(block);
                return None;
            });
        }
    }
}
