/*
 * Location mode sent with permission requests; None is the default in RequestPermissionCommand.
 */
namespace Zaldenia.Core
{
	public enum LocationType
	{
		None,
		Always,
		WhenInUse,
		AlwaysWithBackgroundTask
	}
}
