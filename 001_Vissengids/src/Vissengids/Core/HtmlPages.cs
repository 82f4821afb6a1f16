/*
 * Selects which HTML page to show: Info or Privacy.
 */
namespace Vissengids.Core
{
    public enum HtmlPages
    {
        Info,
        Privacy
    }
}
