/*
 * Supplies the Telerik WPF report viewer's button texts, tooltips and messages from the
 * application's own UI strings instead of the library's built-in text. Each of the 37 properties
 * makes a fresh App.GetUIString call on every read and keeps no copy, so what the viewer shows is
 * whatever that lookup returns at that moment. The key is always "RptViewer" followed by the
 * property name, and every call passes false as the second argument.
 */
using Telerik.ReportViewer.Wpf;

namespace Belmeto.LoggerApp.SymPro.Wpf.Controls.Themes.Windows8
{
    /// <summary>
    /// Only the ITextResources members are implemented here; the class keeps no state and adds no
    /// logic of its own.
    /// </summary>
    internal class CustomTextResources : ITextResources
    {
            /// <summary>
            /// Adding or renaming a property means adding a matching "RptViewer" key that
            /// App.GetUIString can resolve, because the key is built from the property name by hand
            /// in each getter.
            /// </summary>
            public string	AllFiles { get { return App.GetUIString("RptViewerAllFiles", false); } }
            public string	BackToolTip { get { return App.GetUIString("RptViewerBackToolTip", false); } }
            public string	CancelButtonText { get { return App.GetUIString("RptViewerCancelButtonText", false); } }
            public string	CurrentPageToolTip { get { return App.GetUIString("RptViewerCurrentPageToolTip", false); } }
            public string	DocumentMapToolTip { get { return App.GetUIString("RptViewerDocumentMapToolTip", false); } }
            /// <summary>
            /// Message texts like this one are fetched only when the viewer reads the property, so
            /// a failed lookup shows up then, not when the class is created.
            /// </summary>
            public string	ExportError { get { return App.GetUIString("RptViewerExportError", false); } }
            public string	ExportToolTip { get { return App.GetUIString("RptViewerExportToolTip", false); } }
            public string	ExportingMessage { get { return App.GetUIString("RptViewerExportingMessage", false); } }
            public string	FirstPageToolTip { get { return App.GetUIString("RptViewerFirstPageToolTip", false); } }
            public string	ForwardToolTip { get { return App.GetUIString("RptViewerForwardToolTip", false); } }
            public string	InvalidValueForParameter { get { return App.GetUIString("RptViewerInvalidValueForParameter", false); } }
            public string	LabelOf { get { return App.GetUIString("RptViewerLabelOf", false); } }
            public string	LastPageToolTip { get { return App.GetUIString("RptViewerLastPageToolTip", false); } }
            public string	LoadingPageMessage { get { return App.GetUIString("RptViewerLoadingPageMessage", false); } }
            public string	NextPageToolTip { get { return App.GetUIString("RptViewerNextPageToolTip", false); } }
            public string	NoPageToDisplay { get { return App.GetUIString("RptViewerNoPageToDisplay", false); } }
            public string	NoReportError { get { return App.GetUIString("RptViewerNoReportError", false); } }
            /// <summary>
            /// This and the next property are separate keys for the upper and lower page-range
            /// errors, so each can be worded on its own.
            /// </summary>
            public string	PageNumberGreaterThanRangeError { get { return App.GetUIString("RptViewerPageNumberGreaterThanRangeError", false); } }
            public string	PageNumberLessThanRangeError { get { return App.GetUIString("RptViewerPageNumberLessThanRangeError", false); } }
            public string	PageSetupToolTip { get { return App.GetUIString("RptViewerPageSetupToolTip", false); } }
            public string	ParametersToolTip { get { return App.GetUIString("RptViewerParametersToolTip", false); } }
            public string	PreviewButtonText { get { return App.GetUIString("RptViewerPreviewButtonText", false); } }
            public string	PreviousPageToolTip { get { return App.GetUIString("RptViewerPreviousPageToolTip", false); } }
            public string	PrintPreviewToolTip { get { return App.GetUIString("RptViewerPrintPreviewToolTip", false); } }
            public string	PrintToolTip { get { return App.GetUIString("RptViewerPrintToolTip", false); } }
            public string	ProcessingReportMessage { get { return App.GetUIString("RptViewerProcessingReportMessage", false); } }
            public string	RefreshToolTip { get { return App.GetUIString("RptViewerRefreshToolTip", false); } }
            /// <summary>
            /// The two validation-error texts use different keys, one for the parameters area and
            /// one for the parameters themselves.
            /// </summary>
            public string	ReportParametersAreaValidationError { get { return App.GetUIString("RptViewerReportParametersAreaValidationError", false); } }
            public string	ReportParametersNullText { get { return App.GetUIString("RptViewerReportParametersNullText", false); } }
            public string	ReportParametersSelectAllText { get { return App.GetUIString("RptViewerReportParametersSelectAllText", false); } }
            public string	ReportParametersValidationError { get { return App.GetUIString("RptViewerReportParametersValidationError", false); } }
            public string	StopToolTip { get { return App.GetUIString("RptViewerStopToolTip", false); } }
            public string	TotalPagesToolTip { get { return App.GetUIString("RptViewerTotalPagesToolTip", false); } }
            public string	UpdatingParametersMessage { get { return App.GetUIString("RptViewerUpdatingParametersMessage", false); } }
            public string	ZoomToPageWidth { get { return App.GetUIString("RptViewerZoomToPageWidth", false); } }
            public string	ZoomToWholePage { get { return App.GetUIString("RptViewerZoomToWholePage", false); } }
            /// <summary>
            /// Like every getter above it, this one is not cached, so reading it twice makes two
            /// lookups.
            /// </summary>
            public string	ZoomToolTip { get { return App.GetUIString("RptViewerZoomToolTip", false); } }
    }
}
