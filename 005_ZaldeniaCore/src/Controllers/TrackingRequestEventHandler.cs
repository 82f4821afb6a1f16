/*
 * Declares the handler signature for events carrying TrackingRequestEventArgs.
 */
namespace Zaldenia.Core.Controllers
{
    public delegate void TrackingRequestEventHandler(object sender, TrackingRequestEventArgs e);
}
