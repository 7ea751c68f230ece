// Part of the logger stand-in: the commands of the logger and its iPack. Each handler reads the
// request payload, changes or reads LoggerState and gives the reply payload (layouts: big-endian,
// Pack = 1, as the program's payload classes read them).
using System;
using System.Linq;
using Belmeto.SymProCommon;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private void RegisterCommands()
        {
            RegisterEquipmentCommands();
            RegisterSecurityCommands();
            RegisterChallengeCommands();
            RegisterClockCommands();
            RegisterPackageCommands();
            RegisterDataCommands();
            RegisterStatusCommands();
            RegisterFirmwareCommands();
            RegisterIPackCommands();
            RegisterModemCommands();
            RegisterSettingsCommands();
        }

        private static uint U32(Request r, int offset)
        {
            if (r.Payload.Length < offset + 4)
                throw Fail(UnknownCommand);
            return BigEndian.ReadUInt32(r.Payload, offset);
        }

        private static byte U8(Request r, int offset)
        {
            if (r.Payload.Length < offset + 1)
                throw Fail(UnknownCommand);
            return r.Payload[offset];
        }

        private static readonly byte[] None = new byte[0];

        private void RegisterClockCommands()
        {
            // RESET: the unit restarts; its clock and settings stay.
            On(1, r => None);
            On(16, r =>
            {
                State.ClockOffset = BigEndian.FromSeconds(U32(r, 0)) - DateTime.UtcNow;
                return None;
            });
            On(17, r => new PayloadWriter().U32(BigEndian.ToSeconds(State.Now)).ToArray());
            // CANCEL_ALL_COMMANDS: stops what runs (a firmware upload).
            On(82, r =>
            {
                State.FirmwareUploadRunning = false;
                return None;
            });
            // Event log: 18 pauses logging for reading, 19 resumes it and answers 1 if it was
            // paused.
            On(18, r =>
            {
                State.EventLoggingPaused = true;
                return None;
            });
            On(19, r =>
            {
                bool wasPaused = State.EventLoggingPaused;
                State.EventLoggingPaused = false;
                return new[] { (byte)(wasPaused ? 1 : 0) };
            });
            // SET_USER_MESSAGE: type, subtype, 80 characters.
            On(512, r =>
            {
                State.UserMessageType = U8(r, 0);
                State.UserMessage = BigEndian.ReadString(r.Payload, 2, Math.Min(80, r.Payload.Length - 2));
                return None;
            });
        }

        private void RegisterSecurityCommands()
        {
            On(499, r =>
            {
                State.Pin = U32(r, 0);
                State.PinRequired = State.Pin != 0;
                return None;
            });
            On(500, r =>
            {
                if (r.Payload.Length == 0)
                    throw Fail(UnknownCommand);
                State.EncryptionKey = r.Payload.ToArray();
                return None;
            });
        }

        private void RegisterPackageCommands()
        {
            // MARK_PACKAGE_SENT: package number, stream.
            On(35, r =>
            {
                uint number = U32(r, 0);
                byte stream = U8(r, 4);
                var package = State.Packages.FirstOrDefault(p => p.Number == number);
                if (package == null)
                    throw Fail(PackageNotFound);
                package.Marked.Add(stream);
                return None;
            });
            // MARK_ALL_PACKAGES_SENT: stream.
            On(36, r =>
            {
                byte stream = U8(r, 0);
                foreach (var package in State.Packages)
                    package.Marked.Add(stream);
                return None;
            });
            // RENEW / RELEASE_PACKAGE_FILE_LOCK: the lock value.
            On(516, r =>
            {
                if (U32(r, 0) != State.PackageLock || State.PackageLock == 0)
                    throw Fail(LockNotHeld);
                return None;
            });
            // Releasing a lock that is not held changes nothing.
            On(517, r =>
            {
                if (U32(r, 0) == State.PackageLock)
                {
                    State.PackageLock = 0;
                    State.PackageLockOwner = string.Empty;
                }

                return None;
            });
        }

        /// <summary>GSCP_MEM_ACCESS_DENIED_ERR: no such package, or a lock not held.</summary>
        public const uint PackageNotFound = 20047;
        public const uint LockNotHeld = 20047;

        private void RegisterFirmwareCommands()
        {
            On(276, r => new[] { State.FwUploadState });
            On(277, r =>
            {
                State.FwUploadState = U8(r, 0);
                return None;
            });
            // START_FIRMWARE_UPLOAD: seconds before the port disconnects; the tower upload runs.
            On(86, r =>
            {
                State.FirmwareUploadTimeoutSeconds = U32(r, 0);
                State.FirmwareUploadRunning = State.Firmware.Complete;
                State.FirmwarePercent = 0;
                return None;
            });
            // CANCEL_FIRMWARE_UPLOAD.
            On(351, r =>
            {
                State.FirmwareUploadRunning = false;
                return None;
            });
            // Firmware image header (the file's first 32 bytes; the rest of the payload is not
            // read): answers status (0 stored, 1 file open, 2 another file open, 3 memory full)
            // and, for an open file, the offset to go on from.
            On(182, r =>
            {
                if (r.Payload.Length < 32)
                    throw Fail(FirmwareImageError);
                var header = r.Payload.Take(32).ToArray();
                if (CyclicRedundancyChecker.CalculateCrc(header, 0, 29) != BigEndian.ReadUInt16(header, 30))
                    throw Fail(FirmwareImageError);
                var store = State.Firmware;
                if (store.Header == null || !store.Header.SequenceEqual(header))
                {
                    uint length = BigEndian.ReadUInt32(header, 21) + 32;
                    if (length > State.FirmwareCapacity)
                        return FirmwareStatus(3, 0);
                    store = State.Firmware = new FirmwareStore { Header = header, Length = length, Image = new byte[length] };
                }

                if (!store.Complete && store.Received >= store.Length)
                    store.Complete = true;
                return store.Complete ? FirmwareStatus(0, store.Length) : FirmwareStatus(1, store.Received);
            });
            // A part of the image: offset, length, bytes.
            On(183, r =>
            {
                var store = State.Firmware;
                uint offset = U32(r, 0);
                int length = r.Payload.Length >= 6 ? BigEndian.ReadUInt16(r.Payload, 4) : -1;
                if (store.Header == null || store.Complete || length < 0 || r.Payload.Length < 6 + length || offset + length > store.Length)
                    throw Fail(FirmwareImageError);
                Array.Copy(r.Payload, 6, store.Image, offset, length);
                store.Received = Math.Max(store.Received, offset + (uint)length);
                return None;
            });
            // FORMAT_FW_FILE_SYSTEM: drops the stored image; the unit reboots (see the reboot
            // status) and is back at the next status read.
            On(252, r =>
            {
                State.Firmware = new FirmwareStore();
                State.Rebooting = true;
                return None;
            });
        }

        /// <summary>Status (1 byte) and offset (u32).</summary>
        private static byte[] FirmwareStatus(byte status, uint offset)
        {
            return new PayloadWriter().U8(status).U32(offset).ToArray();
        }

        /// <summary>GSCP_FW_IMAGE_SIZE_ERR.</summary>
        public const uint FirmwareImageError = 20046;

        private void RegisterIPackCommands()
        {
            // GPACK_GET_MODEM_IDENT: null-terminated text.
            On(263, r => IPack(() => new PayloadWriter().Text(State.ModemIdent, State.ModemIdent.Length + 1).ToArray()));
            On(264, r => IPack(() => new[] { State.AntennaStrength }));
            On(422, r => IPack(() => new[] { State.ModemType }));
            On(446, r => IPack(() => new[] { State.Band }));
            On(447, r => IPack(() =>
            {
                State.Band = U8(r, 0);
                return None;
            }));
            On(441, r => IPack(() => SetModbus(true)));
            On(442, r => IPack(() => SetModbus(false)));
            On(463, r => IPack(() =>
            {
                State.IPackMode = U8(r, 0);
                return None;
            }));
            // TEST_IPACK: the test (power on/off, reset, connection tests) by route.
            On(510, r =>
            {
                byte test = U8(r, 0);
                State.TestConnections.Add(test);
                if (test == 0)
                    State.IPackOn = true;
                else if (test == 6)
                    State.IPackOn = false;
                else if (test == 0x0E)
                    State.IPackReboots++;
                return None;
            });
        }

        /// <summary>Modbus on or off, as its descriptor's power-on flag shows it.</summary>
        private byte[] SetModbus(bool enabled)
        {
            State.ModbusEnabled = enabled;
            byte[] descriptor;
            if (State.Blocks.TryGetValue(519, out descriptor))
                descriptor[0] = (byte)(enabled ? 1 : 0);
            return None;
        }

        /// <summary>An iPack command: fails as the modem does when the iPack is absent or off.</summary>
        private byte[] IPack(Func<byte[]> answer)
        {
            if (!State.IPackPresent || !State.IPackOn)
                throw Fail(ModemTimeout);
            return answer();
        }

        /// <summary>UTMDM_ATCMD_TIMEOUT_ERR.</summary>
        public const uint ModemTimeout = 10045;
    }
}
