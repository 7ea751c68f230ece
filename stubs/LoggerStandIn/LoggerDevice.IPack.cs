// Part of the logger stand-in: the iPack (modem) side: identity, registration, run status,
// operator, manufacturing records, network settings and GPS.
using System;
using System.Linq;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterModemCommands()
        {
            // Modem identity: revision, region, model (18).
            On(434, r => IPack(() => new PayloadWriter().U8(1).U8(0).Text(State.ModemModel, 18).ToArray()));
            // Registration: antenna strength, priority, registration state (1 home, 0 none).
            On(449, r => IPack(() => new PayloadWriter().U8(State.AntennaStrength).U8(0).U8((byte)(State.IPackOn ? 1 : 0)).ToArray()));
            // Run status: run state, run mode, last error, client count, packed bits (bit 4: Modbus
            // enabled), 2 spare. Sent with a payload it is only answered.
            On(452, r => IPack(() => new PayloadWriter()
                .U8((byte)(State.IPackOn ? 1 : 0)).U8(State.IPackMode).U16(0)
                .U8((byte)State.Connections.Count).U8((byte)(State.ModbusEnabled ? 0x10 : 0)).U8(0).U8(0).ToArray()));
            // Operator: index, access type, name (18). The modem walks through the operators it
            // sees, starting at the one in use: each read gives the next one. Writing picks one
            // (added to the list when new); a keep-alive starts the walk again.
            On(450, r => IPack(() =>
            {
                int index = (State.PickedOperator + State.OperatorScan++) % State.Operators.Count;
                return new PayloadWriter().U8((byte)index).U8(State.OperatorAccessType).Text(State.Operators[index], 18).ToArray();
            }));
            On(451, r => IPack(() =>
            {
                string name = BigEndian.ReadString(r.Payload, 2, Math.Max(0, Math.Min(18, r.Payload.Length - 2)));
                if (!State.Operators.Contains(name))
                    State.Operators.Add(name);
                State.PickedOperator = (byte)State.Operators.IndexOf(name);
                State.OperatorScan = 0;
                State.OperatorAccessType = U8(r, 1);
                return None;
            }));
            // Ethernet status: MAC address (8, low 6 used), speed (Mbit/s), flags (bit 7 full
            // duplex, bit 6 crossover).
            On(523, r => IPack(() => new PayloadWriter().U32((uint)(State.EthernetMac >> 32)).U32((uint)State.EthernetMac)
                .U8(State.EthernetSpeed).U8((byte)(State.EthernetFullDuplex ? 0x80 : 0)).ToArray()));
            // Keep-alive of the modem session.
            On(511, r => IPack(() =>
            {
                State.OperatorScan = 0;
                return None;
            }));
            // GPS position: fix, error code, UTC time, latitude and longitude (1e-7 degrees),
            // satellites, their ids (12), PDOP, HDOP, VDOP, altitude (m).
            On(432, r => IPack(() => new PayloadWriter()
                .U8(1).U16(0).U32(BigEndian.ToSeconds(State.Now))
                .I32((int)Math.Round(State.Latitude * 1e7)).I32((int)Math.Round(State.Longitude * 1e7))
                .U8(7).Bytes(new byte[] { 3, 6, 9, 12, 15, 18, 21, 0, 0, 0, 0, 0 })
                .U16(110).U16(90).U16(140).I16((short)Math.Round(State.Altitude)).ToArray()));
            // Manufacturing records: logger (155), iPack (157); 158 writes the iPack's.
            On(155, r => MfgRecord(State.LoggerMfg));
            On(157, r => IPack(() => MfgRecord(State.IPackMfg)));
            On(158, r => IPack(() =>
            {
                if (r.Payload.Length < 64)
                    throw Fail(UnknownCommand);
                State.IPackMfg.Target = BigEndian.ReadUInt16(r.Payload, 1);
                State.IPackMfg.Model = BigEndian.ReadUInt16(r.Payload, 20);
                State.IPackMfg.Build = BigEndian.ReadUInt16(r.Payload, 37);
                State.IPackMfg.Serial = BigEndian.ReadUInt32(r.Payload, 39);
                State.IPackMfg.Made = BigEndian.ReadUInt32(r.Payload, 43);
                return None;
            }));
        }

        /// <summary>
        /// state, hardware target, signature (15), reserved, assembly model, hash (15), model
        /// version, serial, date made, 2 reserved words, 7 extra, reserved (64 bytes).
        /// </summary>
        private static byte[] MfgRecord(MfgRecord m)
        {
            return new PayloadWriter().U8(1).U16(m.Target).Zeros(15).U16(0).U16(m.Model).Zeros(15)
                .U16(m.Build).U32(m.Serial).U32(m.Made).U32(0).U32(0).Zeros(7).U16(0).ToArray();
        }
    }
}
