/*
 * Marks the alert or loader dialog class that BaseApplication prefers when an activity names none.
 */
using System;

namespace Zaldenia.Android.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DefaultAttribute : Attribute
    {
    }
}
