/*
 * Kind of wizard step; WizardItem uses the member name as its list value.
 */
namespace Zaldenia.Core
{
    public enum WizardType
	{
		Regular,
		Terms,
		Login,
		Register,
		Custom
	}
}
