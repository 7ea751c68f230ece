using System.ComponentModel;

namespace iPackAccessDemoClient
{
    /// <summary>
    /// Holds a named value with its raw and scaled text, both as strings. Every setter raises
    /// PropertyChanged, even when the value is unchanged.
    /// </summary>
    public class Register : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the Name of the variable
        /// </summary>
        private string _Name;
        public string Name
        {
            get { return _Name; }
            set
            {
                _Name = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Name"));
            }
        }

        /// <summary>
        /// Gets or sets the raw value of the variable
        /// </summary>
        private string _Raw;
        public string Raw
        {
            get { return _Raw; }
            set
            {
                _Raw = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Raw"));
            }
        }

        /// <summary>
        /// Gets or sets the scaled value of the variable
        /// </summary>
        private string _Scaled;
        public string Scaled
        {
            get { return _Scaled; }
            set
            {
                _Scaled = value;
                OnPropertyChanged(new PropertyChangedEventArgs("Scaled"));
            }
        }

        /// <summary>
        /// Name goes through its property, but no handler can be attached yet, so this first
        /// notification reaches no one.
        /// </summary>
        public Register(string name)
        {
            Name = name;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so callers can raise notifications for names of their own.
        /// </summary>
        public void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, e);
            }
        }
    }
}
