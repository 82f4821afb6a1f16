namespace Zaldenia.Core.BL.Contracts
{
    public interface ICalendarRequest
    {
        string CalendarItemUniqueIndentifier { get; }
        string PlatformUniqueIdentifier { get; set; }
        void Save();
    }
}
