using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.Logger.Export.SymphoniePro.ExportFormatters;
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.SymProCommon;
using Belmeto.Tests.Parser;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Export
{
    public class ExportTests : IDisposable
    {
        private readonly string _dir = Directory.CreateTempSubdirectory("export-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// A written and read .rld with two anemometer channels (three times each), two
        /// diagnostic records, one communication record and one event.
        /// </summary>
        internal static IFileReadResult ReadSample(string dir)
        {
            var start = RldBuilder.DefaultStart;
            var file = RldBuilder.Build(820600042, 42, start);
            var package = file.RootPackage;
            package.DataPoints.Add(RldBuilder.DigitalChannel(package, 2, "Anemometer 60m"));
            for (var i = 1; i <= 3; i++)
                package.DataPoints.Add(RldBuilder.Anemometer(start.AddMinutes(10 * i), 2, 3 + i));
            package.DataPoints.Add(new DiagnosticDataPoint { TimeStamp = start.AddMinutes(10), Batt12VAvg = 12.5, Batt2VAvg = 2.5, BoardTemp = 21 });
            package.DataPoints.Add(new DiagnosticDataPoint { TimeStamp = start.AddMinutes(20), Batt12VAvg = 12.4, Batt2VAvg = 2.4, BoardTemp = 22 });
            package.DataPoints.Add(new RemoteCommunicationDataPoint { TimeStamp = start.AddMinutes(15), DurationInSec = 30, iPackSN = 4242 });
            var path = Path.Combine(dir, "sample.rld");
            new RawFileWriter().WriteFile(file, path);
            return new RawFileReader().ReadFile(path, false, false, null);
        }

        private static List<string> DataLines(string text) =>
            text.Split(Environment.NewLine).SkipWhile(l => l != "Data").Skip(1).Where(l => l.Length > 0).ToList();

        [Fact]
        public void DumpTransparentWritesHeaderAndOneRowPerTimestampInEveryModeAndClass()
        {
            var file = ReadSample(_dir);
            var histories = TransparentExporter.CreateSensorHistoriesFromRld(file);
            var expectedRows = new Dictionary<DataExportClass, int>
            {
                { DataExportClass.Measurements, 3 }, { DataExportClass.Diagnostic, 2 },
                { DataExportClass.Communication, 1 }, { DataExportClass.Events, 1 }
            };

            foreach (ExportMode mode in Enum.GetValues<ExportMode>().Distinct())
            {
                foreach (var (exportClass, rows) in expectedRows)
                {
                    var memory = new MemoryStream();
                    var writer = new StreamWriter(memory);
                    var result = TransparentExporter.DumpTransparent(null, new CallingAssemblyInfo(CallingAssembly.ExportService, "1.0"), writer,
                        file, mode, exportClass, histories, new ExportConfiguration(), 0, _dir);
                    writer.Flush();
                    var text = System.Text.Encoding.UTF8.GetString(memory.ToArray());

                    Assert.True(result.Item1, $"{mode} {exportClass}: {result.Item2}");
                    Assert.Contains("Site Number:\t000042", text);
                    Assert.Contains("Data Type:\t" + exportClass, text);
                    var lines = DataLines(text);
                    Assert.StartsWith("Timestamp", lines[0]);
                    Assert.Equal(rows, lines.Count - 1);
                    if (exportClass == DataExportClass.Diagnostic)
                    {
                        Assert.All(lines.Skip(1), l => Assert.Equal(lines[0].Split('\t').Length, l.Split('\t').Length));
                    }
                    if (exportClass == DataExportClass.Communication)
                    {
                        Assert.Equal(lines[0].Split(',').Length, lines[1].Split(',').Length);
                    }
                    if (exportClass == DataExportClass.Measurements)
                    {
                        Assert.All(lines.Skip(1), l => Assert.Equal(11, l.Split('\t').Length));
                        Assert.Contains("Ch1_Anem_", lines[0]);
                        Assert.Contains("Ch2_Anem_", lines[0]);
                        Assert.Equal(11, lines[0].Split('\t').Length);
                        Assert.StartsWith("2024-05-01 00:10:00\t", lines[1]);
                    }
                }
            }
        }

        [Fact]
        public void SamplesExportWritesOneRowPerSampleTime()
        {
            var start = RldBuilder.DefaultStart;
            var built = RldBuilder.Build(820600042, 42, start);
            built.RootPackage.DataPoints.Add(new AnemometerRawDataPoint
            {
                TimeStamp = start.AddMinutes(10), Channel = 1, SampleRateMs = 250, Count = new[] { 10.0, 20.0, 30.0 },
                RawLength = (uint)DataPoint.DATAPOINTLENGTHS.SVAnemRaw
            });
            var path = Path.Combine(_dir, "samples.rld");
            new RawFileWriter().WriteFile(built, path);
            var file = new RawFileReader().ReadFile(path, false, false, null);
            var histories = TransparentExporter.CreateSensorHistoriesFromRld(file);
            var logger = file.RootPackage.DataPoints.OfType<DailySVLogger>().Single();
            var writer = new StringWriter();

            var written = new TransparentSamplesExporter().Export(writer, file, histories, logger, 0, ExportMode.Default, new ExportConfiguration(), _dir);

            Assert.True(written);
            var lines = DataLines(writer.ToString());
            Assert.StartsWith("Timestamp\tCh1_Anem_", lines[0]);
            // Counts scaled with the channel's scale factor 0.765 and offset 0.35, 250 ms apart.
            Assert.Equal(new[] { "2024-05-01 00:10:00.000\t8.000000", "2024-05-01 00:10:00.250\t15.650000", "2024-05-01 00:10:00.500\t23.300000" }, lines.Skip(1));
        }

        [Fact]
        public void SamplesExportInEngineeringModeAppliesTheAnalogScaleFactorAndOffset()
        {
            var start = RldBuilder.DefaultStart;
            var file = RldBuilder.Build(820600042, 42, start);
            var analog = new DailyAnalogChannel
            {
                Channel = 13,
                TimeStamp = start,
                Rate = new ChannelRates { DataPointPeriodSec = 600, SampleRateMs = 1000, StatisticalDataEnabled = true, DataType = SVDataType.Generic }
            };
            analog.Desc.Sensor = new SensorDescriptor { Height = 10, Slope = 2, Offset = 1, Description = "Analog 10m", SerialNum = "SN13" };
            analog.Desc.Units = "V";
            file.RootPackage.DataPoints.Add(analog);
            file.RootPackage.DataPoints.Add(new GenericRawDataPoint { TimeStamp = start.AddMinutes(10), Channel = 13, SampleRateMs = 1000, Count = new ushort[] { 10, 20 } });
            var histories = TransparentExporter.CreateSensorHistoriesFromRld(file);
            var logger = file.RootPackage.DataPoints.OfType<DailySVLogger>().Single();
            var writer = new StringWriter();

            Assert.True(new TransparentSamplesExporter().Export(writer, file, histories, logger, 0, ExportMode.Engineering_Standard, new ExportConfiguration(), _dir));

            // The logger's zeroed ADC range leaves the counts as volts: 10 * 2 + 1 and 20 * 2 + 1.
            var lines = DataLines(writer.ToString());
            Assert.StartsWith("Timestamp\tCh13_Analog_", lines[0]);
            Assert.Equal(new[] { "2024-05-01 00:10:00.000\t21.000000", "2024-05-01 00:10:01.000\t41.000000" }, lines.Skip(1));
        }
    }
}
