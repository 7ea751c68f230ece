/*
 * A tree node for a checkable list of data series, where each node holds display data for one
 * channel and its child nodes in SubSections. Checking or unchecking a node recomputes its
 * parent's check state, and because the parent's IsChecked setter does the same, the change climbs
 * to the root. A parent ends up checked when at least one direct child is checked and unchecked
 * otherwise; a parent's state is never pushed down to its children.
 */
using System.Collections.ObjectModel;
using System.Linq;
using static Belmeto.SymProCommon.Enums;
using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class DataSeriesItemViewModel : ViewModelBase
    {
        /// <summary>
        /// Null for a root node, which stops the upward recalculation in UpdateCheckState.
        /// </summary>
        private readonly DataSeriesItemViewModel _ParentItem;
        private bool? _IsChecked;
        private bool _IsExpanded;
        private bool _IsEnabled;
        private ObservableCollection<DataSeriesItemViewModel> _SubSections;

        public string DisplayName { get; set; }

        public byte Channel { get; set; }

        public SVDataType SensorType { get; set; }

        public ChannelDataType DataType { get; set; }

        public string Units { get; set; }

        public bool ShowImage { get; set; }

        public bool HasCheckBox { get; set; }

        public bool Header { get; set; }

        public bool? IsChecked
        {
            get { return _IsChecked; }
            // The parent is recalculated before change notification is raised. Setting the same
            // value again does nothing, so the climb ends at the first ancestor whose state is
            // unchanged.
            set
            {
                if (_IsChecked != value)
                {
                    _IsChecked = value;
                    UpdateCheckState();
                    OnPropertyChanged("IsChecked");
                }
            }
        }

        public bool IsExpanded
        {
            get { return _IsExpanded; }
            set
            {
                if (_IsExpanded != value)
                {
                    _IsExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }
            }
        }

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if (_IsEnabled != value)
                {
                    _IsEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        public ObservableCollection<DataSeriesItemViewModel> SubSections
        {
            // Created on first access, so a node that never had children reports an empty
            // collection rather than null.
            get { return _SubSections ?? (_SubSections = new ObservableCollection<DataSeriesItemViewModel>()); }
        }

        public DataSeriesItemViewModel(DataSeriesItemViewModel parent, SVDataType sensorType, bool hasCheckBox = true)
        {
            _ParentItem = parent;
            SensorType = sensorType;
            HasCheckBox = hasCheckBox;
            ShowImage = false;
            // The backing field starts as null, so this assignment always goes through the setter
            // and triggers a recalculation of the parent.
            IsChecked = false;
            IsExpanded = false;
            IsEnabled = true;
        }

        /// <summary>
        /// Re-evaluates the parent from its children and assigns the result through the parent's
        /// setter, which repeats the step one level higher.
        /// </summary>
        void UpdateCheckState()
        {
            if (_ParentItem != null)
            {
                var checkState = _ParentItem.DetermineCheckState();
                _ParentItem.IsChecked = checkState;
            }
        }

        /// <summary>
        /// Never returns null despite the nullable type, and an empty SubSections gives false. A
        /// node with one checked child among several gives true.
        /// </summary>
        bool? DetermineCheckState()
        {
            // True if any of the subitems is checked, otherwise False
            var checkState = (bool?)SubSections.Any(x => x.IsChecked == true);
            return checkState;
        }
    }
}
