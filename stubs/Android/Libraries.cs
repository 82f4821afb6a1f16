/*
 * Stand-ins for the Android parts of outside libraries: Glide's request listener types (nothing
 * calls Glide itself), SimpleCropView's CropImageView (loads an image file; a crop keeps the
 * whole image and saves it where asked) and FFImageLoading's Into(ImageView), which gives the view
 * the image's URL as its source.
 */
using System.IO;
using Android.Content;
using Android.Device;
using Android.Graphics;
using Android.Widget;
using Com.Isseiaoki.Simplecropview.Callback;
using FFImageLoading.Work;

namespace Com.Bumptech.Glide.Load
{
    public sealed class DataSource : Java.Lang.Object
    {
    }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    public class GlideException : System.Exception
    {
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public interface ITarget : Android.Runtime.IJavaObject
    {
    }
}

namespace Com.Bumptech.Glide.Request
{
    public interface IRequestListener : Android.Runtime.IJavaObject
    {
        bool OnLoadFailed(Load.Engine.GlideException p0, Java.Lang.Object p1, Target.ITarget p2, bool p3);
        bool OnResourceReady(Java.Lang.Object p0, Java.Lang.Object p1, Target.ITarget p2, Load.DataSource p3, bool p4);
    }
}

namespace Com.Isseiaoki.Simplecropview.Callback
{
    public interface ILoadCallback : Android.Runtime.IJavaObject
    {
        void OnError();
        void OnSuccess();
    }

    public interface ICropCallback : Android.Runtime.IJavaObject
    {
        void OnError();
        void OnSuccess(Bitmap cropped);
    }

    public interface ISaveCallback : Android.Runtime.IJavaObject
    {
        void OnError();
        void OnSuccess(Android.Net.Uri uri);
    }
}

namespace Com.Isseiaoki.Simplecropview
{
    public class CropImageView : ImageView
    {
        private byte[] _image;

        public CropImageView(Context context) : base(context)
        {
        }

        public void StartLoad(Android.Net.Uri sourceUri, ILoadCallback callback)
        {
            Phone.Post(() =>
            {
                // The URI's path is read straight from disk, so only a URI whose path is an
                // existing file loads; any other calls OnError.
                _image = File.Exists(sourceUri.Path) ? File.ReadAllBytes(sourceUri.Path) : null;
                Source = _image == null ? null : sourceUri.ToString();
                if (_image == null)
                {
                    callback?.OnError();
                }
                else
                {
                    callback?.OnSuccess();
                }
            });
        }

        public void StartCrop(Android.Net.Uri saveUri, ICropCallback cropCallback, ISaveCallback saveCallback)
        {
            Phone.Post(() =>
            {
                if (_image == null)
                {
                    cropCallback?.OnError();
                    return;
                }
                cropCallback?.OnSuccess(new Bitmap(_image));
                // A failed write is not passed to saveCallback.OnError here: it throws on the UI
                // thread, where the phone records it as a crash.
                File.WriteAllBytes(saveUri.Path, _image);
                saveCallback?.OnSuccess(saveUri);
            });
        }
    }
}

namespace FFImageLoading.Extensions
{
    public static class TaskParameterPlatformExtensions
    {
        public static TaskParameter Into(this TaskParameter parameters, ImageView imageView)
        {
            imageView.Source = parameters.Path;
            return parameters;
        }
    }
}
