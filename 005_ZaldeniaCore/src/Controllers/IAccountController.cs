/*
 * Defines an account with a read-only display name and settable notification and language
 * preferences, plus a controller exposing it, login state, change events and asynchronous saving.
 */
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public delegate void AccountChangedEventHandler(object sender, AccountChangedEventArgs e);

    public interface IAccount
    {
		string DisplayName { get; }
		bool NotificationsEnabled { get; set; }
        string LanguageCode { get; set; }
		bool IgnoreDeviceLanguage { get; set; }
	}

    public interface IAccountController
    {
		event AccountChangedEventHandler OnAccountChanged;

        IAccount CurrentAccount { get; }
        bool IsLoggedIn { get; }
        Task Save();
    }

}
