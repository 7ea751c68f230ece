/*
 * Collects the details shown at the top of a report: project, site number and description,
 * location, elevation, generation time, product name and version, and the reporting period. Values
 * are read once in the constructor; only ReportTitle raises change notifications, so later
 * assignments to the other properties are not announced to bindings.
 */
using System;
using GalaSoft.MvvmLight.Ioc;
using Belmeto.LoggerApp.SymPro.Interfaces;
using Belmeto.LoggerApp.SymPro.Wpf.AppCode;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Site.Reporting
{
    public class ReportHeaderViewModel : BaseViewModel
    {
        private string _reportTitle;

        /// <summary>
        /// Design-time constructor with fixed sample values and a period from seven to two days
        /// before today.
        /// </summary>
        [PreferredConstructor]
        public ReportHeaderViewModel()
        {
            ReportTitle = string.Empty;
            if (IsInDesignMode)
            {
                ReportTitle = "Wind Rose";
                Project = "Wind Dev. Project";
                SiteNumber = 1234.ToString("000000");
                SiteDescription = "Tower #31";
                Location = "Lakeside, Example State";
                Elevation = "98";
                Generated = $"{DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}";
                Start = new DateTime?(DateTime.Now.Date.AddDays(-7.0));
                Stop = new DateTime?(DateTime.Now.Date.AddDays(-2.0));
            }
        }

        public ReportHeaderViewModel(ISymPROSite site, DateTime? reportStart, DateTime? reportStop, string reportTitle)
        {
            ReportTitle = reportTitle;
            // Each site field is read through null-conditional access, so a missing site or
            // sub-object gives null instead of an exception; SiteNumber is zero-padded to six
            // digits, e.g. 1234 becomes "001234".
            Project = site?.CommonDescriptor?.Identification?.ProjectDescription;
            SiteNumber = site?.CommonDescriptor?.Identification?.SiteNumber.ToString("000000");
            SiteDescription = site?.CommonDescriptor?.Identification?.SiteDescription;
            Location = site?.CommonDescriptor?.Location?.Description;
            // Falls back to the localized "Unknown" text when any link in the chain to the
            // elevation is missing.
            Elevation = site != null && site.CommonDescriptor != null && site.CommonDescriptor.Location != null &&
                        site.CommonDescriptor.Location.Elevation != null
                ? site.CommonDescriptor.Location.Elevation.ToString()
                : App.GetUIString("Unknown");
            Generated = $"{DateTime.Now.ToShortDateString()} {DateTime.Now.ToShortTimeString()}";
            GeneratedBy = $"BELMETO Systems, {App.GetUIString("AboutProductName")} {Utilities.GetApplicationRunningVersion()}";
            Start = reportStart;
            // Stop is cut to midnight of its day while Start is kept exactly as given.
            Stop = reportStop.HasValue
                ? (DateTime?)reportStop.Value.Date
                : reportStop;
        }

        public bool IsReportTitleSet => !string.IsNullOrWhiteSpace(ReportTitle);

        public string ReportTitle
        {
            get { return _reportTitle; }
            set
            {
                _reportTitle = value;
                RaisePropertyChanged(nameof(ReportTitle));
                // IsReportTitleSet is derived from the title, so it is announced with every title
                // change.
                RaisePropertyChanged(nameof(IsReportTitleSet));
            }
        }

        public string SiteNumber { get; set; }

        public string Project { get; set; }

        public string SiteDescription { get; set; }

        public string Location { get; set; }

        public string Elevation { get; set; }

        public DateTime? Start { get; set; }

        public DateTime? Stop { get; set; }

        public string Generated { get; set; }

        public string GeneratedBy { get; set; }
    }
}
