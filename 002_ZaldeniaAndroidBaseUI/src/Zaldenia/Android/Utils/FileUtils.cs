/*
 * File helpers for the Android screens.
 */
using System.Threading.Tasks;

namespace Zaldenia.Android.Utils
{
    public static class FileUtils
    {
        public static Task<byte[]> ConvertToByteArray(string path)
        {
            return System.IO.File.ReadAllBytesAsync(path);
        }
    }
}
