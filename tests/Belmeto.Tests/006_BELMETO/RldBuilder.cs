using System;
using System.Linq;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Parser
{
    using Package = Belmeto.Logger.Parser.SymphoniePro.Package;

    /// <summary>
    /// Reusable test helper: builds small .rld files with the project's own RawFileWriter. One
    /// package holds the daily logger record (site), a daily digital channel record (sensor
    /// history) for channel 1, anemometer points on channel 1 every 10 minutes and one event.
    /// The header time is the last point's time, so every point is within the header's
    /// LoggerTime. The writer always writes ENCRYPTED_BLANK; WithCustomKey re-encrypts a written
    /// file as ENCRYPTED_CUSTOM.
    /// </summary>
    public static class RldBuilder
    {
        public const byte LoggerComponentType = 12;

        public static readonly DateTime DefaultStart = new DateTime(2024, 5, 1, 0, 0, 0);

        /// <summary>
        /// A revision 2 file header (the parameterless FileHeader leaves revision 0, which the
        /// writer cannot write).
        /// </summary>
        public static FileHeader Header(uint serial, uint site, DateTime time, uint sequence = 1)
        {
            var bytes = new byte[FileHeader.MAX_STRUCTHEADERLENGTH];
            bytes[0] = 2;
            bytes[1] = (byte)FileHeader.PackageFileFormat.ENCRYPTED_BLANK;
            Conversion.UIntToBytes(serial).CopyTo(bytes, 2);
            Conversion.DateToBytes(time).CopyTo(bytes, 6);
            Conversion.UIntToBytes(sequence).CopyTo(bytes, 10);
            bytes[14] = LoggerComponentType;
            Conversion.UIntToBytes(site).CopyTo(bytes, 15);
            return new FileHeader(bytes);
        }

        public static Package Package(uint serial, DateTime time, uint sequence = 1)
        {
            var package = new Package { SpecVersion = RawFileReader.CURRENT_PACKAGE_SPEC };
            package.Header = new PackageHeader(package.SpecVersion)
            {
                Source = serial,
                TimeStamp = time,
                SequenceNumber = sequence,
                ComponentType = LoggerComponentType,
                Revision = 1
            };
            return package;
        }

        /// <summary>
        /// The daily logger record, decoded from a zeroed record so its configuration parts are
        /// complete, then given the site.
        /// </summary>
        public static DailySVLogger Logger(IPackage package, uint site, string siteDescription = "Test site")
        {
            var length = DataPoint.ByteLength(DataPoint.DATAPOINTTYPES.DailySVLogger, package);
            var record = new byte[length];
            record[2] = (byte)(3 * 64 + (int)DataPoint.DATAPOINTTYPES.DailySVLogger - 100);
            var logger = (DailySVLogger)DataPoint.DecodeBytes(record, package);
            logger.SiteDesc.SiteNumber = site;
            logger.SiteDesc.SiteDescription = siteDescription;
            logger.IPack.SerialNumber = 4242;
            logger.IPack.PCBVersionNumber = 3;
            return logger;
        }

        public static DailyDigitalChannel DigitalChannel(IPackage package, byte channel, string description)
        {
            var daily = new DailyDigitalChannel
            {
                Channel = channel,
                TimeStamp = package.TimeStamp,
                Rate = new ChannelRates { DataPointPeriodSec = 600, SampleRateMs = 2000, StatisticalDataEnabled = true }
            };
            daily.Desc.Sensor = new SensorDescriptor
            {
                Height = 80,
                Bearing = 270,
                Slope = 0.765,
                Offset = 0.35,
                Description = description,
                SerialNum = "SN" + channel
            };
            return daily;
        }

        public static AnemometerDataPoint Anemometer(DateTime time, byte channel, double average)
        {
            return new AnemometerDataPoint
            {
                TimeStamp = time,
                Channel = channel,
                Average = average,
                Minimum = average / 2,
                Maximum = average * 2,
                SD = 0.5,
                Gust = average * 2
            };
        }

        public static EventItem Event(DateTime time, EventClass eventClass, ushort code, params uint[] parameters)
        {
            var item = new EventItem
            {
                TimeStamp = time,
                EventClass = eventClass,
                EventCode = code,
                ParameterCount = (byte)parameters.Length
            };
            for (var i = 0; i < parameters.Length; i++)
                item.Parameters[i] = parameters[i];
            return item;
        }

        /// <summary>
        /// Header and package of a small file: points at start + 10 min, + 20 min ...; the header
        /// time is the last point's time.
        /// </summary>
        public static FileReadResult Build(uint serial, uint site, DateTime start, int points = 3)
        {
            var package = Package(serial, start);
            package.DataPoints.Add(Logger(package, site));
            package.DataPoints.Add(DigitalChannel(package, 1, "Anemometer 80m"));
            for (var i = 1; i <= points; i++)
                package.DataPoints.Add(Anemometer(start.AddMinutes(10 * i), 1, 5 + i));
            package.Events.Add(Event(start.AddMinutes(5), EventClass.Action, 10, 1700000000));

            return new FileReadResult
            {
                Header = Header(serial, site, start.AddMinutes(10 * points)),
                RootPackage = package
            };
        }

        /// <summary>
        /// Writes a small .rld file with RawFileWriter; returns the path.
        /// </summary>
        public static string Write(string path, uint serial, uint site, int points = 3)
        {
            new RawFileWriter().WriteFile(Build(serial, site, DefaultStart, points), path);
            return path;
        }

        /// <summary>
        /// The same file as ENCRYPTED_CUSTOM: the body decrypted with the blank key and encrypted
        /// with the given key, the header's format changed and its CRC made again.
        /// </summary>
        public static byte[] WithCustomKey(byte[] rldBytes, uint[] key)
        {
            var header = new FileHeader(rldBytes);
            var body = rldBytes.Skip(header.FileHeaderLength).ToArray();
            XTEA.DecryptTea(body, new uint[4]);
            XTEA.EncryptTea(body, key);
            header.Format = FileHeader.PackageFileFormat.ENCRYPTED_CUSTOM;
            return header.ToBytes().Concat(body).ToArray();
        }
    }
}
