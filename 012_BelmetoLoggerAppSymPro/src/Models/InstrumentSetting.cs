using System.Globalization;

namespace Belmeto.LoggerApp.SymPro.Models
{
    /// <summary>
    /// One logger setting as a view edits it: the value read from the logger (OldValue), the value
    /// being edited (CurrentValue) and whether they differ (IsDirty).
    /// </summary>
    public class InstrumentSetting : DirtyableProperty<object>
    {
        public InstrumentSetting()
            : base(null)
        {
        }

        /// <summary>
        /// Sets both values and the name; with resetDirty the setting starts unchanged.
        /// </summary>
        public void SetInstrumentSetting(object currentValue, object oldValue, bool resetDirty, string name)
        {
            this.Name = name;
            this.OldValue = oldValue;
            this.CurrentValue = currentValue;
            if (resetDirty)
            {
                this.IsDirty = false;
            }
        }

        /// <summary>
        /// Puts the edited value back to the value read from the logger.
        /// </summary>
        public void Reset()
        {
            this.CurrentValue = this.OldValue;
            this.IsDirty = false;
        }

        /// <summary>
        /// The number a text holds in the current culture, or null when it holds none.
        /// </summary>
        public static object GetCurrentDoubleValueFromString(string value)
        {
            double result;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out result))
            {
                return result;
            }
            return null;
        }
    }
}
