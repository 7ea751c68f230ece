// Stands in for Telerik Reporting's report processor (Telerik.Reporting.Processing: ReportProcessor,
// RenderingResult), the renderer that turns a report into a PDF or image document: it renders
// nothing and answers an empty document without errors.
using System;
using System.Collections;

namespace Telerik.Reporting.Processing
{
    public class ReportProcessor
    {
        public RenderingResult RenderReport(string format, ReportSource reportSource, Hashtable deviceInfo)
        {
            return new RenderingResult();
        }
    }

    public class RenderingResult
    {
        public byte[] DocumentBytes { get; } = new byte[0];

        public Exception[] Errors { get; } = new Exception[0];

        public bool HasErrors => Errors.Length > 0;
    }
}
