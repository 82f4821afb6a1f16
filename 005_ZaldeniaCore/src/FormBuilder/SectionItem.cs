/*
 * Holds the state of one field in a form built at runtime and raises PropertyChanged so bound
 * views refresh. Value falls back to DefaultValue until it is assigned or the default object
 * reports a change, either of which sets IsChanged. Validate combines ValidateFunction, the
 * subclass hook DoValidate and a required-button check. It stores the result in
 * LastValidationResult and passes it to OnValidated. ErrorText, when no text was assigned, runs
 * Validate again and picks a translated message by field type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldenia.Core.BL.Contracts;
using System.ComponentModel;
using Zaldenia.Core.Common;
using Zaldenia.Core.Commands;
using System.Runtime.CompilerServices;

namespace Zaldenia.Core.FormBuilder
{
    public abstract class SectionItem : INotifyPropertyChanged, IDisposable
    {
        public SectionItemType Type { get; set; }

        string _title;
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                _title = value;
                NotifyPropertyChanged("Title");
            }
        }

        object _DefaultValue;
        public object DefaultValue
        {
            get
            {
                return _DefaultValue;
            }
            set
            {
                // The default raises no PropertyChanged itself. A default that notifies is
                // subscribed, so edits inside that object count as edits to this field. A new
                // default and Dispose remove the handler from the old one again.
                if (_DefaultValue is INotifyPropertyChanged)
                {
                    (_DefaultValue as INotifyPropertyChanged).PropertyChanged -= DynamicObject_PropertyChanged;
                }
                _DefaultValue = value;
                if (value is INotifyPropertyChanged)
                {
                    (value as INotifyPropertyChanged).PropertyChanged += DynamicObject_PropertyChanged;
                }
            }
        }

        string _placeholder;
        public string Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                _placeholder = value;
                NotifyPropertyChanged("Placeholder");
            }
        }


        public KeyboardType KeyboardType { get; set; }

        /// <summary>
        /// Should the field validate after every change
        /// </summary>
        public bool AutoValidate { get; set; }

        public bool DisplaySectionHeader
        {
            get
            {
                // Reads ParentSection without a null check, so the item must belong to a section
                // first. Only the section's first item shows the header, and only when the section
                // title is not blank.
                return !string.IsNullOrWhiteSpace(ParentSection.Title)
                   && ParentSection.Items.FirstOrDefault() == this;
            }
        }

        public bool DisplaySectionItemHeader
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.Title) && Type != SectionItemType.Button;
            }
        }

        string _ErrorText;
        public string ErrorText
        {
            get
            {
                // A null backing field means "compute it", so assigning null brings back the
                // computed message. Reading this property calls Validate, which updates
                // LastValidationResult and fires OnValidated.
                if (_ErrorText == null)
                    return GetErrorMessage();
                return _ErrorText;
            }
            set
            {
                _ErrorText = value;
                NotifyPropertyChanged("ErrorText");
            }
        }

        private object _Value;
        public object Value
        {
            get
            {
                // Until something sets IsChanged, the stored _Value is ignored and the default is
                // shown.
                if (IsChanged) return _Value;
                else
                    return DefaultValue;
            }
            set
            {
                _Value = value;

                // IsChanged is set before the callbacks run, so handlers that read Value already
                // see the new value. Validation runs last, only when AutoValidate is on.
                IsChanged = true;

                OnValueChanged?.Invoke(value);
                NotifyPropertyChanged("Value");

                if (AutoValidate)
                    Validate();
            }
        }

        public int Index { get; set; }
        public bool IsRequired { get; set; }

        IEnumerable<IListItem> _ListItems;
        public IEnumerable<IListItem> ListItems
        {
            get
            {
                return _ListItems;
            }
            set
            {
                _ListItems = value;
                NotifyPropertyChanged("ListItems");
            }
        }

        public ISection ParentSection { get; internal set; }

        public bool IsChanged { get; private set; }

        public Action<bool> OnValidated
        {
            get;
            set;
        }

        public Action<object> OnValueChanged
        {
            get;
            set;
        }

        bool _LastValidationResult;
        public bool LastValidationResult
        {
            get
            {
                return _LastValidationResult;
            }
            set
            {
                _LastValidationResult = value;
                NotifyPropertyChanged("LastValidationResult");
            }
        }

        bool _IsEnabled = true;

        bool _IsVisible = true;
        public bool IsVisible
        {
            get
            {
                return _IsVisible;
            }
            set
            {
                _IsVisible = value;
                NotifyPropertyChanged("IsVisible");
            }
        }

        public ZaldeniaCommand OnTapped { get; set; }

        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
                NotifyPropertyChanged("IsEnabled");
            }
        }

        public Func<bool> ValidateFunction { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            if (DefaultValue != null && DefaultValue is INotifyPropertyChanged)
                (DefaultValue as INotifyPropertyChanged).PropertyChanged -= DynamicObject_PropertyChanged;
        }

        void DynamicObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            NotifyPropertyChanged("Value");
            IsChanged = true;

            // Passes the name of the changed property, not a value, to OnValueChanged.
            OnValueChanged?.Invoke(e.PropertyName);
        }

        public virtual void Reset()
        {
            // Going through the setter still fires OnValueChanged, PropertyChanged and any
            // auto-validation. IsChanged is cleared afterwards so Value reads from DefaultValue
            // again.
            this.Value = DefaultValue;
            this.IsChanged = false;
        }

        public bool Validate()
        {
            // A missing ValidateFunction counts as valid.
            var isValid = ValidateFunction?.Invoke() ?? true;

            try
            {
                // DoValidate runs only if the custom check passed. A null result keeps the earlier
                // verdict.
                if (isValid)
                    isValid = DoValidate() ?? isValid;

                // For a required Button item, a blank Value fails even if the earlier checks
                // passed. For example, Value "  " gives false.
                if (isValid && !this.IsChanged && this.Type != SectionItemType.Button)
                {
                    isValid = true;
                }
                else if (this.Type == SectionItemType.Button && IsRequired)
                {
                    if (string.IsNullOrWhiteSpace(this.Value?.ToString()))
                        isValid = false;
                }

                return isValid;
            }
            finally
            {
                // This runs even when DoValidate throws. In that case it records the verdict from
                // ValidateFunction alone.
                LastValidationResult = isValid;
                OnValidated?.Invoke(isValid);
            }
        }

        protected virtual bool? DoValidate()
        {
            return null;
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            try
            {
                // Exceptions thrown by subscribers are swallowed, so a failing binding cannot
                // break the setter that raised the event.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            {

            }
        }

        private string GetErrorMessage()
        {
            // Listed types without a specific message, and any unlisted type, produce an empty
            // string.
            switch (Type)
            {
                case SectionItemType.EmailInput:
                    return GetEmailError();
                case SectionItemType.Date:
                case SectionItemType.DateTime:
                    return GetDateError();
                case SectionItemType.Input:
                    return GetInputError();
                case SectionItemType.SecureInput:
                case SectionItemType.PhoneInput:
                case SectionItemType.MultilineInput:
                default:
                    return string.Empty;
            }
        }

        protected virtual string GetInputError()
        {
            if (!Validate())
                return Extensions.BaseTranslate("Error_InvalidInput");
            return string.Empty;
        }

        protected virtual string GetEmailError()
        {
            // Fails when general validation fails or when Value does not pass the email check.
            if (!Validate() || !Utils.IsValidEmailAddress(Value as string))
                return Extensions.BaseTranslate("Error_InvalidEmail");
            return string.Empty;
        }

        protected virtual string GetDateError()
        {
            // Fails when Value is not a DateTime, for example null or a date held as text.
            if (!Validate() || !(Value is DateTime))
                return Extensions.BaseTranslate("Error_InvalidDate");
            return string.Empty;
        }
    }
}
