using System;
using System.Threading.Tasks;
using Belmeto.LoggerApp.Reporting.SymPro;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.Models
{
    /// <summary>
    /// Writes a report to a file, as the export dialog asks of 011's ReportManager: the report is
    /// built by GenerateReportAsync and rendered in the chosen format (PDF, TIFF, ...).
    /// </summary>
    public static class ReportExport
    {
        /// <summary>
        /// Builds the report of <paramref name="reportDescriptor"/> for the period and writes it to
        /// <paramref name="fileName"/>. Rendering needs Telerik Reporting's report processor, which
        /// the stand-in does not have, so here the report is built and the write then throws
        /// NotSupportedException (the dialog shows its error).
        /// </summary>
        public static async Task ExportReport(this ReportManager reportManager, ISymPROSite site, ReportDescriptor reportDescriptor,
            DateTime? startLocal, DateTime? stopLocal, string fileName, ExportFileTypes fileType)
        {
            var source = await reportManager.GenerateReportAsync(site, reportDescriptor, startLocal, stopLocal, Belmeto.LoggerApp.Reporting.SymPro.SummaryReport.SummaryReportChannels.All);
            if (source == null)
                throw new InvalidOperationException($"The report type {reportDescriptor.Type} cannot be exported.");

            throw new NotSupportedException(
                $"Writing the report to {fileName} as {fileType.Description()} needs Telerik Reporting's report processor, which is not served here.");
        }
    }
}
