/*
 * Generic form section holding typed input items and exposing change and validation state to
 * bindings. Assigning Items links each item back to this section and raises notifications for
 * Items, HasItems and HasChanges together. Validate and GetErrorText both call each item's
 * Validate, and GetErrorText returns the first failing item's text. ISection exposes the same
 * items typed as SectionItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Zaldenia.Core.FormBuilder
{
    public abstract class Section<T> : INotifyPropertyChanged, ISection
    where T : SectionItem, new()
    {
        ObservableCollection<T> _items;
        string _title;

        public SectionType Type { get; set; }
        public ObservableCollection<T> Items { get { return _items; }
            // The setter walks the new collection to set ParentSection, so it needs a non-null
            // value; only items present at assignment are linked here.
            set { _items = value;
                foreach (var item in this.Items)
                {
                    item.ParentSection = this;
                }

                NotifyPropertyChanged(nameof(this.Items));
                NotifyPropertyChanged(nameof(this.HasItems));
                NotifyPropertyChanged(nameof(this.HasChanges));
            } }
        public string Title { get { return _title; } set { _title = value; NotifyPropertyChanged(nameof(Title)); NotifyPropertyChanged(nameof(HasTitle)); } }

        public bool HasTitle { get { return !string.IsNullOrWhiteSpace(this.Title); } }

        public bool HasItems { get { return this.Items != null && this.Items.Count > 0; } }
        public bool IsVisible { get; set; } = true;


        public bool HasChanges
        {
            get {
                // Non-short-circuit | reads every item's IsChanged; an empty list gives false, and
                // unlike HasItems this needs Items to be non-null.
                return this.Items.Aggregate(false, (current, item) => current | item.IsChanged);
            }
        }

        IEnumerable<SectionItem> ISection.Items
        {
            get
            {
                return this.Items;
            }
        }


        /// <summary>
        /// No items counts as valid; with continueIfError false the loop stops at the first
        /// failure, so for items valid, invalid, invalid it validates two and returns false.
        /// </summary>
        public bool Validate(bool continueIfError = true)
        {
            bool isValid = true;

            if (!HasItems)
            {
                return isValid;
            }

            foreach (var item in this.Items)
            {
                if (!item.Validate())
                {
                    isValid = false;
                    if (!continueIfError)
                    {
                        break;
                    }
                }

            }
            return isValid;
        }



        public string GetErrorText()
        {

            // Validates the items again in order and returns the first failing item's ErrorText,
            // or an empty string when all pass; Items must be non-null.
            foreach (var item in this.Items)
            {
                if (!item.Validate())
                {
                    return item.ErrorText;
                }
            }

            return String.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Handler exceptions are dropped, as in the screen model base.
        /// </summary>
        protected void NotifyPropertyChanged([CallerMemberName]String propertyName = "")
        {
            try
            {
                if (this.PropertyChanged != null)
                    this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
            catch (Exception ex)
            {

            }
        }
    }
}
