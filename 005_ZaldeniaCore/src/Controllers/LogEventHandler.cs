/*
 * Declares the handler signature for events carrying LogEventArgs.
 */
namespace Zaldenia.Core.Controllers
{
    public delegate void LogEventHandler(object sender, LogEventArgs e);
}
