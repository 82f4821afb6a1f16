/*
 * Describes a form section's items, title, presence and change flags, and validation, where
 * continueIfError defaults to true.
 */
using System.Collections.Generic;

namespace Zaldenia.Core.FormBuilder
{
    public interface ISection
    {
        IEnumerable<SectionItem> Items { get; }
        string Title { get; }
        bool HasTitle { get; }
        bool HasItems { get; }
        bool HasChanges { get; }
        bool Validate(bool continueIfError = true);
    }
}
