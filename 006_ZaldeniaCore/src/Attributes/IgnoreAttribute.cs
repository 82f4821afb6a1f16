using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Indicates that the marked element should be ignored.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IgnoreAttribute : Attribute
    {
    }
}
