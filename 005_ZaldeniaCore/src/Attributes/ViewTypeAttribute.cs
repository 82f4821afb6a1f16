/*
 * Class attribute that stores an arbitrary view type object, fixed at construction and read-only
 * afterwards.
 */
using System;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ViewTypeAttribute : Attribute
    {
        private object _ViewType = null;
        public object ViewType { get { return _ViewType; } }

        public ViewTypeAttribute(object ViewType)
        {
            _ViewType = ViewType;
        }
    }
}
