/*
 * Wraps a color as its hex string; FromHex builds an instance holding the given string unchanged.
 */
namespace Zaldenia.Core.UI
{
    public class ZaldeniaColor
    {
        public string Hex
        {
            get; set;
        }

        public static ZaldeniaColor FromHex(string hex)
        {
            return new ZaldeniaColor
            {
                Hex = hex
            };
        }
    }
}
