/*
 * Describes a notification as a settable identifier, title and body text.
 */
namespace Zaldenia.Core.Notification
{
    public interface INotification
    {
        string Id { get; set; }
		string Title { get; set; }
        string Body { get; set; }
    }
}
