/*
 * Types with a Text caption; InternalSetTranslations accepts any of them.
 */
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface ITranslatable
    {
        string Text { get; set; }
    }
}
