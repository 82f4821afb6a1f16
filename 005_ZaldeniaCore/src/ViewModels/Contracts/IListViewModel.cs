/*
 * List view model contract with a load task that yields a bool, a reload, settable no-data text
 * and its items.
 */
using Zaldenia.Core.BL.Contracts;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface IListViewModel
    {
        Task<bool> LoadTask { get; }
        bool HasItems { get; }
        Task Reload();
        string T_NoData { get; set; }
        IEnumerable<IListItem> Items { get; }
    }

    public interface IListViewModel<TData> : IListViewModel where TData : IListItem
    {
        /// <summary>
        /// Hides the untyped Items with a TData sequence, so implementers provide both members.
        /// </summary>
        new IEnumerable<TData> Items { get; }
    }
}
