/*
 * Holds the app's single account. Init loads the first stored Account from the database, or
 * creates a new one if none exists, and Register returns true without doing anything.
 */
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.Controllers;
using Vissengids.Core.BL;

namespace Vissengids.Core.Controllers
{
    public class AccountController : BaseAccountController<Account>
    {
        public static readonly AccountController Instance = new AccountController();

        AccountController()
        {
        }
        /// <summary>
        /// Must run before CurrentAccount is read. UpdateController reads LastUpdate from it.
        /// </summary>
        public void Init()
        {
            CurrentAccount = Database.GetItems<Account>().FirstOrDefault() ?? new Account();
        }

        public override Task<bool> Register(Account CurrentAccount)
        {
            return Task.FromResult(true);
        }
    }
}
