/*
 * Binds one form SectionItem to the Android widgets inside a ViewGroup, in both directions. On
 * construction it picks a widget type from the item's Type, takes the first matching descendant
 * found by ViewUtils.FindView, fills it from the item and subscribes to its change events, which
 * write back into the item's Value. It also listens to the item's PropertyChanged so later changes
 * to Value, IsVisible, IsEnabled and LastValidationResult reach the widget. Each direction
 * compares or writes silently, so an update reaching the other side does not echo back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Zaldenia.Android.CoreElements.Common;
using Zaldenia.Android.CoreElements.Elements;
using Zaldenia.Android.CoreElements.Utils;
using Zaldenia.Core.FormBuilder;
using MoreLinq;

namespace Zaldenia.Android.CoreElements.SectionItems
{
    public class CoreSectionItem
    {
        private ViewGroup _viewGroup;
        private SectionItem _sectionItem;
        private View _view;
        private int _paddingTop;
        private int _paddingBottom;
        private int _paddingLeft;
        private int _paddingRight;

        public CoreSectionItem(ViewGroup viewGroup, SectionItem sectionItem)
        {
            Init(viewGroup, sectionItem);
        }

        private void Init(ViewGroup viewGroup, SectionItem sectionItem)
        {
            _viewGroup = viewGroup;
            _sectionItem = sectionItem;

            // The group starts Gone and only SetVisibility shows it; that returns early when no
            // widget was bound, so such items stay hidden.
            _viewGroup.Visibility = ViewStates.Gone;
            _view = null;

            // Set for TitleOnTop and Spacing so the initial SetVisibility call skips them.
            var isCustomView = false;

            switch (_sectionItem.Type)
            {
                case Core.SectionItemType.Text:
                case Core.SectionItemType.SecureInput:
                case Core.SectionItemType.EmailInput:
                case Core.SectionItemType.MultilineInput:
                case Core.SectionItemType.NumberInput:
                    // First CoreEditText found depth-first under the group; if there is none,
                    // nothing is set up for this item.
                    _view = ViewUtils.FindView(_viewGroup, typeof(CoreEditText));

                    if(_view != null && _view is CoreEditText editText)
                    {
                        if(!string.IsNullOrWhiteSpace(_sectionItem?.Placeholder))
                        {
                            editText.EditView.Hint = _sectionItem?.Placeholder;
                        }

                        editText.EditView.Text = _sectionItem?.Value?.ToString();
                        // Reset so that only the SecureInput case below masks the text.
                        editText.EditView.TransformationMethod = null;

                        switch (_sectionItem.Type)
                        {
                            case Core.SectionItemType.SecureInput:
                                editText.EditView.TransformationMethod = new PasswordTransformationMethod();
                                editText.EditView.InputType = global::Android.Text.InputTypes.ClassText |
                                                              global::Android.Text.InputTypes.TextVariationPassword |
                                                              global::Android.Text.InputTypes.TextFlagNoSuggestions;
                                break;
                            case Core.SectionItemType.EmailInput:
                                editText.EditView.InputType = global::Android.Text.InputTypes.ClassText |
                                                              global::Android.Text.InputTypes.TextVariationEmailAddress;
                                break;
                            case Core.SectionItemType.NumberInput:
                                editText.EditView.InputType = global::Android.Text.InputTypes.ClassNumber |
                                                              global::Android.Text.InputTypes.NumberFlagDecimal;
                                break;
                        }

                        // The keyboard action is Next when any enabled input item follows this one
                        // in the parent section, else Done. SkipUntil drops items up to and
                        // including this one: for [A Text, B Checkbox, C Email enabled], A gets
                        // Next because of C, and C gets Done as nothing follows.
                        if (_sectionItem.ParentSection != null)
                            editText.EditView.ImeOptions = _sectionItem.ParentSection.Items
                                                                       .SkipUntil(i => i == _sectionItem)
                                                                       .Any(i => (i.Type == Core.SectionItemType.Text ||
                                                                                 i.Type == Core.SectionItemType.EmailInput ||
                                                                                 i.Type == Core.SectionItemType.NumberInput ||
                                                                                 i.Type == Core.SectionItemType.MultilineInput ||
                                                                                 i.Type == Core.SectionItemType.SecureInput) &&
                                                                                 i.IsEnabled) ?
                                                                       ImeAction.Next :
                                                                       ImeAction.Done;

                        // Typing then reaches OnEditTextChanged, which stores the text in Value.
                        editText.OnTextChanged -= OnEditTextChanged;
                        editText.OnTextChanged += OnEditTextChanged;
                    }
                    break;
                case Core.SectionItemType.Cell:
                // Cell and Image bind no widget, so _view stays null and the group stays Gone.
                case Core.SectionItemType.Image:
                    break;
                case Core.SectionItemType.Checkbox:
                    _view = ViewUtils.FindView(_viewGroup, typeof(CoreCheckBox));

                    if (_view != null)
                    {
                        if (_view is CoreCheckBox checkBox)
                        {
                            checkBox.Visibility = ViewStates.Visible;

                            // DefaultValue is applied silently, then Value with fire true; this
                            // item's own handler is attached only afterwards, so the second call
                            // notifies other listeners without writing back. Null becomes false; a
                            // non-bool Value makes the unboxing cast throw.
                            checkBox.SetChecked((bool?)_sectionItem?.DefaultValue ?? false, false);
                            checkBox.SetChecked((bool?)_sectionItem?.Value ?? false, true);

                            // The title only fills an empty label, keeping text already set on the
                            // layout.
                            if (string.IsNullOrWhiteSpace(checkBox.Text))
                            {
                                checkBox.Text = _sectionItem?.Title;
                            }

                            checkBox.OnChecked -= OnCheckBoxChecked;
                            checkBox.OnChecked += OnCheckBoxChecked;
                        }
                    }
                    break;
                case Core.SectionItemType.Switch:
                    _view = ViewUtils.FindView(_viewGroup, typeof(CoreSwitchItem));

                    if (_view != null)
                    {
                        if (_view is CoreSwitchItem switchItem)
                        {
                            // Both calls pass fire false; the CheckedChange handler subscribed
                            // below writes e.IsChecked into Value without comparing first.
                            switchItem.SetChecked((bool?)_sectionItem.DefaultValue ?? false, false);
                            switchItem.SetChecked((bool?)_sectionItem.Value ?? false, false);
                            switchItem.SetEnabled(_sectionItem?.IsEnabled ?? false);

                            if (string.IsNullOrWhiteSpace(switchItem.Text))
                            {
                                switchItem.Text = _sectionItem?.Title;
                            }

                            switchItem.SwitchCompat.CheckedChange -= OnSwitchCheckedChange;
                            switchItem.SwitchCompat.CheckedChange += OnSwitchCheckedChange;
                        }
                    }
                    break;
                case Core.SectionItemType.Button:
                case Core.SectionItemType.LinkButton:
                    _view = ViewUtils.FindView(_viewGroup, typeof(CoreButton));

                    if (_view != null)
                    {
                        if (_view is CoreButton coreButton)
                        {
                            // Unlike CoreButton.Setup, which keeps the label when the command text
                            // is blank, this assigns OnTapped's text even when it is blank or the
                            // command is null.
                            coreButton.SetCommand(_sectionItem.OnTapped);
                            coreButton.Text = _sectionItem.OnTapped?.Text;
                        }
                    }
                    break;
                case Core.SectionItemType.ComplexText:
                    _view = ViewUtils.FindView(_viewGroup, typeof(WebView));

                    if (_view != null)
                    {
                        if (_view is WebView webview)
                        {
                            // The item's Value as a string is handed to LoadHtml for display.
                            webview.LoadHtml(_sectionItem?.Value?.ToString());
                        }
                    }
                    break;

                // These types bind no widget, so SetEnabled and SetVisibility return early and the
                // group stays Gone.
                case Core.SectionItemType.CheckBoxWithReadMore:
                case Core.SectionItemType.EmptyUnderLine:
                case Core.SectionItemType.Info:
                    break;

                case Core.SectionItemType.TitleOnTop:
                case Core.SectionItemType.Spacing:
                    isCustomView = true;
                    break;

                case Core.SectionItemType.Square:
                    break;
                case Core.SectionItemType.Radio:
                    _view = ViewUtils.FindView(_viewGroup, typeof(CoreRadioButton));

                    if (_view != null)
                    {
                        if (_view is CoreRadioButton radioButton)
                        {
                            radioButton.Visibility = ViewStates.Visible;
                            radioButton.SetChecked((bool?)_sectionItem?.DefaultValue ?? false, false);
                            radioButton.SetChecked((bool?)_sectionItem?.Value ?? false, true);

                            if (string.IsNullOrWhiteSpace(radioButton.Text))
                            {
                                // Radio labels come from Placeholder, whereas checkboxes and
                                // switches use Title.
                                radioButton.Text = _sectionItem?.Placeholder;
                            }

                            radioButton.OnChecked -= OnRadioButtonChecked;
                            radioButton.OnChecked += OnRadioButtonChecked;
                        }
                    }
                    break;
            }

            // Read before SetVisibility can set the padding to zero, so the laid-out values
            // survive a hide.
            _paddingTop = _viewGroup.PaddingTop;
            _paddingBottom = _viewGroup.PaddingBottom;
            _paddingLeft = _viewGroup.PaddingLeft;
            _paddingRight = _viewGroup.PaddingRight;

            _sectionItem.PropertyChanged -= OnPropertyChanged;
            _sectionItem.PropertyChanged += OnPropertyChanged;

            // Both calls do nothing when no widget was bound.
            SetVisibility(isCustomView);
            SetEnabled();
        }

        /// <summary>
        /// Writes the switch state into Value on every change, with no equality check, unlike the
        /// other widget handlers.
        /// </summary>
        private void OnSwitchCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (_sectionItem == null)
                return;

            _sectionItem.Value = e.IsChecked;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e == null || _sectionItem == null)
                return;

            // Property names are matched as string literals, so renaming those SectionItem
            // properties would silently stop these updates; other names are ignored.
            switch (e.PropertyName)
            {
                case "LastValidationResult":
                    SetValidated();
                    break;
                case "IsVisible":
                    SetVisibility();
                    break;
                case "Value":
                    ChangeValue();
                    break;
                case "IsEnabled":
                    SetEnabled();
                    break;
            }
        }

        private void OnEditTextChanged(object sender, string e)
        {
            // Compares against Value's string form so text pushed by ChangeValue does not write
            // back. Value 5 shows as "5" and its event matches; typing "56" stores the string
            // "56", replacing the number.
            if (e != _sectionItem.Value?.ToString())
            {
                _sectionItem.Value = e;
            }
        }

        private void OnCheckBoxChecked(object sender, bool e)
        {
            // Writes only on a real change; a null Value counts as false, so unchecking while
            // Value is null writes nothing.
            if (((bool?)_sectionItem.Value ?? false) != e)
            {
                _sectionItem.Value = e;
            }
        }

        private void OnRadioButtonChecked(object sender, bool e)
        {
            // Same rule as OnCheckBoxChecked; it also absorbs the echo from ChangeValue, which
            // calls SetChecked with fire true for radios.
            if (((bool?)_sectionItem.Value ?? false) != e)
            {
                _sectionItem.Value = e;
            }
        }

        private void SetEnabled()
        {
            if (_view == null || _sectionItem == null)
                return;

            // Enabled and Clickable are set on the bound widget only; the group is not touched.
            _view.Enabled = _sectionItem.IsEnabled;
            _view.Clickable = _sectionItem.IsEnabled;

            switch (_sectionItem.Type)
            {
                case Core.SectionItemType.Checkbox:
                    (_view as CoreCheckBox)?.SetEnabled(_sectionItem.IsEnabled);
                    break;
                case Core.SectionItemType.Switch:
                    break;
            }

            // Disabling a text input removes focusability and hides the cursor so the field cannot
            // be typed into.
            if (ViewUtils.FindType(_view, typeof(CoreEditText)))
            {
                if (_view is CoreEditText editText)
                {
                    editText.EditView.Focusable = _sectionItem.IsEnabled;
                    editText.EditView.FocusableInTouchMode = _sectionItem.IsEnabled;
                    editText.EditView.SetCursorVisible(_sectionItem.IsEnabled);
                }
            }
        }

        private void SetValidated()
        {
            if (_sectionItem == null)
                return;

            // Only text input types react; LastValidationResult is passed to
            // CoreEditText.SetValidated.
            switch (_sectionItem.Type)
            {
                case Core.SectionItemType.Text:
                case Core.SectionItemType.SecureInput:
                case Core.SectionItemType.EmailInput:
                case Core.SectionItemType.MultilineInput:
                case Core.SectionItemType.NumberInput:
                    if (_view != null)
                    {
                        if (_view is CoreEditText editText)
                        {
                            editText.SetValidated(_sectionItem.LastValidationResult);
                        }
                    }
                    break;
            }
        }

        private void SetVisibility(bool custom = false)
        {
            // custom is true only on the initial call for TitleOnTop and Spacing.
            if (_viewGroup == null || _view == null || custom)
                return;

            // The keyboard is hidden and focus cleared on every visibility change, whether the
            // item is being shown or hidden.
            var imm = (InputMethodManager)_view.Context.GetSystemService(global::Android.Content.Context.InputMethodService);
            imm.HideSoftInputFromWindow(_view.WindowToken, HideSoftInputFlags.NotAlways);

            _view.ClearFocus();
            _viewGroup.Visibility = _sectionItem.IsVisible ? ViewStates.Visible : ViewStates.Gone;

            // A hidden group also loses its padding; showing it restores the values captured in
            // Init.
            if (_sectionItem.IsVisible)
            {
                _viewGroup.SetPadding(_paddingLeft, _paddingTop, _paddingRight, _paddingBottom);
            }
            else
            {
                _viewGroup.SetPadding(0, 0, 0, 0);
            }

            _view.Visibility = _sectionItem.IsVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        private void ChangeValue()
        {
            if (_sectionItem == null)
                return;

            switch (_sectionItem.Type)
            {
                case Core.SectionItemType.Text:
                case Core.SectionItemType.SecureInput:
                case Core.SectionItemType.EmailInput:
                case Core.SectionItemType.MultilineInput:
                case Core.SectionItemType.NumberInput:

                    if (_view != null)
                    {
                        if (_view is CoreEditText editText)
                        {
                            // Replacing text while the user types would reset the cursor;
                            // comparing first also stops the TextChanged echo from rewriting
                            // Value.
                            if (editText.EditView.Text != _sectionItem?.Value?.ToString())
                            {
                                editText.EditView.Text = _sectionItem?.Value?.ToString();
                            }
                        }
                    }
                    break;
                case Core.SectionItemType.Checkbox:
                    if (_view != null)
                    {
                        if (_view is CoreCheckBox checkBox)
                        {
                            checkBox.SetChecked((bool?)_sectionItem.Value ?? false, false);
                        }
                    }
                    break;
                case Core.SectionItemType.Switch:
                    if (_view != null)
                    {
                        if (_view is CoreSwitchItem switchItem)
                        {
                            switchItem.SetChecked((bool?)_sectionItem.Value ?? false, false);
                        }
                    }
                    break;
                case Core.SectionItemType.Radio:
                    if (_view != null)
                    {
                        if (_view is CoreRadioButton radioButton)
                        {
                            // Radios use fire true here; OnRadioButtonChecked then finds Value
                            // already equal and skips the write.
                            radioButton.SetChecked((bool?)_sectionItem.Value ?? false, true);
                        }
                    }
                    break;
            }
        }
    }
}
