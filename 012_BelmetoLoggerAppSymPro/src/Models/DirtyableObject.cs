namespace Belmeto.LoggerApp.SymPro.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;

    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Messaging;
    using Belmeto.SymProCommon;

    /// <summary>
    /// Class DirtyableObject.
    /// Implements the <see cref="GalaSoft.MvvmLight.ViewModelBase" />
    /// </summary>
    /// <seealso cref="GalaSoft.MvvmLight.ViewModelBase" />
    public abstract class DirtyableObject : ViewModelBase
    {
        /// <summary>
        /// The is watching
        /// </summary>
        private bool isWatching;

        /// <summary>
        /// The watch list
        /// </summary>
        private IDictionary<string, DirtyableProperty<object>> watchList = new Dictionary<string, DirtyableProperty<object>>();

        /// <summary>
        /// The dirty message type
        /// </summary>
        private MessengerType dirtyMessageType;

        /// <summary>
        /// The is dirty
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// The is invalid
        /// </summary>
        private bool isInvalid;

        /// <summary>
        /// The is available
        /// </summary>
        private bool isAvailable;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirtyableObject"/> class.
        /// </summary>
        protected DirtyableObject()
        {
            // Messages are only sent once DirtyMessageType has been assigned; until then the
            // IsDirty setter keeps its state changes local.
            this.SetIsWatching(false);

            // This replaces the dictionary made by the field initializer, so any entries added
            // earlier in construction are lost.
            this.WatchList = new Dictionary<string, DirtyableProperty<object>>();
        }

        /// <summary>
        /// Enum DirtyValidStatusType
        /// </summary>
        public enum DirtyValidStatusType
        {
            /// <summary>
            /// no change
            /// </summary>
            NoChange,

            /// <summary>
            /// is dirty
            /// </summary>
            IsDirty,

            /// <summary>
            /// is invalid
            /// </summary>
            IsInvalid,
        }

        /// <summary>
        /// Gets or sets the watch list.
        /// </summary>
        /// <value>The watch list.</value>
        public IDictionary<string, DirtyableProperty<object>> WatchList
        {
            get => this.watchList;

            set
            {
                this.watchList = value;
                this.RaisePropertyChanged(nameof(this.WatchList));
            }
        }

        /// <summary>
        /// Gets the is watching.
        /// </summary>
        /// <returns>bool.</returns>
        private bool GetIsWatching()
        {
            return this.isWatching;
        }

        /// <summary>
        /// Sets the is watching.
        /// </summary>
        /// <param name="iswatching">if set to <c>true</c> [iswatching].</param>
        private void SetIsWatching(bool iswatching)
        {
            this.isWatching = iswatching;
        }

        /// <summary>
        /// Sets the message to be broadcast when dirty state changes
        /// </summary>
        public MessengerType DirtyMessageType
        {
            get => this.dirtyMessageType;

            set
            {
                // Assigning a message type is what turns broadcasting on. Nothing in this class
                // turns it off again, so the object keeps sending from then on.
                this.SetIsWatching(true);
                this.dirtyMessageType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
        public bool IsDirty
        {
            get => this.isDirty;

            set
            {
                if (this.isDirty != value)
                {
                    this.isDirty = value;
                    this.RaisePropertyChanged(nameof(this.IsDirty));
                    // DirtyValidStatus and DirtyList are derived from this flag, so bindings to
                    // them have to be told to refresh here as well.
                    this.RaisePropertyChanged(nameof(this.DirtyValidStatus));
                    this.RaisePropertyChanged(nameof(this.DirtyList));

                    if (this.GetIsWatching())
                    {
                        // The message is sent only on a real flip of the value, so listeners hear
                        // true once when the first field changes and false once when the last one
                        // reverts or is saved.
                        Messenger.Default.Send(this.isDirty, this.DirtyMessageType);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is invalid.
        /// </summary>
        /// <value><c>true</c> if this instance is invalid; otherwise, <c>false</c>.</value>
        public bool IsInvalid
        {
            get => this.isInvalid;

            set
            {
                if (this.isInvalid != value)
                {
                    this.isInvalid = value;
                    this.RaisePropertyChanged(nameof(this.IsInvalid));
                    this.RaisePropertyChanged(nameof(this.DirtyValidStatus));
                    this.RaisePropertyChanged(nameof(this.DirtyList));
                }
            }
        }

        /// <summary>
        /// Gets the dirty valid.
        /// </summary>
        /// <value>The dirty valid.</value>
        public DirtyValidStatusType DirtyValidStatus
        {
            get
            {
                var enumStatus = DirtyValidStatusType.NoChange;
                // Invalid takes precedence over dirty. A field that is both changed and failing
                // validation shows as IsInvalid.
                if (this.IsInvalid)
                {
                    enumStatus = DirtyValidStatusType.IsInvalid;
                }
                else
                {
                    if (this.IsDirty)
                    {
                        enumStatus = DirtyValidStatusType.IsDirty;
                    }
                }

                return enumStatus;
            }
        }

        /// <summary>
        /// Gets the dirty list.
        /// </summary>
        /// <value>The dirty list.</value>
        public string DirtyList
        {
            get
            {
                var list = new List<string>();
                foreach (var item in this.WatchList)
                {
                    if (item.Value.IsDirty)
                    {
                        // Each entry reads as "Name: current!=old", using ToString of both values.
                        // A null value prints as empty text.
                        list.Add(item.Key + ": " + item.Value.CurrentValue + "!=" + item.Value.OldValue);
                    }
                }

                if (list.Count > 0)
                {
                    return string.Join(Environment.NewLine, list.ToArray());
                }

                // Null rather than an empty string, so a tooltip bound to this property shows
                // nothing when no field has changed.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is available.
        /// </summary>
        /// <value><c>true</c> if this instance is available; otherwise, <c>false</c>.</value>
        public bool IsAvailable
        {
            get => this.isAvailable;

            set
            {
                if (this.isAvailable != value)
                {
                    this.isAvailable = value;
                    this.RaisePropertyChanged(nameof(this.IsAvailable));
                }
            }
        }

        /// <summary>
        /// Watches the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyName">Name of the property.</param>
        public void WatchProperty(object property, string propertyName)
        {
            this.WatchProperty(property, propertyName, null, null, null);
        }

        /// <summary>
        /// Watches the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="rule">The rule.</param>
        public void WatchProperty(object property, string propertyName, ValidationRule rule)
        {
            this.WatchProperty(property, propertyName, rule, null, null);
        }

        /// <summary>
        /// Watches the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="rule1">The rule1.</param>
        /// <param name="rule2">The rule2.</param>
        public void WatchProperty(object property, string propertyName, ValidationRule rule1, ValidationRule rule2)
        {
            this.WatchProperty(property, propertyName, rule1, rule2, null);
        }

        /// <summary>
        /// Watches the specified property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="rule1">The rule1.</param>
        /// <param name="rule2">The rule2.</param>
        /// <param name="rule3">The rule3.</param>
        private void WatchProperty(object property, string propertyName, ValidationRule rule1, ValidationRule rule2, ValidationRule rule3)
        {
            // Registering the same name twice keeps the first wrapper and its starting value; the
            // later value is dropped. Rules passed on the later call are still appended to the
            // first wrapper, so the same rule can end up listed twice.
            var p = propertyName;
            var newProp = new DirtyableProperty<object>(property) { Name = p };
            if (this.watchList.Count(i => i.Key == p) <= 0)
            {
                this.WatchList.Add(p, newProp);
                // The handler is attached only when the wrapper is new, so each watched property
                // raises CheckProp exactly once per change.
                newProp.PropertyChanged += this.CheckProp;
            }

            if (rule1 != null)
            {
                this.WatchList[p].ValidationRules.Add(rule1);
            }

            if (rule2 != null)
            {
                this.WatchList[p].ValidationRules.Add(rule2);
            }

            if (rule3 != null)
            {
                this.WatchList[p].ValidationRules.Add(rule3);
            }
        }

        /// <summary>
        /// Checks the property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void CheckProp(object sender, PropertyChangedEventArgs e)
        {
            // Only status changes on a wrapper matter here. Changes to CurrentValue or
            // InvalidMessage are ignored because they arrive together with their own IsDirty or
            // IsInvalid notices.
            if (e.PropertyName == nameof(this.IsDirty) || e.PropertyName == nameof(this.IsInvalid) || e.PropertyName == nameof(this.DirtyValidStatus))
            {
                this.CheckPropertyList();
            }
        }

        /// <summary>
        /// Checks the property list.
        /// </summary>
        public void CheckPropertyList()
        {
            // The form is dirty if any watched field is dirty and invalid if any is invalid. An
            // empty watch list leaves both false.
            this.IsDirty = this.WatchList.Count(i => i.Value.IsDirty) > 0;
            this.IsInvalid = this.WatchList.Count(i => i.Value.IsInvalid) > 0;
        }

        /// <summary>
        /// Dirtyables the object_ property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        public void DirtyableObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only properties registered through WatchProperty are tracked; other property names
            // fall through without any effect.
            var matched = this.WatchList.FirstOrDefault(i => i.Key == e.PropertyName);
            if (matched.Value != null)
            {
                // This reads the new value by reflection using the raised name, so the sender must
                // have a public property by that exact name.
                var watchedProperty = sender.GetType().GetProperty(e.PropertyName).GetValue(sender, null);
                matched.Value.CurrentValue = watchedProperty;
            }
        }

        /// <summary>
        /// Cleans this instance.
        /// </summary>
        public void Clean()
        {
            foreach (var item in this.WatchList)
            {
                // Only the flags are cleared; the old and current values stay as they are. A field
                // whose value still differs becomes dirty again on its next change.
                item.Value.IsDirty = false;
                item.Value.IsInvalid = false;
            }

            this.IsDirty = false;
            this.IsInvalid = false;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            foreach (var item in this.WatchList)
            {
                if (item.Value.IsDirty)
                {
                    // Writing the stored value back raises CurrentValue, so views bound to the
                    // wrapper show the original. IsInvalid is left as it is.
                    item.Value.CurrentValue = item.Value.OldValue;
                    item.Value.IsDirty = false;
                }
            }

            this.IsDirty = false;
        }

        /// <summary>
        /// Saveds this instance.
        /// </summary>
        public void Saved()
        {
            foreach (var item in this.WatchList)
            {
                // Setting OldValue before Clean makes the current values the new baseline, so
                // later comparisons are measured against what was saved.
                item.Value.OldValue = item.Value.CurrentValue;
            }

            this.Clean();
        }

        /// <summary>
        /// Invalids the message.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ValidationMessage()
        {
            // One line per invalid field, in watch-list order. The result is an empty string when
            // nothing is invalid.
            return string.Join(Environment.NewLine, this.WatchList.Where(i => i.Value.IsInvalid).Select(i => i.Value.InvalidMessage).ToArray());
        }
    }
}
