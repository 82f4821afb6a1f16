namespace Zaldenia.Core
{
    /// <summary>
    /// Type of section.
    /// </summary>
    public enum SectionType
    {
        /// <summary>
        /// Default section.
        /// </summary>
        Default,
        /// <summary>
        /// Custom section.
        /// </summary>
        Custom
    }
}
