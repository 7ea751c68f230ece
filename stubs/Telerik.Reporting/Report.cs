// Stands in for Telerik Reporting's report document and report sources (Telerik.Reporting: Report,
// ReportSource, InstanceReportSource, ObjectDataSource, ReportParameter): a report keeps its items,
// page settings, style sheet and parameters as the code sets them; nothing is rendered.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Telerik.Reporting.Drawing;

namespace Telerik.Reporting
{
    public class Report : ReportItemBase, ISupportInitialize
    {
        public PageSettings PageSettings { get; } = new PageSettings();

        public List<StyleRule> StyleSheet { get; } = new List<StyleRule>();

        public Unit Width { get; set; }

        public ReportParameterCollection ReportParameters { get; } = new ReportParameterCollection();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class PageSettings
    {
        public Color BackgroundColor { get; set; }

        public bool Landscape { get; set; }

        public MarginsU Margins { get; set; }

        public System.Drawing.Printing.PaperKind PaperKind { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public object Value { get; set; }
    }

    public class ReportParameterCollection : List<ReportParameter>
    {
        /// <summary>The parameter of that name, or null.</summary>
        public ReportParameter this[string name] => this.FirstOrDefault(p => p.Name == name);
    }

    /// <summary>What a report viewer shows; a report converts to one that holds it.</summary>
    public abstract class ReportSource
    {
        public static explicit operator ReportSource(Report report)
        {
            return new InstanceReportSource { ReportDocument = report };
        }
    }

    public class InstanceReportSource : ReportSource
    {
        public Report ReportDocument { get; set; }
    }

    public class ObjectDataSource
    {
        public object DataSource { get; set; }
    }
}
