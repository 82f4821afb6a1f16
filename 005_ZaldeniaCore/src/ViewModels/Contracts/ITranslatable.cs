/*
 * Marks the types whose T_ properties InternalSetTranslations fills.
 */
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.ViewModels.Contracts
{
    public interface ITranslatable
    {
    }
}
