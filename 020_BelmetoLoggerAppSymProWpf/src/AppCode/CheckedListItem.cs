using GalaSoft.MvvmLight;

namespace Belmeto.LoggerApp.SymPro.Wpf.AppCode
{
    /// <summary>
    /// An item of a list of check boxes: the item, whether it is checked and whether it may be.
    /// </summary>
    public class CheckedListItem<T> : ObservableObject
    {
        private T _item;
        private bool _isChecked;
        private bool _isEnabled = true;

        public CheckedListItem()
        {
        }

        public CheckedListItem(T item, bool isChecked = false)
        {
            _item = item;
            _isChecked = isChecked;
        }

        public T Item
        {
            get => _item;
            set => Set(ref _item, value);
        }

        public bool IsChecked
        {
            get => _isChecked;
            set => Set(ref _isChecked, value);
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => Set(ref _isEnabled, value);
        }
    }
}
