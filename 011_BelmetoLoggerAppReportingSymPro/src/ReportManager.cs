using System;
using System.Collections;
using System.IO;
using System.Threading.Tasks;
using Belmeto.Logger.Export.SymphoniePro;
using Belmeto.LoggerApp.Reporting.SymPro.FrequencyDistribution;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.Reporting.SymPro.SummaryReport;
using Belmeto.LoggerApp.Reporting.SymPro.TimeSeriesReport;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using Telerik.Reporting;
using Telerik.Reporting.Processing;

namespace Belmeto.LoggerApp.Reporting.SymPro
{
  /// <summary>
  /// Sends each report type to its builder.
  /// </summary>
  public class ReportManager
  {
    #region Variables

    #endregion

    #region Constructors and Destructors
    public ReportManager()
    {

    }

    #endregion // Constructors and Destructors

    #region Public Methods
    /// <summary>
    /// Generates a Telerik <see cref="ReportSource"/> (in a task), handling routing to the correct report type
    /// </summary>
    /// <param name="site"></param>
    /// <param name="reportDescriptor"></param>
    /// <param name="startLocal"></param>
    /// <param name="stopLocal"></param>
    /// <param name="reportChannels"></param>
    /// <returns></returns>
    public async Task<ReportSource> GenerateReportAsync(
      ISymPROSite site,
      ReportDescriptor reportDescriptor, 
      DateTime? startLocal, 
      DateTime? stopLocal,
      SummaryReportChannels reportChannels)
    {
      if (reportDescriptor.Type == ReportType.Summary)
      {
        var report = new SummaryReport.SummaryReport(site);
        // reportChannels is used only by the summary report.
        return (ReportSource)await report.GetSummaryReportAsync(startLocal, stopLocal, reportChannels);
      }

      if (reportDescriptor.Type == ReportType.TimeSeries)
      {
        var report = new TimeSeriesReport.TimeSeriesReport(site);
        return (ReportSource)await report.BuildLayoutAsync(reportDescriptor, startLocal, stopLocal);
      }

      // Any other report type returns null instead of throwing.
      if (reportDescriptor.Type != ReportType.FrequencyDistribution)
        return null;

      // The frequency distribution work is synchronous, so Task.Run keeps the data loading and
      // scaling off the caller's thread.
      return await Task.Run(() => 
      {
        var report = new FrequencyDistributionReport(site, reportDescriptor);
        return new FrequencyDistributionReportSource(reportDescriptor, report.GetTimeSeriesData(startLocal, stopLocal));
      });

    }

    /// <summary>
    /// Builds the report for the period (all channels) and writes it to <paramref name="fileName"/>:
    /// a PDF, or an image (TIFF) through the processor's IMAGE format. A report type without a
    /// builder, or a rendering with errors, raises an exception.
    /// </summary>
    public async Task ExportReport(ISymPROSite site, ReportDescriptor reportDescriptor, DateTime? startLocal, DateTime? stopLocal,
      string fileName, ExportFileTypes fileType)
    {
      var reportSource = await GenerateReportAsync(site, reportDescriptor, startLocal, stopLocal, SummaryReportChannels.All);
      if (reportSource == null)
        throw new InvalidOperationException($"The report type {reportDescriptor.Type} cannot be exported.");

      var deviceInfo = new Hashtable();
      if (fileType != ExportFileTypes.Pdf)
        deviceInfo["OutputFormat"] = fileType.Description();
      var result = new ReportProcessor().RenderReport(fileType == ExportFileTypes.Pdf ? "PDF" : "IMAGE", reportSource, deviceInfo);
      if (result.HasErrors)
        throw new AggregateException(result.Errors);

      File.WriteAllBytes(fileName, result.DocumentBytes);
    }

    #endregion // Public Methods
  }
}
