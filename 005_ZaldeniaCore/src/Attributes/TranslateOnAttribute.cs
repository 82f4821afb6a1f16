/*
 * Names an ancestor type whose name InternalSetTranslations uses in keys; the marked class must
 * derive from it, or translation throws.
 */
using System;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class TranslateOnAttribute : Attribute
    {
        public TranslateOnAttribute(Type targetVm)
        {
            TranslateOn = targetVm;
        }

        public Type TranslateOn { get; }
    }
}
