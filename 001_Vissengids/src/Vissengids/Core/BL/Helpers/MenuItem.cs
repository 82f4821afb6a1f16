/*
 * Menu entry data: a title for list display plus a navigation target (view, parameter, source
 * type) or a command. ListValue is always null.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;

namespace Vissengids.Core.BL.Helpers
{
    public class MenuItem : IListItem
    {
        public string Title { get; set; }
        public ViewType ViewType { get; set; }
        public object Parameter { get; set; }
        public NavigationSourceType NavigationType { get; set; }
        public ZaldeniaCommand Command { get; set; }

        public string ListDisplayTitle => Title;
        public string ListValue => null;
    }
}
