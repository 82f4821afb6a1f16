/*
 * Keyboard layouts an input can ask for; Default is 0, the value of an unset field.
 */
namespace Zaldenia.Core
{
    public enum KeyboardType
    {
        Default,
        Secure,
        DecimalPad,
        EmailAddress,
        NamePhone,
        Numbers,
        NumbersAndPunctuation,
        Phone,
        Url,
        WebSearch
    }
}
