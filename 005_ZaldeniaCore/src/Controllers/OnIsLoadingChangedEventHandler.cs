/*
 * Declares the handler signature for events carrying OnIsLoadingChangedEventArgs.
 */
namespace Zaldenia.Core.Controllers
{
    public delegate void OnIsLoadingChangedEventHandler(object sender, OnIsLoadingChangedEventArgs e);
}
