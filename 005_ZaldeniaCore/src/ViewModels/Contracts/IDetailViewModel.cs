/*
 * Detail view model contract with a current-item flag and no-data text; the generic form types
 * CurrentItem as an IEntity.
 */
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface IDetailViewModel
    {
        bool HasCurrentItem { get; }
        string T_NoData { get; }
    }

    public interface IDetailViewModel<TData> : IDetailViewModel where TData : IEntity
    {
        TData CurrentItem { get; }
    }
}
