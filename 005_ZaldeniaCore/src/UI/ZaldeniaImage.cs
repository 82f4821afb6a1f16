/*
 * Wraps an image name; FromName returns a new instance holding that name.
 */
namespace Zaldenia.Core.UI
{
    public class ZaldeniaImage
    {
        public string Name { get; set; }

        public static ZaldeniaImage FromName(string name)
        {
            return new ZaldeniaImage() { Name = name };
        }
    }
}
