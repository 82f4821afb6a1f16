/*
 * Two log entry kinds, Event (0) and Screen (1).
 */
namespace Zaldenia.Core
{
    public enum LogType
    {
        Event,
        Screen
    }
}
