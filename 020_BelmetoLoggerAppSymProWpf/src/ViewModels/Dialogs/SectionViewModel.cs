/*
 * Holds one node of a tri-state checkbox tree. Setting IsChecked to true or false copies that
 * value down to every child and then makes the parent recompute its own state from its children. A
 * parent becomes true when all its children are checked, false when all are unchecked, and null
 * when they are mixed. A per-node reentrancy flag stops the child-to-parent update from
 * re-entering a parent that is still pushing its value down.
 */
using System.Collections.ObjectModel;
using System.Linq;

using Telerik.Windows.Controls;

namespace Belmeto.LoggerApp.SymPro.Wpf.ViewModels.Dialogs
{
    public class SectionViewModel : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Stays true while this node's IsChecked setter runs. A child updated by this node tries
        /// to set this node's IsChecked, and the flag makes that nested call return at once.
        /// </summary>
        private bool _ReentrancyCheck;
        private readonly SectionViewModel _ParentItem;
        private bool? _IsChecked;
        private bool? _IsEnabled;
        private ObservableCollection<SectionViewModel> _SubSections;

        #endregion

        #region Properties

        public string Name { get; set; }
        public bool IsVisible { get; set; }
        public bool? IsChecked
        {
            get
            {
                return this._IsChecked;
            }
            set
            {
                // Assigning the current value does nothing, so the value is not pushed down, the
                // parent is not recomputed and no change is raised.
                if (this._IsChecked == value)
                {
                    return;
                }

                if (this._ReentrancyCheck)
                {
                    return;
                }

                this._ReentrancyCheck = true;

                // The new value is stored before UpdateCheckState runs, so the children copy it
                // and the parent's count already sees it.
                this._IsChecked = value;

                this.UpdateCheckState();

                this.OnPropertyChanged("IsChecked");

                this._ReentrancyCheck = false;
            }
        }
        public bool? IsEnabled
        {
            get
            {
                return this._IsEnabled;
            }
            set
            {
                if (this._IsEnabled != value)
                {
                    this._IsEnabled = value;
                    this.OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// The collection of sub sections of the current section
        /// </summary>
        public ObservableCollection<SectionViewModel> SubSections
        {
            get { return _SubSections ?? (_SubSections = new ObservableCollection<SectionViewModel>()); }
        }
        #endregion

        #region Constructors

        public SectionViewModel(SectionViewModel parent)
        {
            this._ParentItem = parent;

            this.IsVisible = true;
            // The field starts as null, so this assignment runs the full setter. The node has no
            // children yet, but a parent, if given, recomputes from its current SubSections.
            this.IsChecked = true;
            this.IsEnabled = true;
        }

        #endregion

        #region methods

        #region Private

        /// <summary>
        /// Updates the check state.
        /// </summary>
        private void UpdateCheckState()
        {
            if (this.SubSections.Count > 0)
            {
                this.UpdateChildrenCheckState();
            }

            if (this._ParentItem != null)
            {
                // The parent's new state is set through its public setter, so the change keeps
                // moving up toward the root.
                bool? isChecked = this._ParentItem.DetermineCheckState();
                this._ParentItem.IsChecked = isChecked;
            }
        }

        /// <summary>
        /// Updates the children check state.
        /// </summary>
        private void UpdateChildrenCheckState()
        {
            foreach (var section in this.SubSections)
            {
                // An indeterminate (null) state is not copied down, since it only describes a mix
                // among the children.
                if (this._IsChecked != null)
                {
                    section.IsChecked = this.IsChecked;
                }
            }
        }

        /// <summary>
        /// Determines the check state.
        /// </summary>
        private bool? DetermineCheckState()
        {
            // A null child counts as unchecked here but not in the false count below. Children
            // [true, true] give true, [false, false] give false, and [true, false] or [null,
            // false] give null. A node with no children gives true.
            int checkedChildrenCount = this.SubSections.Count(x => x.IsChecked.GetValueOrDefault());

            if (checkedChildrenCount == this.SubSections.Count)
            {
                return true;
            }

            int uncheckedChildrenCount = this.SubSections.Count(x => x.IsChecked == false);
            if (uncheckedChildrenCount == this.SubSections.Count)
            {
                return false;
            }

            return null;
        }
        #endregion

        #endregion
    }
}
