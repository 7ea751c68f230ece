using System.Collections.Generic;
using MahApps.Metro.Controls;
using Belmeto.Logger.Export.SymphoniePro;

namespace Belmeto.LoggerApp.SymPro.Wpf.Dialogs {
    /// <summary>
    /// Interaction logic for QVEvents.xaml
    /// </summary>
    public partial class QVEvents : MetroWindow {
        public QVEvents() {
            InitializeComponent();
        }

        /// <summary>
        /// The list is bound directly without a copy. The title is supplied by the caller.
        /// A file's events (002's details) and a logger's recent events (012's) share the columns.
        /// </summary>
        public QVEvents(System.Collections.IEnumerable eventList, string windowTitle) {
            InitializeComponent();
            Title = windowTitle;
            GridEvents.ItemsSource = eventList;
        }
    }
}
