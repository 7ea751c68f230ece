using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Belmeto.Logger.Parser.SymphoniePro;
using Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution;
using Belmeto.LoggerApp.Reporting.SymPro.SummaryReport;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using Belmeto.Tests.LoggerApp;
using Belmeto.Tests.Parser;
using Telerik.Reporting;
using Xunit;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Tests.Reporting
{
    public class ReportTests : IDisposable
    {
        private const int Records = 3 * 144;
        private readonly string _dir = Directory.CreateTempSubdirectory("reports-").FullName;

        public void Dispose() => Directory.Delete(_dir, true);

        /// <summary>
        /// The site of a database that holds one package of three days of 10-minute records: wind
        /// speed on channels 1 (raw averages 4, 8, 12, 16 in turn) and 2 (2, 4, 6, 8; both scaled by
        /// the builder's slope 0.765 and offset 0.35) and wind direction on channel 13 (100 degrees
        /// every third record, else 280).
        /// </summary>
        private ISymPROSite OpenSite()
        {
            var start = RldBuilder.DefaultStart;
            var package = RldBuilder.Package(820600042, start);
            package.DataPoints.Add(RldBuilder.Logger(package, 42));
            package.DataPoints.Add(RldBuilder.DigitalChannel(package, 1, "Anemometer 80m"));
            package.DataPoints.Add(RldBuilder.DigitalChannel(package, 2, "Anemometer 80m"));
            var vane = new DailyAnalogChannel
            {
                Channel = 13,
                TimeStamp = start,
                Rate = new ChannelRates { DataPointPeriodSec = 600, SampleRateMs = 2000, StatisticalDataEnabled = true, DataType = SVDataType.Vane }
            };
            vane.Desc.Sensor = new SensorDescriptor { Height = 78, Bearing = 0, Slope = 0.351, Offset = 0, Description = "Vane 78m", SerialNum = "SN13" };
            vane.Desc.Units = "deg";
            package.DataPoints.Add(vane);
            for (var i = 1; i <= Records; i++)
            {
                var time = start.AddMinutes(10 * i);
                package.DataPoints.Add(RldBuilder.Anemometer(time, 1, 4 + i % 4 * 4));
                package.DataPoints.Add(RldBuilder.Anemometer(time, 2, 2 + i % 4 * 2));
                package.DataPoints.Add(new VaneDataPoint { TimeStamp = time, Channel = 13, Average = i % 3 == 0 ? 100 : 280, SD = 5, GustDir = 280 });
            }
            var rld = Path.Combine(_dir, "site.rld");
            new RawFileWriter().WriteFile(new FileReadResult { Header = RldBuilder.Header(820600042, 42, start.AddMinutes(10 * Records)), RootPackage = package }, rld);
            return SiteListTests.ImportedSite(rld, Path.Combine(_dir, "site.sdf"));
        }

        private static DataSeriesDescriptor WindSpeed(byte channel = 1)
        {
            return new DataSeriesDescriptor { Channel = channel, SensorType = SVDataType.Anem, DataType = ChannelDataType.Average, Units = "m/s", DisplayName = channel + " Anemometer 80m" };
        }

        private static double Scaled(double raw) => raw * 0.765f + 0.35f;

        [Fact]
        public async Task SummaryRowsHoldEachChannelsStatisticsAndThePrevailingDirection()
        {
            var site = OpenSite();

            // The rows that GetSummaryReportAsync binds to the layout's table.
            var rows = (await new SummaryReport(site).GetSummaryReportDataAsync(null, null, SummaryReportChannels.All)).Item1;

            // The two anemometers share their units; each has its own row. Raw averages r, 2r, 3r,
            // 4r in turn: mean 2.5r, lowest r, highest 4r, highest sample (twice the average) 8r.
            Assert.Equal(new[] { 1, 2, 13 }, rows.Select(r => r.ChannelNumber));
            foreach (var (speed, raw) in new[] { (rows[0], 4), (rows[1], 2) })
            {
                Assert.Equal(Scaled(2.5 * raw), speed.Average.Value, 4);
                Assert.Equal(Scaled(raw), speed.MinIntervalAverage.Value, 4);
                Assert.Equal(Scaled(4 * raw), speed.MaxIntervalAverage.Value, 4);
                Assert.Equal(Scaled(8 * raw), speed.MaxSample.Value, 4);
            }
            var direction = rows[2];
            Assert.Equal((100 + 2 * 280) / 3.0, direction.Average.Value, 4);
            Assert.Equal("W", direction.PrevailingWindDirection);

            // The report stops where it looks its table up by the name "table2": the layout names
            // the table with a hidden string, which answers its id here.
            await Assert.ThrowsAsync<IndexOutOfRangeException>(() => new ReportManager().GenerateReportAsync(site, new ReportDescriptor { Type = ReportType.Summary }, null, null, SummaryReportChannels.All));
        }

        [Fact]
        public async Task TimeSeriesPointsAreHourlyAveragesOfEachSeriesBetweenStartAndStop()
        {
            var site = OpenSite();
            var start = RldBuilder.DefaultStart.AddDays(1);
            var descriptor = new ReportDescriptor { Type = ReportType.TimeSeries, ReportName = "Wind", DataSeries = new[] { WindSpeed(1), WindSpeed(2) }, AveragingInterval = AveragingInterval.SixtyMinutes };

            var source = await new ReportManager().GenerateReportAsync(site, descriptor, start, start.AddDays(1), SummaryReportChannels.All);

            var report = (TimeSeriesReportLayout)((InstanceReportSource)source).ReportDocument;
            Assert.Equal("Wind", report.ReportParameters["ReportName"].Value);
            var graph = (Graph)report.Items.Find("graphReport", true).Single();
            var points = ((IEnumerable<SeriesDataPoint>)((ObjectDataSource)graph.DataSource).DataSource).ToList();
            // One point an hour of the second day a series (the stop is not included); the first
            // hour holds the records of 00:00 to 00:50, raw averages 4, 8, 12, 16, 4, 8 on channel 1
            // and half those on channel 2.
            Assert.Equal(48, points.Count);
            Assert.All(points, p => Assert.InRange(p.Date, start, start.AddHours(23)));
            Assert.Equal(new[] { "1 Anemometer 80m", "2 Anemometer 80m" }, points.Select(p => p.Legend).Distinct());
            foreach (var (legend, raw) in new[] { ("1 Anemometer 80m", 52 / 6.0), ("2 Anemometer 80m", 26 / 6.0) })
            {
                var first = points.First(p => p.Legend == legend);
                Assert.Equal(start, first.Date);
                Assert.Equal(Scaled(raw), first.Value, 4);
            }

            // A range after the records holds no readings: the layout comes without chart data.
            source = await new ReportManager().GenerateReportAsync(site, descriptor, start.AddDays(5), start.AddDays(6), SummaryReportChannels.All);
            report = (TimeSeriesReportLayout)((InstanceReportSource)source).ReportDocument;
            Assert.Null(((Graph)report.Items.Find("graphReport", true).Single()).DataSource);
        }

        [Fact]
        public async Task ExportingATimeSeriesWritesTheReportFile()
        {
            var descriptor = new ReportDescriptor { Type = ReportType.TimeSeries, ReportName = "Wind", DataSeries = new[] { WindSpeed() }, AveragingInterval = AveragingInterval.SixtyMinutes };
            var file = Path.Combine(_dir, "report.pdf");

            // As the export dialog calls it for a date range: the three days of records, as a PDF.
            await new ReportManager().ExportReport(OpenSite(), descriptor, RldBuilder.DefaultStart, RldBuilder.DefaultStart.AddDays(3), file, ExportFileTypes.Pdf);

            Assert.True(File.Exists(file));
        }

        [Fact]
        public async Task FrequencyDistributionCountsTheShareOfEachWholeMetrePerSecond()
        {
            var site = OpenSite();
            var descriptor = new ReportDescriptor { Type = ReportType.FrequencyDistribution, DataSeries = new[] { WindSpeed() } };

            var source = await new ReportManager().GenerateReportAsync(site, descriptor, null, null, SummaryReportChannels.All);

            var bins = Assert.Single(((FrequencyDistributionReportSource)source).Series);
            Assert.Equal(46, bins.Count);
            // A quarter of the records have raw average 8, which scales to 6.47 m/s: bin 6.
            Assert.Equal(25, bins.Single(b => b.Category == "6").Value);
            Assert.Equal(100, bins.Sum(b => b.Value));
        }

        [Fact]
        public async Task ReportTypeWithoutABuilderGivesNull()
        {
            var descriptor = new ReportDescriptor { Type = ReportType.WindRose, DataSeries = new[] { WindSpeed() } };

            Assert.Null(await new ReportManager().GenerateReportAsync(OpenSite(), descriptor, null, null, SummaryReportChannels.All));
        }
    }
}
