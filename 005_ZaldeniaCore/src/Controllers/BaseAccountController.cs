/*
 * Keeps the one signed-in account of a generic account type and loads it lazily from the database
 * the first time it is read. Subclasses can register, save and log out, and listeners hear of
 * changes through OnAccountChanged. The constructor stores itself in the static holder, so code
 * that knows only IAccountController can reach the most recently created controller. Save makes
 * the given account current, writes it to the database when one exists, then raises the change
 * event. Logout clears both the field and the account table before raising it.
 */
using System;
using System.Threading.Tasks;
using Zaldenia.Core.BL.Contracts;
using System.Linq;
using Zaldenia.Core.DAL.Data;

namespace Zaldenia.Core.Controllers
{
    /// <summary>
    /// Each new account controller overwrites this, so it holds the one created last.
    /// </summary>
    public static class BaseAccountControllerHolder
    {
        public static IAccountController Instance;
    }

    public abstract class BaseAccountController<Account> : BaseController, IAccountController where Account : class, IEntity, IAccount, new()
    {
        private Account _CurrentAccount;
        public event AccountChangedEventHandler OnAccountChanged;

        public Account CurrentAccount
        {
            get
            {
                // While the field is null, every read goes back to the database, so IsLoggedIn
                // keeps querying until an account is stored.
                if (_CurrentAccount == null)
                {
                    GetCurrentAccount();
                }
                return _CurrentAccount;
            }
            set { _CurrentAccount = value; }
        }

        IAccount IAccountController.CurrentAccount
        {
            get { return CurrentAccount; }
        }

        public bool IsLoggedIn
        {
            get { return CurrentAccount != null; }
        }

        public int I { get; private set; }

        protected BaseAccountController()
        {
            BaseAccountControllerHolder.Instance = this;
        }

        protected virtual void GetCurrentAccount()
        {
            try
            {
                if (HasDatabase)
                {
                    // Takes the first stored row, so the table is read as holding the signed-in
                    // account; Logout empties it.
                    CurrentAccount = Database.GetItems<Account>().FirstOrDefault();
                }
                else
                {
                    ZaldeniaCore.Log("[BaseAccountController][GetCurrentAccount] -> No database, could not fetch account");
                }

                ZaldeniaCore.Log("[BaseAccountController] Logged in as " + _CurrentAccount?.DisplayName);
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, which leaves the current account null and
                // IsLoggedIn false.
                ZaldeniaCore.Log("[BaseAccountController][GetCurrentAccount] -> Could not fetch account " + e);
            }
        }

        protected void InvokeChangedEvent()
        {
            OnAccountChanged?.Invoke(this, new AccountChangedEventArgs());
        }

        public virtual async Task<bool> Register(Account CurrentAccount)
        {
            return false;
        }

        public virtual async Task Logout()
        {
            CurrentAccount = null;
            // Emptying the table stops the next lazy read in CurrentAccount from bringing the old
            // account back.
            Database?.ClearTable<Account>();
            OnAccountChanged?.Invoke(this, new AccountChangedEventArgs());
        }

        public virtual async Task Save()
        {
            await Save(CurrentAccount);
        }

        public async Task Save(Account CurrentAccount)
        {
            if (CurrentAccount == null)
            {
                ZaldeniaCore.Log("[BaseAccountController] Could not save Account, -> Null");
                return;
            }

            // Assigned before saving so that later reads use this instance instead of querying the
            // database.
            this.CurrentAccount = CurrentAccount;

            Database?.SaveItem(CurrentAccount);
            OnAccountChanged?.Invoke(this, new AccountChangedEventArgs());
        }
    }

    public class AccountChangedEventArgs : EventArgs { }
}
