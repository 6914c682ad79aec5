#region

using Zalvadex.Mobile.Utils.Utils;

#endregion

namespace Zalvadex.Mobile.Client.ViewModel.Controls
{
    public class IsDirtyFieldViewModel<TType> : BaseViewModel
    {
        private TType _Value;

        /// <summary>
        ///     Creates a new Viewmodel for a Field using value.
        ///     The value can later be changed.
        /// </summary>
        /// <param name="value"></param>
        public IsDirtyFieldViewModel(TType value)
        {
            IsDirty = false;
            if (value == null)
            {
                _Value = default(TType);
            }
            else
            {
                _Value = value;
            }
        }

        /// <summary>
        ///     ValidateValue is a Function that defines weather or not a value
        ///     is valid or not.
        ///     Example: E-Mail-Field has to have and @-Sign.
        /// </summary>
        private Validate<TType> _ValidateValue;

        public Validate<TType> ValidateValue
        {
            get { return _ValidateValue; }
            set
            {
                // Delegates compare by target and method, so assigning the same rule again raises
                // nothing.
                if (Equals(_ValidateValue, value)) return;
                _ValidateValue = value;
                OnPropertyChanged("IsValid");
                OnPropertyChanged("ShowFormatError");
                OnPropertyChanged("IsValidAndDirty");
                OnPropertyChanged("ValidateValue");
            }
        }

        /// <summary>
        ///     is true when the user entered something
        /// </summary>
        private bool _IsDirty;

        public bool IsDirty
        {
            get { return _IsDirty; }
            set
            {
                if (_IsDirty == value) return;
                _IsDirty = value;
                OnPropertyChanged("IsValidAndDirty");
                OnPropertyChanged("ShowFormatError");
                // There can be cases where the child viewmodel
                // needs to know that by observing the parent viewmodel
                // e.g isDirty && !isValid
                OnPropertyChanged("IsDirty");
            }
        }


        private bool _IsLocked;
        /// <summary>
        ///     if true, no changes are allowed, just like a readonly-att
        /// </summary>
        public bool IsLocked
        {
            get { return _IsLocked; }
            set
            {
                if (_IsLocked == value) return;
                _IsLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        /// <summary>
        /// A field without a rule is always valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                if (ValidateValue == null)
                    return true;
                else
                    return ValidateValue(Value);
            }
        }

        /// <summary>
        /// Always equal to !ShowFormatError: true unless the field is dirty and the rule rejects
        /// Value, and always true without a rule.
        /// </summary>
        public bool IsValidAndDirty
        {
            get
            {
                // Using Defined Rules
                if (ValidateValue != null)
                {
                    // field is still dirty
                    if (IsDirty)
                        return ValidateValue(Value);
                    else
                        return true;
                }
                // Using Standard Rules
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        ///     Gets and Sets the Value of the field viewmodel
        /// </summary>
        public TType Value
        {
            get { return _Value; }
            set
            {
                // Same Value
                if (Equals(_Value, value)) return;

                // Second same value - is needed cause String == != null
                if (_Value != null && _Value.Equals(value)) return;

                _Value = value;

                OnPropertyChanged("ShowFormatError");
                // A locked field still stores the new value, but only ShowFormatError is announced
                // and the field is not marked dirty.
                if (IsLocked) return;
                // The IsDirty setter raises only when the flag flips, so the raises below still
                // reach listeners when the field was already dirty.
                IsDirty = true;
                OnPropertyChanged("Value");
                OnPropertyChanged("IsValid");
                OnPropertyChanged("IsValidAndDirty");
                // There can be cases where the child viewmodel
                // needs to know that by observing the parent viewmodel
                // e.g isDirty && !isValid
                OnPropertyChanged("IsDirty");
            }
        }

        /// <summary>
        ///     set Value without trigger of setting to dirty
        /// </summary>
        public void SetValueWithoutDirty(TType value)
        {
            // No equality or IsLocked check here: the value is always replaced and listeners are
            // always told. ShowFormatError needs no own raise, since a clean field always reports
            // false and the IsDirty setter raises it when the flag flips.
            _Value = value;
            IsDirty = false;
            OnPropertyChanged("Value");
            OnPropertyChanged("IsValid");
            OnPropertyChanged("IsValidAndDirty");
            OnPropertyChanged("IsDirty");
        }

        /// <summary>
        ///     returns true, when DirtyAndInvalid
        /// </summary>
        public bool ShowFormatError
        {
            get { return IsDirty && !IsValid; }
        }

        /// <summary>
        ///     Returns the representing string value of the view model.
        /// </summary>
        public new string ToString()
        {
            // Hides object.ToString instead of overriding it, so calls through object or string
            // formatting skip this. Throws NullReferenceException when Value is null.
            return Value.ToString();
        }
    }
}
