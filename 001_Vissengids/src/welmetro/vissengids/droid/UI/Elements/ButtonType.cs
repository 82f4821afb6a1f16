/*
 * Enumerates three button kinds; Default comes first, so it is the enum's zero and default value.
 */
namespace welmetro.vissengids.droid.UI.Elements
{
	public enum ButtonType
	{
		Default,
		Inverted,
		Cancel,
	}
}
