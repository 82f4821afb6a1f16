/*
 * Stand-in for the device services the code calls: Android.OS (build, looper, handler, clock,
 * external storage), the manifest and resource constants, MediaStore, ExifInterface (reads the
 * date and GPS tags of a JPEG), Android.Locations and Google Play Services' location API (fixes come
 * from the phone's host), printing and the fingerprint reader (this phone has none).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.Content;
using Android.Device;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.OS;
using Android.Runtime;

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE";
            public const string Camera = "android.permission.CAMERA";
            public const string Internet = "android.permission.INTERNET";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }

    public sealed class Resource
    {
        public sealed class Attribute
        {
            public const int StateCheckable = 16842911;
            public const int StateChecked = 16842912;
        }
    }
}

namespace Android.OS
{
    public interface IParcelable : IJavaObject
    {
    }

    public interface IBinder : IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public sealed class Bundle : Java.Lang.Object
    {
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable here and starting at P (28); on a device the value is fixed by the running
            /// OS.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.P;
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
    }

    /// <summary>
    /// Posts to the phone's UI thread.
    /// </summary>
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        /// <summary>
        /// The looper argument is ignored, so every post lands on the phone's UI thread, whereas an
        /// Android Handler posts to the thread of the looper it is given.
        /// </summary>
        public Handler(Looper looper)
        {
        }

        public bool Post(Action action)
        {
            Phone.Post(action);
            return true;
        }
    }

    public static class SystemClock
    {
        public static long ElapsedRealtime() => System.Environment.TickCount64;
    }

    public class Environment : Java.Lang.Object
    {
        public static string DirectoryPictures => "Pictures";

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => Phone.Folder(Path.Combine("sdcard", type));
    }
}

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Android.Net.Uri ExternalContentUri => Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }
    }
}

namespace Android.Media
{
    /// <summary>
    /// Reads the EXIF block of a JPEG file: the date and the GPS position.
    /// </summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagDatetime = "DateTime";

        private readonly Dictionary<string, string> _tags = new Dictionary<string, string>();
        private float[] _latLong;
        private byte[] _b;
        private int _tiff;
        private bool _littleEndian;

        public ExifInterface(string filename)
        {
            // Only a JPEG carrying an Exif APP1 segment yields tags here, and any other file
            // leaves both date and position empty, while Android's ExifInterface also parses other
            // image formats.
            _b = File.ReadAllBytes(filename);
            try
            {
                Read();
            }
            catch (IndexOutOfRangeException)
            {
                // A damaged block: the tags read so far stay.
            }
        }

        /// <summary>
        /// Only DateTime is ever stored, so any other tag gives null here, while Android's
        /// ExifInterface returns any tag the file holds.
        /// </summary>
        public string GetAttribute(string tag) => _tags.TryGetValue(tag, out var value) ? value : null;

        public bool GetLatLong(float[] output)
        {
            if (_latLong == null)
            {
                return false;
            }
            _latLong.CopyTo(output, 0);
            return true;
        }

        private void Read()
        {
            for (var i = 2; _b[0] == 0xFF && _b[1] == 0xD8 && _b[i] == 0xFF && _b[i + 1] != 0xDA; i += 2 + U16Big(i + 2))
            {
                if (_b[i + 1] == 0xE1 && Encoding.ASCII.GetString(_b, i + 4, 4) == "Exif")
                {
                    _tiff = i + 10;
                    _littleEndian = _b[_tiff] == 'I';
                    var ifd0 = Entries(U32(_tiff + 4));
                    if (ifd0.TryGetValue(0x0132, out var date))
                    {
                        _tags[TagDatetime] = Ascii(date);
                    }
                    if (ifd0.TryGetValue(0x8825, out var gpsPointer))
                    {
                        var gps = Entries(U32(gpsPointer + 8));
                        if (gps.ContainsKey(2) && gps.ContainsKey(4))
                        {
                            var lat = Degrees(gps[2]) * (gps.ContainsKey(1) && Ascii(gps[1]) == "S" ? -1 : 1);
                            var lon = Degrees(gps[4]) * (gps.ContainsKey(3) && Ascii(gps[3]) == "W" ? -1 : 1);
                            _latLong = new[] { (float)lat, (float)lon };
                        }
                    }
                    return;
                }
            }
        }

        private int U16Big(int o) => (_b[o] << 8) | _b[o + 1];

        private int U16(int o) => _littleEndian ? _b[o] | (_b[o + 1] << 8) : U16Big(o);

        private int U32(int o) => _littleEndian ? U16(o) | (U16(o + 2) << 16) : (U16(o) << 16) | U16(o + 2);

        /// <summary>
        /// Tag to the position of its 12-byte entry, for the directory at a TIFF offset.
        /// </summary>
        private Dictionary<int, int> Entries(int offset)
        {
            var start = _tiff + offset;
            return Enumerable.Range(0, U16(start)).Select(k => start + 2 + 12 * k).ToDictionary(e => U16(e), e => e);
        }

        private string Ascii(int entry)
        {
            var count = U32(entry + 4);
            var at = count <= 4 ? entry + 8 : _tiff + U32(entry + 8);
            return Encoding.ASCII.GetString(_b, at, count).TrimEnd('\0');
        }

        private double Degrees(int entry)
        {
            var at = _tiff + U32(entry + 8);
            double Rational(int k) => (uint)U32(at + 8 * k) / (double)(uint)U32(at + 8 * k + 4);
            return Rational(0) + Rational(1) / 60 + Rational(2) / 3600;
        }
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public Location(string provider)
        {
            Provider = provider;
        }

        public string Provider { get; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public float Accuracy { get; set; }

        public float Speed { get; set; }
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        /// <summary>
        /// Only "gps" is reported enabled, whatever the settings, while Android answers from the
        /// device's location settings.
        /// </summary>
        public bool IsProviderEnabled(string provider) => provider == GpsProvider;
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
    }
}

namespace Android.Gms.Common.Apis
{
    public class Api : Java.Lang.Object
    {
    }

    public abstract class GoogleApiClient : Java.Lang.Object
    {
        public interface IConnectionCallbacks : IJavaObject
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }

        public interface IOnConnectionFailedListener : IJavaObject
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public abstract bool IsConnected { get; }

        public abstract void Connect();

        public abstract void Disconnect();

        public sealed class Builder : Java.Lang.Object
        {
            private readonly List<IConnectionCallbacks> _callbacks = new List<IConnectionCallbacks>();

            public Builder(Context context)
            {
            }

            public Builder AddApi(Api api) => this;

            public Builder AddConnectionCallbacks(IConnectionCallbacks listener)
            {
                _callbacks.Add(listener);
                return this;
            }

            /// <summary>
            /// The listener is dropped, so no connection failure is ever reported, unlike Play
            /// Services, which calls it when connecting fails.
            /// </summary>
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;

            public GoogleApiClient Build() => new PhoneApiClient(_callbacks);
        }
    }

    /// <summary>
    /// Connects on the UI thread right after Connect.
    /// </summary>
    internal sealed class PhoneApiClient : GoogleApiClient
    {
        private readonly List<IConnectionCallbacks> _callbacks;
        private bool _connected;

        public PhoneApiClient(List<IConnectionCallbacks> callbacks)
        {
            _callbacks = callbacks;
        }

        public override bool IsConnected => _connected;

        public override void Connect()
        {
            Phone.Post(() =>
            {
                _connected = true;
                _callbacks.ForEach(c => c.OnConnected(null));
            });
        }

        public override void Disconnect()
        {
            _connected = false;
        }
    }

    public sealed class Statuses : Java.Lang.Object
    {
        public int StatusCode { get; set; }

        public void StartResolutionForResult(Android.App.Activity activity, int requestCode)
        {
            // Opens the location settings screen instead of the resolution dialog that Play
            // Services shows.
            activity.StartActivityForResult(new Intent("android.settings.LOCATION_SOURCE_SETTINGS"), requestCode);
        }
    }
}

namespace Android.Gms.Location
{
    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Android.Locations.Location location);
    }

    public sealed class LocationRequest : Java.Lang.Object
    {
        public int Priority { get; private set; }

        public long Interval { get; private set; }

        public long FastestInterval { get; private set; }

        public LocationRequest SetPriority(int priority)
        {
            Priority = priority;
            return this;
        }

        public LocationRequest SetInterval(long millis)
        {
            Interval = millis;
            return this;
        }

        public LocationRequest SetFastestInterval(long millis)
        {
            FastestInterval = millis;
            return this;
        }
    }

    public sealed class LocationSettingsRequest : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public Builder AddLocationRequest(LocationRequest request) => this;

            public LocationSettingsRequest Build() => new LocationSettingsRequest();
        }
    }

    public sealed class LocationSettingsResult : Java.Lang.Object
    {
        public Statuses Status { get; set; }
    }

    public sealed class LocationSettingsStatusCodes : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ResolutionRequired = 6;
    }

    public interface ISettingsApi : IJavaObject
    {
        Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest);
    }

    public interface IFusedLocationProviderApi : IJavaObject
    {
        Android.Locations.Location GetLastLocation(GoogleApiClient client);
        Task<Statuses> RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener, Looper looper);
        Task<Statuses> RemoveLocationUpdates(GoogleApiClient client, ILocationListener listener);
    }

    public static class LocationServices
    {
        private static readonly PhoneLocationApi Phone = new PhoneLocationApi();

        public static Api API { get; } = new Api();

        public static IFusedLocationProviderApi FusedLocationApi => Phone;

        public static ISettingsApi SettingsApi => Phone;
    }

    /// <summary>
    /// The GPS is always on; listeners hear every fix the phone's host supplies, a new one the
    /// last fix at once.
    /// </summary>
    internal sealed class PhoneLocationApi : Java.Lang.Object, ISettingsApi, IFusedLocationProviderApi
    {
        private static Task<Statuses> Ok => Task.FromResult(new Statuses { StatusCode = LocationSettingsStatusCodes.Success });

        public async Task<LocationSettingsResult> CheckLocationSettingsAsync(GoogleApiClient client, LocationSettingsRequest locationSettingsRequest)
        {
            // Always reports Success, so ResolutionRequired never arises here, unlike Play
            // Services when location is off.
            return new LocationSettingsResult { Status = await Ok };
        }

        public Android.Locations.Location GetLastLocation(GoogleApiClient client) => Android.Device.Phone.Location;

        public Task<Statuses> RequestLocationUpdates(GoogleApiClient client, LocationRequest request, ILocationListener listener, Looper looper)
        {
            // The request's priority and intervals and the looper are ignored, and a new listener
            // gets the last fix at once, which Play Services does not promise.
            if (!Android.Device.Phone.LocationListeners.Contains(listener))
            {
                Android.Device.Phone.LocationListeners.Add(listener);
                var last = Android.Device.Phone.Location;
                if (last != null)
                {
                    Android.Device.Phone.Post(() => listener.OnLocationChanged(last));
                }
            }
            return Ok;
        }

        public Task<Statuses> RemoveLocationUpdates(GoogleApiClient client, ILocationListener listener)
        {
            Android.Device.Phone.LocationListeners.Remove(listener);
            return Ok;
        }
    }
}

namespace Android.Print
{
    public sealed class PrintAttributes : Java.Lang.Object
    {
        public sealed class Builder : Java.Lang.Object
        {
            public PrintAttributes Build() => new PrintAttributes();
        }
    }

    public class PrintDocumentAdapter : Java.Lang.Object
    {
        internal PrintDocumentAdapter(string name)
        {
            Name = name;
        }

        internal string Name { get; }
    }

    public class PrintJob : Java.Lang.Object
    {
    }

    /// <summary>
    /// Printing opens the system print dialog, an outside app for the phone's host.
    /// </summary>
    public sealed class PrintManager : Java.Lang.Object
    {
        public const string ActionPrint = "android.print.PRINT";

        /// <summary>
        /// Only the job name reaches the print dialog; the adapter and attributes are ignored,
        /// whereas Android lays out the document through the adapter.
        /// </summary>
        public PrintJob Print(string printJobName, PrintDocumentAdapter documentAdapter, PrintAttributes attributes)
        {
            Android.App.Application.Context.StartActivity(new Intent(ActionPrint).PutExtra(Intent.ExtraTitle, printJobName));
            return new PrintJob();
        }
    }
}

namespace Android.Support.V4.Hardware.Fingerprint
{
    /// <summary>
    /// This phone has no fingerprint reader.
    /// </summary>
    public sealed class FingerprintManagerCompat : Java.Lang.Object
    {
        public static FingerprintManagerCompat From(Context context) => new FingerprintManagerCompat();

        public bool IsHardwareDetected => false;

        public bool HasEnrolledFingerprints => false;
    }
}
