/*
 * Converts density-independent pixels to screen pixels.
 */
namespace Zaldenia.Android.Base.Common
{
    public interface IDensityPixels
    {
        int DpToPx(int dp);
    }
}
