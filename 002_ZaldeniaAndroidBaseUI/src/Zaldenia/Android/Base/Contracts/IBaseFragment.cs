/*
 * A screen shown as a fragment of a menu activity; its view model is the navigation's.
 */
using System;

namespace Zaldenia.Android.Base.Contracts
{
    public interface IBaseFragment
    {
        Guid NavigationGuid { get; set; }
    }
}
