/*
 * Copies a shared image from a content or file URI into the app's cache and reads any GPS position
 * from its EXIF data. HandleImageUri picks the extension with GetExtension, reads the stream into
 * memory with ReadFully, writes those bytes to the cache file, then opens that file with
 * ExifInterface. When uri is null, both Path and Location come back null.
 */
using System.IO;
using System.Threading.Tasks;
using Android.Media;
using Android.Net;
using Android.Support.V7.App;
using Android.Webkit;
using Zaldenia.Core.BL;
using Java.IO;

namespace welmetro.vissengids.droid.Helpers.ShareWithApp
{
    public static class ShareHelper
    {
        public static async Task<ShareWithAppData> HandleImageUri(AppCompatActivity activity, Uri uri)
        {
            Java.IO.File file = null;
            Location location = null;

            if (uri != null)
            {
                // Content URIs take the extension from the MIME type the ContentResolver reports;
                // other schemes take it from the file name in the URI's path.
                string extension = GetExtension(activity, uri);

                // The name is fixed, so each share with the same extension overwrites the previous
                // cached copy.
                file = new Java.IO.File(activity.CacheDir, $"{Vissengids.Core.Constants.ImageName}.{extension}");

                byte[] bytes;
                using (var input = activity.ContentResolver.OpenInputStream(uri))
                {
                    bytes = ReadFully(input);
                }
                using (var os = new FileOutputStream(file))
                {
                    os.Write(bytes);
                }

                // EXIF is read from the cached copy because this ExifInterface constructor takes a
                // file path.
                var exifInterface = new ExifInterface(file.Path);

                var latLong = new float[2];
                if (exifInterface.GetLatLong(latLong))
                {
                    // GetLatLong fills index 0 with latitude and index 1 with longitude; it
                    // returns false when the image has no GPS tags, leaving location null.
                    location = new Location(latLong[0], latLong[1], 0, 0, 0);
                }
            }

            return new ShareWithAppData
            {
                Path = file?.Path,
                Location = location
            };
        }

        private static string GetExtension(AppCompatActivity activity, Uri uri)
        {
            if (uri.Scheme.Equals("content"))
            {
                return MimeTypeMap.Singleton.GetExtensionFromMimeType(activity.ContentResolver.GetType(uri));
            }

            return MimeTypeMap.GetFileExtensionFromUrl(Uri.FromFile(new Java.IO.File(uri.Path)).ToString());
        }

        private static byte[] ReadFully(System.IO.Stream input)
        {
            byte[] buffer = new byte[16384];

            using (MemoryStream ms = new MemoryStream())
            {
                int bytesRead;

                // Read returns 0 at the end of the stream, which ends the loop; each pass copies
                // only the bytes actually read, so a final partial 16 KB block is not padded.
                while ((bytesRead = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, bytesRead);
                }

                return ms.ToArray();
            }
        }
    }

    public class ShareWithAppData
    {
        public string Path { get; set; }

        public Location Location { get; set; }
    }

    public class LocationHelper
    {
        public double Lat { get; set; }

        public double Lon { get; set; }
    }
}
