/*
 * Saves image bytes as a new JPEG in a "Vissengids" folder under the public Pictures directory,
 * then broadcasts a media-scanner intent for that file so gallery apps can list it. The bytes are
 * decoded to a bitmap and re-encoded, so any decodable image format ends up as JPEG. Bytes that
 * cannot be decoded, or a failed compression, write nothing. Every exception is sent to crash
 * tracking and a debug line and is not rethrown, so a caller cannot tell success from failure.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using welmetro.vissengids.droid.Screens.Fragments;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Common;
using Java.IO;
using Microsoft.AppCenter.Crashes;
using Vissengids.Core.BL.Contracts;

namespace welmetro.vissengids.droid.Helpers
{
    public class ExternalFileSaver : IExternalFileSaver
    {
        public async System.Threading.Tasks.Task Save(byte[] bytes)
        {
            try
            {
                var file = new File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "Vissengids");

                if (!file.Exists())
                {
                    // Mkdirs also creates any missing parent folders.
                    file.Mkdirs();
                }

                // make it available in the gallery
                var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                mediaScanIntent.SetData(Android.Net.Uri.FromFile(file));

                // A new GUID per call gives each save a unique name, so earlier scans are not
                // overwritten.
                var newFile = new File(file, $"Scan_{Guid.NewGuid()}.jpg");

                // DecodeByteArray returns null for bytes it cannot read as an image; the using
                // statement disposes the bitmap when one was decoded.
                using (var photoCopy = await BitmapFactory.DecodeByteArrayAsync(bytes, 0, bytes.Length))
                {
                    if (photoCopy != null)
                    {
                        var stream = new System.IO.MemoryStream();
                        // Quality 100 is the highest JPEG quality setting.
                        var compressed = await photoCopy.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, stream);

                        if (compressed)
                        {
                            byte[] fileBytes = stream.ToArray();

                            using (var outStream = new FileOutputStream(newFile))
                            {
                                await outStream.WriteAsync(fileBytes);
                            }

                            var finalMediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                            // The scan targets the new file itself, so that file is the one
                            // indexed.
                            finalMediaScanIntent.SetData(Android.Net.Uri.FromFile(newFile));
                            Android.App.Application.Context.SendBroadcast(finalMediaScanIntent);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                Crashes.TrackError(e);
                Debug.WriteLine("Could not save photo Android: " + e.Message);
            }
        }
    }
}
