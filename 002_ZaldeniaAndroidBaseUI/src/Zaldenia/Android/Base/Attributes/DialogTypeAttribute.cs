/*
 * Names the dialog class that BaseApplication creates for the activity that carries it.
 */
using System;

namespace Zaldenia.Android.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DialogTypeAttribute : Attribute
    {
        public DialogTypeAttribute(Type dialogType)
        {
            DialogType = dialogType;
        }

        public Type DialogType { get; }
    }
}
