/*
 * Gives every controller shortcuts to the database, its availability flag and the data cache held
 * by Modules.
 */
using Zaldenia.Core.DL.Contracts;

namespace Zaldenia.Core.Controllers
{
    public abstract class BaseController
    {
        public IDatabase Database { get { return Modules.Database; } }
        public bool HasDatabase { get { return Modules.HasDatabase; } }
        public ICache Cache { get { return Modules.DataCache; } }
    }
}
