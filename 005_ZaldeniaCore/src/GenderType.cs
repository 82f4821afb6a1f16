/*
 * Gender choices numbered 0 to 2 in order; ConvertEnumToListItems stores these numbers as text.
 */
namespace Zaldenia.Core
{
    public enum GenderType
    {
        Male,
        Female,
        Other
    }
}
