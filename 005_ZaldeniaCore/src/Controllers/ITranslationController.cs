/*
 * Declares a translation service that loads translations from a named resource, lists them,
 * translates a key with an optional language code, and raises an event for unknown translations.
 */
using Zaldenia.Core.BL.Contracts;
using System;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public interface ITranslationController
    {
        event EventHandler<string> OnUnknownTranslateFound;

        bool IsInitialized { get; }
        Task LoadLocalTranslations(string ResourceName);
		Task LoadLocalTranslationsOnly(string resourceName);
		ITranslation[] GetTranslations();
        string Translate(string Key, string LanguageCode = null);
    }
}
