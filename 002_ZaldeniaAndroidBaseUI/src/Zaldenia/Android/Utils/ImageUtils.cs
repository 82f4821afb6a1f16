/*
 * The file a camera app writes its photo to, kept until the photo comes back.
 */
using System;
using Android.Content;

namespace Zaldenia.Android.Utils
{
    public static class ImageUtils
    {
        public static Java.IO.File Photo { get; set; }

        /// <summary>
        /// A new, uniquely named .jpg in the public pictures folder or in the app's cache.
        /// </summary>
        public static Java.IO.File CreateImageFile(Context context, bool isPublic)
        {
            var folder = isPublic
                ? global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures)
                : context.CacheDir;
            folder.Mkdirs();
            return new Java.IO.File(folder, $"IMG_{DateTime.Now:yyyyMMdd_HHmmss}_{Guid.NewGuid():N}.jpg");
        }
    }
}
