/*
 * A calendar request: a read-only item id, a settable platform id, and Save.
 */
namespace Zaldenia.Core.BL.Contracts
{
    public interface ICalendarRequest
    {
        string CalendarItemUniqueIdentifier { get; }
        string PlatformUniqueIdentifier { get; set; }
        void Save();
    }
}
