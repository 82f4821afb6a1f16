/*
 * A settable list item; Utils.ConvertEnumToListItems fills one per enum member.
 */
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.BL
{
    public class BaseListItem : IEntity, IListItem
    {
        public string ListDisplayTitle { get; set; }
        public string ListValue { get; set; }
    }
}
