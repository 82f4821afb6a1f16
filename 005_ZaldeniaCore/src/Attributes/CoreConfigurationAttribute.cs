/*
 * Class attribute that holds core language settings: whether to use a default language id, and
 * which id. The parameterless constructor leaves the flag false and the id null, so both can be
 * set through named arguments instead.
 */
using System;

namespace Zaldenia.Core.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CoreConfigurationAttribute : Attribute
    {
        public bool UseDefaultLanguageId { get; set; }
        public string DefaultLanguageId { get; set; }

        public CoreConfigurationAttribute() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CoreConfigurationAttribute"/> class.
        /// </summary>
        /// <param name="useDefaultLanguageId">If set to <c>true</c> use default language identifier.</param>
        /// <param name="defaultLanguageId">Default language identifier.</param>
        public CoreConfigurationAttribute(bool useDefaultLanguageId, string defaultLanguageId)
        {
            UseDefaultLanguageId = useDefaultLanguageId;
            DefaultLanguageId = defaultLanguageId;
        }
    }
}
