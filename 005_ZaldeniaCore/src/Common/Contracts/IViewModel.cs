/*
 * An empty marker interface for view models; it declares no members.
 */
namespace Zaldenia.Core.Common.Contracts
{
    public interface IViewModel
    {
    }
}
