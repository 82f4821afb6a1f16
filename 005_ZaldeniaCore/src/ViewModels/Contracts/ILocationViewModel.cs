/*
 * View model contract that adds to IViewModel an asynchronous update from a given Location.
 */
using Zaldenia.Core.Common.Contracts;
using Zaldenia.Core.BL;
using System.Threading.Tasks;

namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface ILocationViewModel : IViewModel
    {
        Task UpdateLocation(Location location);
    }
}
