/*
 * Field attribute holding the key that GetDisplayValue translates to show an enum member; the
 * value defaults to empty.
 */
using System;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
  	public class DisplayAttribute : Attribute
    {
        private string _Value = null;
        public string Value { get { return _Value; } }

        public DisplayAttribute(string Value="")
        {
            _Value = Value;
        }
    }
}
