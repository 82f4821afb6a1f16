/*
 * Closes the library's generic Section<T> over this project's own SectionItem type.
 */
using Zaldenia.Core.FormBuilder;

namespace Vissengids.Core.BL.Sections
{
    public class Section : Section<SectionItem>
    {
        public Section()
        {
        }
    }

    public class SectionItem : Zaldenia.Core.FormBuilder.SectionItem
    {
        public SectionItem()
        {
        }
    }
}
