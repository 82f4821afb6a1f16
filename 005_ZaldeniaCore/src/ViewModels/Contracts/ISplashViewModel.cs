/*
 * Empty view-model contract for the splash screen; it declares no members.
 */
namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface ISplashViewModel
    {
    }
}
