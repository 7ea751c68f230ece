// Part of the logger stand-in: the packages the logger records, written as .rld files with the
// project's own writer (006 RawFileWriter): the logger record (site, iPack) and, for two
// anemometer channels, their daily record and a 10-minute record each for the hour before the
// package's time. A logger encrypts whole 8-byte blocks: the writer leaves a last part block
// plain, so here it is filled with zeros and encrypted (with the blank key the writer uses).
using System;
using System.IO;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;

namespace Belmeto.Stubs.LoggerStandIn
{
    public static class PackageWriter
    {
        private const byte LoggerComponentType = 12;

        /// <summary>The .rld bytes of package number (its sequence) recorded up to time.</summary>
        public static byte[] Write(LoggerState state, uint number, DateTime time)
        {
            var package = new Package { SpecVersion = RawFileReader.CURRENT_PACKAGE_SPEC };
            package.Header = new PackageHeader(package.SpecVersion)
            {
                Source = state.LoggerSerial,
                TimeStamp = time,
                SequenceNumber = number,
                ComponentType = LoggerComponentType,
                Revision = 1
            };

            // The logger record, made from an empty record of its type and then filled.
            var record = new byte[DataPoint.ByteLength(DataPoint.DATAPOINTTYPES.DailySVLogger, package)];
            record[2] = (byte)(3 * 64 + (int)DataPoint.DATAPOINTTYPES.DailySVLogger - 100);
            var logger = (DailySVLogger)DataPoint.DecodeBytes(record, package);
            logger.SiteDesc.SiteNumber = state.SiteNumber;
            logger.SiteDesc.SiteDescription = state.SiteDescription;
            logger.IPack.SerialNumber = state.IPackSerial;
            package.DataPoints.Add(logger);

            // Per anemometer channel: its daily record (rates and sensor), then its wind speed
            // from the digital counts (0.1 m/s per count over the period).
            for (byte channel = 1; channel <= 2; channel++)
            {
                var daily = new DailyDigitalChannel
                {
                    Channel = channel,
                    TimeStamp = package.TimeStamp,
                    Rate = new ChannelRates { DataPointPeriodSec = 600, SampleRateMs = 2000, StatisticalDataEnabled = true }
                };
                daily.Desc.Sensor = new SensorDescriptor
                {
                    Height = (ushort)(40 * channel),
                    Bearing = 270,
                    Slope = 0.765,
                    Offset = 0.35,
                    Description = "Anemometer " + (40 * channel) + "m",
                    SerialNum = "A" + state.LoggerSerial + channel
                };
                package.DataPoints.Add(daily);

                for (int i = 5; i >= 0; i--)
                {
                    double average = (state.DigitalCounts[channel - 1] + 40 + 3 * i) / 10.0;
                    package.DataPoints.Add(new AnemometerDataPoint
                    {
                        TimeStamp = time.AddMinutes(-10 * i),
                        Channel = channel,
                        Average = average,
                        Minimum = average / 2,
                        Maximum = average * 2,
                        SD = 0.5,
                        Gust = average * 2
                    });
                }
            }

            var header = new byte[FileHeader.MAX_STRUCTHEADERLENGTH];
            header[0] = 2;
            header[1] = (byte)FileHeader.PackageFileFormat.ENCRYPTED_BLANK;
            Conversion.UIntToBytes(state.LoggerSerial).CopyTo(header, 2);
            Conversion.DateToBytes(time).CopyTo(header, 6);
            Conversion.UIntToBytes(number).CopyTo(header, 10);
            header[14] = LoggerComponentType;
            Conversion.UIntToBytes(state.SiteNumber).CopyTo(header, 15);

            var path = Path.Combine(Path.GetTempPath(), "standin-" + Guid.NewGuid().ToString("N") + ".rld");
            try
            {
                new RawFileWriter().WriteFile(new FileHeader(header), package, path);
                var bytes = File.ReadAllBytes(path);
                int part = (bytes.Length - header.Length) % 8;
                if (part != 0)
                {
                    Array.Resize(ref bytes, bytes.Length + 8 - part);
                    var block = new byte[8];
                    Array.Copy(bytes, bytes.Length - 8, block, 0, 8);
                    XTEA.EncryptTea(block, new uint[4]);
                    block.CopyTo(bytes, bytes.Length - 8);
                }

                return bytes;
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
