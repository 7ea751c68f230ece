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
        /// </summary>
        public QVEvents(List<EventItemDetail> eventList, string windowTitle) {
            InitializeComponent();
            Title = windowTitle;
            GridEvents.ItemsSource = eventList;
        }

        /// <summary>
        /// The logger's recent events (012's event details, the same column names), bound directly.
        /// </summary>
        public QVEvents(List<Belmeto.LoggerApp.SymPro.Models.EventItemDetail> eventList, string windowTitle) {
            InitializeComponent();
            Title = windowTitle;
            GridEvents.ItemsSource = eventList;
        }
    }
}
