// Part of the logger stand-in: status the logger reports: events, SD card, latest measurement,
// security, wiring panel, reboot and firmware update progress, ADC constants.
using System;
using System.Linq;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterStatusCommands()
        {
            // Recent event by index (newest first): time, class, id, text (64); none past the end.
            On(20, r =>
            {
                int index = U8(r, 0);
                if (index >= State.Events.Count)
                    return None;
                var e = State.Events[State.Events.Count - 1 - index];
                return new PayloadWriter().U32(BigEndian.ToSeconds(e.Time)).U8(e.Class).U16(e.Code).Text(e.Text, 64).ToArray();
            });
            // SD card: capacity, bytes free, bytes of measurement data, flags (bit 7 present, 6
            // write protected, 5 processing), volume label (12).
            On(134, r =>
            {
                ulong used = (ulong)State.Packages.Sum(p => (long)p.Bytes.Length);
                byte flags = (byte)((State.SdCardInserted ? 0x80 : 0) | (State.CardWriteProtected ? 0x40 : 0));
                return new PayloadWriter().U32((uint)(State.CardCapacity >> 32)).U32((uint)State.CardCapacity)
                    .U32((uint)((State.CardCapacity - used) >> 32)).U32((uint)(State.CardCapacity - used))
                    .U32((uint)used).U8(flags).Text(State.CardLabel, 12).ToArray();
            });
            // Latest measurement: time, status and error words, 14 analog counts, 12 digital
            // counts, battery and supply values (11 words), 24 serial values (low word of each),
            // 10 calculated values.
            On(396, r =>
            {
                var w = new PayloadWriter().U32(BigEndian.ToSeconds(State.Now)).U16(0).U16(0);
                foreach (var v in State.AnalogCounts) w.U16(v);
                foreach (var v in State.DigitalCounts) w.U32(v);
                w.U16(2500).U16(State.BatteryMillivolts).U16(120).U16(2050).U16(45).U16(3300).U16(5200)
                    .U16(5000).U16(2500).U16(3000).U16(0);
                foreach (var v in State.SerialValues) w.U32(v);
                foreach (var v in State.CalculatedValues) w.U16(v);
                return w.ToArray();
            });
            // Security: PIN enabled, encryption enabled.
            On(498, r => new[] { (byte)(State.PinRequired ? 1 : 0), (byte)(State.EncryptionKey.Any(b => b != 0) ? 1 : 0) });
            // Wiring panel type: get 495, set 496.
            On(495, r => new[] { State.WiringPanelType });
            On(496, r =>
            {
                State.WiringPanelType = U8(r, 0);
                return None;
            });
            // Reboot status: 1 while rebooting; a unit that reports it is back at the next read.
            On(453, r =>
            {
                bool rebooting = State.Rebooting;
                State.Rebooting = false;
                return new[] { (byte)(rebooting ? 1 : 0) };
            });
            // ADC constants: maximum count, reference in microvolts.
            On(513, r => new PayloadWriter().U32(State.AdcMaximum).U32(State.AdcReferenceMicrovolts).ToArray());
            // Firmware update status (payload: acknowledge): the tower upload's process, percent,
            // error code, component name and version. Each read of a running upload moves it on.
            On(352, r =>
            {
                if (State.FirmwareUploadRunning)
                {
                    State.FirmwarePercent = (byte)Math.Min(100, State.FirmwarePercent + 25);
                    if (State.FirmwarePercent == 100)
                        State.FirmwareUploadRunning = false;
                }

                byte process = State.FirmwareUploadRunning ? UploadingProcess : IdleProcess;
                uint version = State.Firmware.Header == null ? 0 : BigEndian.ReadUInt32(State.Firmware.Header, 14);
                return new PayloadWriter()
                    .U32(0).U16(0).U32(State.Firmware.Received).U8(0).U16(0).U16(0).U32(version).U16(0).U16(0).U8(0)
                    .Zeros(3).Text(State.FirmwareComponent, 8).U16(0).U32(State.FirmwareUploadTimeoutSeconds).U16(0).U32(0)
                    .U8(process).U8(State.FirmwarePercent).U32(1).U16(0).U8(IdleProcess).U8(0).ToArray();
            });
        }

        /// <summary>Active process numbers the status reports (idle, uploading the iPack image).</summary>
        public byte IdleProcess = 0x00, UploadingProcess = 0x03;
    }
}
