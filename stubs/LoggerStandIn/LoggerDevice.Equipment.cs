// Part of the logger stand-in: the equipment records (connected equipment, extended record) and
// the device library's own records (equipment info and connection statistics in machine order).
using System;
using Belmeto.SymProCommon;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        /// <summary>Key of the encrypted equipment records: all zero.</summary>
        private static readonly uint[] ZeroKey = { 0u, 0u, 0u, 0u };

        /// <summary>
        /// The 56-byte connected-equipment record: site number, site description (20), iPack
        /// serial, firmware, model, logger serial, firmware, model, flags (bit 7 PIN required,
        /// 6 SD card, 4 user present, 1 iPack present), attempts left, lockout days, battery. A
        /// connection that has passed the PIN challenge is told no PIN is required.
        /// </summary>
        private PayloadWriter EquipmentRecord(PayloadWriter w, LoggerConnection connection)
        {
            var s = State;
            byte flags = 0;
            if (s.PinRequired && connection?.Unlocked != true) flags |= 0x80;
            if (s.SdCardInserted) flags |= 0x40;
            if (s.UserPresent) flags |= 0x10;
            if (s.IPackPresent) flags |= 0x02;
            return w.U32(s.SiteNumber).Text(s.SiteDescription, 20)
                .U32(s.IPackPresent ? s.IPackSerial : 0).U32(s.IPackPresent ? s.IPackFirmware : 0)
                .U16(s.IPackPresent ? s.IPackModel : (ushort)0).U16(0)
                .U32(s.LoggerSerial).U32(s.LoggerFirmware).U16(s.LoggerModel).U16(0)
                .U8(0).U8(flags).U8(s.AttemptsRemaining).U8(s.LockoutDays).U8(0).U8(0)
                .U8(s.BatteryTenthsOfVolt).U8(0);
        }

        /// <summary>nrgcom_GetEquipInfo: the record in machine (little-endian) order.</summary>
        public byte[] NativeEquipmentInfo(LoggerConnection connection)
        {
            lock (_lock)
                return ToLittleEndian(EquipmentRecord(new PayloadWriter(), connection).ToArray(), EquipmentFieldSizes);
        }

        private static readonly int[] EquipmentFieldSizes =
            { 4, -20, 4, 4, 2, 2, 4, 4, 2, 2, 1, 1, 1, 1, 1, 1, 1, 1 };

        /// <summary>
        /// nrgcom_GetConnectionStats: protocol (1), code (2), bytes sent to the logger (4),
        /// bytes received from it (4), seconds connected (4), machine order.
        /// </summary>
        public byte[] NativeConnectionStatistics(LoggerConnection connection)
        {
            lock (_lock)
            {
                var w = new PayloadWriter();
                if (connection == null)
                    w.Zeros(15);
                else
                    w.U8(connection.Protocol).U16(0).U32(connection.Received).U32(connection.Sent)
                        .U32((uint)(DateTime.UtcNow - connection.Opened).TotalSeconds);
                return ToLittleEndian(w.ToArray(), new[] { 1, 2, 4, 4, 4 });
            }
        }

        /// <summary>Reverses each field (a negative size is a byte array, left as is).</summary>
        private static byte[] ToLittleEndian(byte[] bytes, int[] fieldSizes)
        {
            int offset = 0;
            foreach (int size in fieldSizes)
            {
                if (size > 1)
                    Array.Reverse(bytes, offset, size);
                offset += Math.Abs(size);
            }

            return bytes;
        }

        private void RegisterEquipmentCommands()
        {
            // GET_EQUIP_INFO (the tunnel's way): the record, big-endian, encrypted.
            On(465, r => Encrypted(EquipmentRecord(new PayloadWriter(), r.Connection).ToArray()));

            // Extended record: the equipment record, project and location names (20 each),
            // longitude, latitude (1e-7 degrees), altitude (m), time zone offset (h), flags (bits
            // 0-1 units, bit 2 location locked), 4 spare; encrypted.
            On(497, r =>
            {
                var s = State;
                var w = EquipmentRecord(new PayloadWriter(), r.Connection)
                    .Text(s.ProjectName, 20).Text(s.LocationName, 20)
                    .I32((int)Math.Round(s.Longitude * 1e7)).I32((int)Math.Round(s.Latitude * 1e7))
                    .I16((short)Math.Round(s.Altitude)).U8((byte)s.TimeZoneOffset)
                    .U8((byte)((s.Units & 3) | (s.LocationLocked ? 4 : 0))).Zeros(4);
                return Encrypted(w.ToArray());
            });
        }

        private static byte[] Encrypted(byte[] payload)
        {
            XTEA.EncryptTea(payload, ZeroKey);
            return payload;
        }
    }
}
