/*
 * Describes a navigation entry: an identifier, settable view types and source type, plus a
 * read-only view model and screen name.
 */
using Zaldenia.Core.ViewModels;
using System;

namespace Zaldenia.Core.Controllers
{
    public interface INavigationWrapper
    {
        Guid ID { get; set; }
        object ViewType { get; set; }
        ViewModel BaseViewModel { get; }
        NavigationSourceType SourceType { get; set; }
        string ScreenName { get; }
		Type FormsViewType { get; set; }

	}
}
