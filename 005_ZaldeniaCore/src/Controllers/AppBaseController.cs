/*
 * Base for the app controller: each subclass constructor overwrites the static Instance, and the
 * lifecycle hooks are empty virtual methods to override.
 */
using Zaldenia.Core.BL.Contracts;
using PCLStorage;

namespace Zaldenia.Core.Controllers
{
	public abstract class AppBaseController
	{
		public static AppBaseController Instance;

		protected AppBaseController()
		{
			Instance = this;
		}

		public virtual void OnEnterBackground()
		{
		}

		public virtual void OnEnterForeground()
		{
		}

		public virtual void OnApplicationStart()
		{
		}

		public virtual void OnApplicationClose()
		{
		}
	}
}
