/*
 * Gives a property a complete translation key, which InternalSetTranslations uses as is instead of
 * the generated key.
 */
using System;
using Zaldenia.Core.Common;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Property)]
    public class TranslateAttribute : Attribute
    {
        public string Key { get; }

        public TranslateAttribute(string key)
        {
            Key = key;
        }
    }
}
