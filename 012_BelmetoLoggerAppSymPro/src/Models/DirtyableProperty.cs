namespace Belmeto.LoggerApp.SymPro.Models
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Controls;

    using GalaSoft.MvvmLight;
    using Belmeto.LoggerApp.SymPro.Interfaces;

    /// <summary>
    /// Class DirtyableProperty.
    /// Implements the <see cref="GalaSoft.MvvmLight.ObservableObject" />
    /// Implements the <see cref="Interfaces.IDirtyable" />
    /// </summary>
    /// <typeparam name="T">property type</typeparam>
    /// <seealso cref="GalaSoft.MvvmLight.ObservableObject" />
    /// <seealso cref="Interfaces.IDirtyable" />
    public class DirtyableProperty<T> : ObservableObject, IDirtyable
    {
        /// <summary>
        /// The name
        /// </summary>
        private string name;

        /// <summary>
        /// The old value
        /// </summary>
        private T oldValue;

        /// <summary>
        /// The current value
        /// </summary>
        private T currentValue;

        /// <summary>
        /// The is dirty
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// The is invalid
        /// </summary>
        private bool isInvalid;

        /// <summary>
        /// The invalid message
        /// </summary>
        private string invalidMessage;

        /// <summary>
        /// The value type
        /// </summary>
        private Type valueType;

        /// <summary>
        /// The validation rules
        /// </summary>
        private List<ValidationRule> validationRules = new List<ValidationRule>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DirtyableProperty{T}"/> class.
        /// </summary>
        /// <param name="property">The property.</param>
        public DirtyableProperty(T property)
        {
            // OldValue is assigned first so that the CurrentValue assignment finds the values
            // equal, which keeps a new wrapper clean.
            this.OldValue = property;
            this.CurrentValue = property;
            this.ValueType = typeof(T);
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get => this.name;

            set
            {
                if (value != this.name)
                {
                    this.name = value;
                    this.RaisePropertyChanged(nameof(this.Name));
                }
            }
        }

        /// <summary>
        /// Gets or sets the old value.
        /// </summary>
        /// <value>The old value.</value>
        public T OldValue
        {
            get => this.oldValue;

            set
            {
                if (value != null)
                {
                    // Equality is judged by ToString, so two values with the same text count as
                    // unchanged and raise no notice.
                    if (this.oldValue == null || this.oldValue.ToString() != value.ToString())
                    {
                        this.oldValue = value;
                        this.RaisePropertyChanged(nameof(this.OldValue));
                        this.CheckValue();
                    }
                }
                else
                {
                    if (this.oldValue != null)
                    {
                        this.oldValue = value;
                        this.RaisePropertyChanged(nameof(this.OldValue));
                        this.CheckValue();
                    }
                }

                // Validation runs on every assignment, even when the value did not change, so
                // rules added after construction take effect on the next write.
                this.CheckIsValid();
            }
        }

        /// <summary>
        /// Gets or sets the current value.
        /// </summary>
        /// <value>The current value.</value>
        public T CurrentValue
        {
            get => this.currentValue;

            set
            {
                if (value != null)
                {
                    // This uses the same text comparison as OldValue. CheckValue runs only when
                    // the text differs, so writing an equal value never changes the dirty flag.
                    if (this.currentValue == null || this.currentValue.ToString() != value.ToString())
                    {
                        this.currentValue = value;
                        this.RaisePropertyChanged(nameof(this.CurrentValue));
                        this.CheckValue();
                    }
                }
                else
                {
                    if (this.currentValue != null)
                    {
                        this.currentValue = value;
                        this.RaisePropertyChanged(nameof(this.CurrentValue));
                        this.CheckValue();
                    }
                }

                this.CheckIsValid();
            }
        }

        /// <summary>
        /// Checks the state of the is valid.
        /// </summary>
        public void CheckIsValid()
        {
            // The flags are reset before the rules run, so a field that passes every rule is
            // cleared even if it failed before.
            this.IsInvalid = false;
            this.InvalidMessage = string.Empty;

            foreach (var rule in this.ValidationRules)
            {
                // Rules see the raw current value with a null culture. The first failing rule
                // supplies the message and the remaining rules are skipped.
                var validationResult = rule.Validate(this.currentValue, null);
                if (!validationResult.IsValid)
                {
                    this.IsInvalid = true;
                    this.InvalidMessage = validationResult.ErrorContent.ToString();
                    break;
                }
            }
        }

        /// <summary>
        /// Checks the value.
        /// </summary>
        private void CheckValue()
        {
            if (this.oldValue == null)
            {
                // With no baseline, the field is dirty only once it holds a value. Going from null
                // to null stays clean.
                this.IsDirty = this.currentValue != null;
                return;
            }
            else
            {
                if (this.currentValue == null)
                {
                    this.IsDirty = true;
                }
                else
                {
                    if (this.currentValue is decimal)
                    {
                        // Decimal and double are compared numerically, not by text, so for example
                        // 1.50m against 1.5m is not marked dirty even though the two values format
                        // differently.
                        this.IsDirty = Convert.ToDecimal(this.oldValue) != Convert.ToDecimal(this.currentValue);
                    }
                    else if (this.currentValue is double)
                    {
                        this.IsDirty = Convert.ToDouble(this.oldValue) != Convert.ToDouble(this.currentValue);
                    }
                    else
                    {
                        // All other types are compared by their text. An enum or boolean compares
                        // by its name, for example True against False.
                        this.IsDirty = this.oldValue.ToString() != this.currentValue.ToString();
                    }
                }
            }

            this.CheckIsValid();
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
                if (value != this.isDirty)
                {
                    this.isDirty = value;
                    this.RaisePropertyChanged(nameof(this.IsDirty));
                    this.RaisePropertyChanged(nameof(this.DirtyValidStatus));
                }
            }
        }

        /// <summary>
        /// Gets the dirty valid.
        /// </summary>
        /// <value>The dirty valid.</value>
        public DirtyableObject.DirtyValidStatusType DirtyValidStatus
        {
            get
            {
                var enumStatus = DirtyableObject.DirtyValidStatusType.NoChange;
                if (this.IsInvalid)
                {
                    enumStatus = DirtyableObject.DirtyValidStatusType.IsInvalid;
                }
                else
                {
                    if (this.IsDirty)
                    {
                        enumStatus = DirtyableObject.DirtyValidStatusType.IsDirty;
                    }
                }

                return enumStatus;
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
                // This raises a notice on every call with no equality check. The owning object's
                // CheckProp therefore recounts all fields each time validation runs.
                this.isInvalid = value;
                this.RaisePropertyChanged(nameof(this.IsInvalid));
                this.RaisePropertyChanged(nameof(this.DirtyValidStatus));
            }
        }

        /// <summary>
        /// Gets or sets the invalid message.
        /// </summary>
        /// <value>The invalid message.</value>
        public string InvalidMessage
        {
            get => this.invalidMessage;

            set
            {
                this.invalidMessage = value;
                this.RaisePropertyChanged(nameof(this.InvalidMessage));
            }
        }

        /// <summary>
        /// Gets or sets the validation rules.
        /// </summary>
        /// <value>The validation rules.</value>
        public List<ValidationRule> ValidationRules
        {
            get => this.validationRules;

            set => this.validationRules = value;
        }

        /// <summary>
        /// Gets or sets the type of the value.
        /// </summary>
        /// <value>The type of the value.</value>
        public System.Type ValueType
        {
            get => this.valueType;

            set
            {
                if (value != this.valueType)
                {
                    this.valueType = value;
                    this.RaisePropertyChanged(nameof(this.ValueType));
                }
            }
        }
    }
}
