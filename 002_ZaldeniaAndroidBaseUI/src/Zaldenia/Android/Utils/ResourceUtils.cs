/*
 * The app's resources by id.
 */
using Android.App;
using Android.Graphics.Drawables;

namespace Zaldenia.Android.Utils
{
    public static class ResourceUtils
    {
        /// <summary>
        /// Reads through the application context, so no activity is needed, and no theme is
        /// applied.
        /// </summary>
        public static Drawable GetDrawable(int resourceId)
        {
            return Application.Context.Resources.GetDrawable(resourceId);
        }
    }
}
