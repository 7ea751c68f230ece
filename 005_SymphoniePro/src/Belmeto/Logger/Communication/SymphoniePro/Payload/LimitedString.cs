using System;

namespace Belmeto.Logger.Communication.SymphoniePro.Payload
{
    /// <summary>
    /// This class provids functions to prevent strings to be longer than an closen size. This is helpful because
    /// sometimes there is no null terminated string, so it is needed to add them using the padding charachter 0.
    /// </summary>
    public class LimitedString
    {
        /// <summary>
        /// Starts null; the limit is checked only when Value is set, not when MaxLength changes
        /// later.
        /// </summary>
        private string _value;
        private int _maxLength;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="maxLength"><see cref="MaxLength"/></param>
        public LimitedString(int maxLength)
        {
            MaxLength = maxLength;
        }

        /// <summary>
        /// Maximum length of the string.
        /// </summary>
        public int MaxLength {get => _maxLength; set => _maxLength = value;}

        /// <summary>
        /// Value of the string. An exception is thrown if it is longer than <see cref="MaxLength"/>.
        /// </summary>
        public string Value
        {
            get 
            { 
                return this._value; 
            }
            set 
            {
                // A null value is allowed, since the lifted comparison is false; a string exactly
                // MaxLength long is also allowed.
                if (value?.Length > MaxLength)
                {
                    throw new Exception(string.Format(ResourceStrings.GetString(192499667), MaxLength));
                }
                this._value = value; 
            }
        }
    }
}
