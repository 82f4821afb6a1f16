/*
 * One translated string: its key, its value and the language code it belongs to.
 */
namespace Zaldenia.Core.BL.Contracts
{
    public interface ITranslation
    {
        string Key { get; }

        string Value { get; }

        string LanguageCode { get; }
    }
}
