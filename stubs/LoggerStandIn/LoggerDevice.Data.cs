// Part of the logger stand-in: measurement data. The logger holds packages (.rld files, see
// LoggerState.Packages), summarises them, prepares one as a file for block reads, keeps sent
// marks per stream and a lock that one downloader holds at a time.
using System;
using System.Linq;

namespace Belmeto.Stubs.LoggerStandIn
{
    public sealed partial class LoggerDevice
    {
        private const uint NoPackage = uint.MaxValue;

        /// <summary>Size of the measurement partition in bytes.</summary>
        public uint PartitionSize = 64 * 1024 * 1024;

        private void RegisterDataCommands()
        {
            // Package range: first and last package numbers with a time stamp in [start, end].
            On(33, r =>
            {
                DateTime start = BigEndian.FromSeconds(U32(r, 0)), end = BigEndian.FromSeconds(U32(r, 4));
                var inRange = State.Packages.Where(p => p.Time >= start && p.Time <= end).Select(p => p.Number).ToList();
                return new PayloadWriter()
                    .U32(inRange.Count == 0 ? NoPackage : inRange.Min())
                    .U32(inRange.Count == 0 ? NoPackage : inRange.Max()).ToArray();
            });
            // Data summary: most recent and oldest package, partition size, then per stream (SD,
            // RCP, SMTP) the oldest package not marked sent and the bytes not sent.
            On(34, r =>
            {
                var w = new PayloadWriter()
                    .U32(State.Packages.Count == 0 ? NoPackage : State.Packages.Max(p => p.Number))
                    .U32(State.Packages.Count == 0 ? NoPackage : State.Packages.Min(p => p.Number))
                    .U32(PartitionSize);
                for (byte stream = 0; stream < 3; stream++)
                {
                    var unsent = State.Packages.Where(p => !p.Marked.Contains(stream)).ToList();
                    w.U32(unsent.Count == 0 ? NoPackage : unsent.Min(p => p.Number))
                        .U32((uint)unsent.Sum(p => p.Bytes.Length));
                }

                return w.ToArray();
            });
            // Prepare a package as a file: package number, format. Answers address, length and
            // number; length 0 when there is no such package.
            On(32, r =>
            {
                uint number = U32(r, 0);
                var package = State.Packages.FirstOrDefault(p => p.Number == number);
                // The file is kept in whole 8-byte blocks, so its length is a multiple of 8.
                var bytes = package?.Bytes ?? new byte[0];
                State.PreparedFile = new byte[(bytes.Length + 7) / 8 * 8];
                bytes.CopyTo(State.PreparedFile, 0);
                return new PayloadWriter().U32(0).U32((uint)State.PreparedFile.Length).U32(number).ToArray();
            });
            // Read a block of the prepared file: offset, size. Past the end reads zeros.
            On(503, r =>
            {
                uint offset = U32(r, 0);
                int size = r.Payload.Length >= 6 ? BigEndian.ReadUInt16(r.Payload, 4) : 0;
                if (size == 0 || size > MaxPayload)
                    throw Fail(UnknownCommand);
                var block = new byte[size];
                if (offset < State.PreparedFile.Length)
                    Array.Copy(State.PreparedFile, offset, block, 0, Math.Min(size, State.PreparedFile.Length - (int)offset));
                return block;
            });
            // Lock for downloading: timeout, name (20). Answers the lock value (0: held by another
            // name) and the holder's name.
            On(515, r =>
            {
                string name = BigEndian.ReadString(r.Payload, 4, Math.Min(20, Math.Max(0, r.Payload.Length - 4)));
                if (State.PackageLock == 0 || State.PackageLockOwner == name)
                {
                    if (State.PackageLock == 0)
                        State.PackageLock = State.NextLock++;
                    State.PackageLockOwner = name;
                    return new PayloadWriter().U32(State.PackageLock).Text(name, 20).ToArray();
                }

                return new PayloadWriter().U32(0).Text(State.PackageLockOwner, 20).ToArray();
            });
            // CLOSE_OPEN_PACKAGE: the package being recorded is closed and stored as the next
            // package (made by PackageSource; none when it is null).
            On(45, r =>
            {
                if (PackageSource != null)
                {
                    uint number = State.Packages.Count == 0 ? 1 : State.Packages.Max(p => p.Number) + 1;
                    var time = State.Now;
                    State.Packages.Add(new StoredPackage { Number = number, Time = time, Bytes = PackageSource(number, time) });
                }

                return None;
            });
            // Time stamp of a package (the token is its number): version, reference, sequence,
            // seconds since 1970, the token back (0 when there is no such package), reserved,
            // checksum (sum of the bytes before it).
            On(547, r =>
            {
                uint token = U32(r, 0);
                var package = State.Packages.FirstOrDefault(p => p.Number == token);
                var w = new PayloadWriter().U8(1).U8(0).U32(token)
                    .U32(package == null ? 0 : BigEndian.ToSeconds(package.Time)).U32(package == null ? 0 : token).U8(0);
                uint sum = 0;
                foreach (var b in w.ToArray())
                    sum += b;
                return w.U32(sum).ToArray();
            });
            // Erase the measurement data: every package goes.
            On(172, r =>
            {
                State.Packages.Clear();
                State.PreparedFile = new byte[0];
                return None;
            });
        }

        /// <summary>Makes the .rld bytes of a new package (number, time stamp); PackageWriter by default.</summary>
        public Func<uint, DateTime, byte[]> PackageSource;

        /// <summary>Records packages: count of them, one a day, the last ending at the logger's time.</summary>
        public void Record(int count)
        {
            lock (_lock)
            {
                var end = State.Now;
                end = new DateTime(end.Year, end.Month, end.Day, end.Hour, end.Minute / 10 * 10, 0);
                for (int i = count - 1; i >= 0; i--)
                {
                    uint number = State.Packages.Count == 0 ? 1 : State.Packages.Max(p => p.Number) + 1;
                    var time = end.AddDays(-i);
                    State.Packages.Add(new StoredPackage { Number = number, Time = time, Bytes = PackageSource(number, time) });
                }
            }
        }

        /// <summary>Stores a package (an .rld file) as the logger's.</summary>
        public void AddPackage(uint number, DateTime time, byte[] rld)
        {
            lock (_lock)
                State.Packages.Add(new StoredPackage { Number = number, Time = time, Bytes = rld });
        }
    }
}
