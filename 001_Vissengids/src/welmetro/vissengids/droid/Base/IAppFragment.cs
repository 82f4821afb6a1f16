/*
 * Declares one method that takes the main activity so an implementer can set its title.
 */
using welmetro.vissengids.droid.Screens.Common;

namespace welmetro.vissengids.droid.Base
{
	interface IAppFragment
	{
		void SetTitle(MainActivity activity);
	}
}
