// Part of the logger stand-in: the iPack's Modbus TCP server, on 127.0.0.1 (the public Modbus TCP
// protocol: MBAP header, then the request). It answers function 4 (read input registers) from
// input registers computed from the logger's state at each request, and an exception reply for
// another function (code 1), addresses outside those registers (2) or a count outside 1-125 (3).
// The input registers (32-bit values high word first):
//    0  site number (u32), logger serial (u32), logger model, logger firmware (u32), iPack serial
//       (u32), iPack firmware (u32), battery volts (float), antenna strength, package count
//   15  the logger's clock: year, month, day, hour, minute, second
//   21  per channel (26: the 12 counters in counts, then the 14 analog inputs in volts) the
//       latest measurement's average, SD, minimum and maximum (floats; one sample, so SD 0)
using System;
using System.Net.Sockets;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed class ModbusListener : StandInTcpServer
    {
        /// <summary>Environment variable the stand-in reads the Modbus port from.</summary>
        public const string PortVariable = "BELMETO_MODBUS_PORT";

        private const byte ReadInputRegisters = 4;
        private const int MaxCount = 125;

        private readonly LoggerDevice _device;

        public ModbusListener(LoggerDevice device)
            : base("LoggerStandIn Modbus")
        {
            _device = device;
        }

        /// <summary>The input registers as they stand now (see the top of this file).</summary>
        public ushort[] InputRegisters()
        {
            var s = _device.State;
            var w = new PayloadWriter().U32(s.SiteNumber).U32(s.LoggerSerial).U16(s.LoggerModel).U32(s.LoggerFirmware)
                .U32(s.IPackSerial).U32(s.IPackFirmware).U32(BitConverter.SingleToUInt32Bits(s.BatteryMillivolts / 1000f))
                .U16(s.AntennaStrength).U16((ushort)s.Packages.Count);
            var now = s.Now;
            w.U16((ushort)now.Year).U16((ushort)now.Month).U16((ushort)now.Day).U16((ushort)now.Hour).U16((ushort)now.Minute).U16((ushort)now.Second);
            for (int channel = 0; channel < s.DigitalCounts.Length + s.AnalogCounts.Length; channel++)
            {
                float value = channel < s.DigitalCounts.Length
                    ? s.DigitalCounts[channel]
                    : s.AnalogCounts[channel - s.DigitalCounts.Length] * (s.AdcReferenceMicrovolts / 1e6f) / s.AdcMaximum;
                uint bits = BitConverter.SingleToUInt32Bits(value);
                w.U32(bits).U32(0).U32(bits).U32(bits);
            }

            var bytes = w.ToArray();
            var registers = new ushort[bytes.Length / 2];
            for (int i = 0; i < registers.Length; i++)
                registers[i] = BigEndian.ReadUInt16(bytes, 2 * i);
            return registers;
        }

        protected override void Serve(NetworkStream stream)
        {
            var header = new byte[7];
            while (Running)
            {
                stream.ReadExactly(header);
                var request = new byte[Math.Max(0, BigEndian.ReadUInt16(header, 4) - 1)];
                stream.ReadExactly(request);

                var reply = Answer(request);
                var frame = new byte[7 + reply.Length];
                Array.Copy(header, frame, 4);
                BigEndian.WriteUInt16(frame, 4, (ushort)(reply.Length + 1));
                frame[6] = header[6];
                reply.CopyTo(frame, 7);
                stream.Write(frame, 0, frame.Length);
            }
        }

        /// <summary>The reply to one request: function, byte count, registers; or an exception reply.</summary>
        private byte[] Answer(byte[] request)
        {
            byte function = request.Length > 0 ? request[0] : (byte)0;
            if (function != ReadInputRegisters || request.Length < 5)
                return new byte[] { (byte)(function | 0x80), 1 };
            int start = BigEndian.ReadUInt16(request, 1), count = BigEndian.ReadUInt16(request, 3);
            if (count < 1 || count > MaxCount)
                return new byte[] { (byte)(function | 0x80), 3 };
            var registers = InputRegisters();
            if (start + count > registers.Length)
                return new byte[] { (byte)(function | 0x80), 2 };

            var w = new PayloadWriter().U8(function).U8((byte)(2 * count));
            for (int i = start; i < start + count; i++)
                w.U16(registers[i]);
            return w.ToArray();
        }
    }
}
