/*
 * Reports whether the GPS provider is enabled each time the system announces a change in location
 * providers. The answer goes to a callback given at construction.
 */
using System;
using Android.App;
using Android.Content;
using Android.Locations;
using Zaldenia.Android.Location.Utils;

namespace Zaldenia.Android.Location
{
    [BroadcastReceiver(Enabled = true)]
    [IntentFilter(new[] { "android.location.PROVIDERS_CHANGED" })]
    public class GpsBroadcastReceiver : BroadcastReceiver
    {
        Action<bool> _action;

        // Used when the system creates the receiver from its manifest entry; _action then stays
        // null, so the state is read but reported to no one.
        public GpsBroadcastReceiver()
        {
        }

        public GpsBroadcastReceiver(Action<bool> action)
        {
            _action = action;
        }

        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            if (action != "android.location.PROVIDERS_CHANGED")
                return;
            
            if (!LocationUtils.LocationPermissionsInManifest())
            {
                return;
            }

            var locationManager = (global::Android.Locations.LocationManager)context.GetSystemService(Context.LocationService);
            bool enabled = locationManager.IsProviderEnabled(global::Android.Locations.LocationManager.GpsProvider);
            _action?.Invoke(enabled);
        }
    }
}
