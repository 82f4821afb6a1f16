/*
 * Wraps Google Play services fused location for one context and raises OnLocationUpdated for each
 * fix. The first Start builds and connects a GoogleApiClient. OnConnected then checks the device's
 * location settings and requests updates on the main looper, asking the user through a resolution
 * dialog when settings need changing. A GpsBroadcastReceiver, registered in OnResume and removed
 * in OnPause, re-runs the settings check when GPS is switched off. The host must forward OnResume,
 * OnPause and OnActivityResult for the receiver and the dialog outcome to take effect.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Android.Locations;
using Android.OS;
using Android.Runtime;

namespace Zaldenia.Android.Location
{
    public class LocationManager : Java.Lang.Object,
        GoogleApiClient.IConnectionCallbacks,
        GoogleApiClient.IOnConnectionFailedListener,
        global::Android.Gms.Location.ILocationListener
    {
        Context _context;
        /// <summary>
        /// Holds the same object as _context; it is used only to start the settings dialog, which
        /// needs an Activity.
        /// </summary>
        Context _activity;
        GoogleApiClient _googleApiClient;
        LocationSettingsRequest _locationSettingsRequest;
        GpsBroadcastReceiver _receiver;
        LocationRequest _locationRequest;
        const int REQUEST_CHECK_SETTINGS = 1;
        /// <summary>
        /// Set once the client has been built, so Start builds it only on the first call and
        /// reconnects on later calls.
        /// </summary>
        bool _initialized;

        public event EventHandler<global::Android.Locations.Location> OnLocationUpdated;
        

        /// <summary>
        /// The fastest interval and the interval are in milliseconds, so by default updates come
        /// about once a second and no faster than every half second. The receiver is created here
        /// but only registered in OnResume.
        /// </summary>
        public LocationManager(Context context, int priority = 100, int fastestInterval = 500, int interval = 1000)
        {
            _context = context;
            _activity = context;
            _receiver = new GpsBroadcastReceiver(OnGpsChange);
            _locationRequest = new LocationRequest();
            _locationRequest.SetPriority(priority);
            _locationRequest.SetFastestInterval(fastestInterval);
            _locationRequest.SetInterval(interval);
        }

        
        /// <summary>
        /// Only GPS being turned off matters: that re-checks the settings, which may prompt the
        /// user to turn it back on.
        /// </summary>
        async void OnGpsChange(bool enabled)
        {
            if(!enabled)
            {
                await CheckLocationSettings();
            }
        }

        /// <summary>
        /// Does nothing until the client exists; the settings request is built on the first check
        /// and reused afterwards.
        /// </summary>
        async Task CheckLocationSettings()
        {
            if (_locationSettingsRequest != null && _googleApiClient != null)
            {
                var result =
                    await
                        LocationServices.SettingsApi.CheckLocationSettingsAsync(_googleApiClient,
                            _locationSettingsRequest);

                await HandleResult(result);
            }
            else if (_locationSettingsRequest == null && _googleApiClient != null)
            {
                BuildLocationSettingsRequest();

                LocationSettingsResult result;
                result =
                    await
                        LocationServices.SettingsApi.CheckLocationSettingsAsync(_googleApiClient,
                            _locationSettingsRequest);

                await HandleResult(result);
            }
        }

        void BuildLocationSettingsRequest()
        {
            var builder = new LocationSettingsRequest.Builder();
            builder.AddLocationRequest(_locationRequest);
            _locationSettingsRequest = builder.Build();
        }

        /// <summary>
        /// Success starts updates. ResolutionRequired shows the system dialog when the context is
        /// an Activity, and its outcome arrives through OnActivityResult with
        /// REQUEST_CHECK_SETTINGS. Other status codes are ignored.
        /// </summary>
        async Task HandleResult(LocationSettingsResult result)
        {
            var status = result.Status;
            switch (status.StatusCode)
            {
                case LocationSettingsStatusCodes.Success:
                    await RequestLocationUpdates();
                    break;
                case LocationSettingsStatusCodes.ResolutionRequired:
                    try
                    {
                        // Show the dialog by calling StartResolutionForResult(), and check the result in onActivityResult().
                        if (_activity is Activity)
                        {
                            status.StartResolutionForResult(_activity as Activity, REQUEST_CHECK_SETTINGS);
                        }
                    }
                    catch (IntentSender.SendIntentException e)
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Updates go to OnLocationChanged on the main thread, because this object is passed as the
        /// listener and the main looper is passed with it.
        /// </summary>
        async Task RequestLocationUpdates()
        {
            // Request location updates
            await LocationServices.FusedLocationApi.RequestLocationUpdates(_googleApiClient, _locationRequest, this, Looper.MainLooper);
        }
        
        void BuildGoogleApiClient()
        {
            _googleApiClient = new GoogleApiClient.Builder(_context)
                .AddConnectionCallbacks(this)
                .AddOnConnectionFailedListener(this)
                .AddApi(LocationServices.API)
                .Build();

            _googleApiClient.Connect();
            _initialized = true;
        }

        /// <summary>
        /// Before the first call no client exists, so OnResume cannot connect. The first call
        /// connects, which leads to OnConnected and its update request. Later calls request updates
        /// directly if connected, and otherwise reconnect.
        /// </summary>
        public async void Start()
        {
            if(!_initialized)
            {
                BuildGoogleApiClient();
                
            }
            else if(_googleApiClient != null && _googleApiClient.IsConnected)
            {
                await RequestLocationUpdates();
            }
            else
            {
                _googleApiClient?.Connect();
            }
        }

        /// <summary>
        /// Does nothing unless connected; otherwise it removes this listener and disconnects, so
        /// the next Start or OnResume reconnects.
        /// </summary>
        public void Stop()
        {
            if(_googleApiClient != null && _googleApiClient.IsConnected)
            {
                LocationServices.FusedLocationApi.RemoveLocationUpdates(_googleApiClient, this);
                _googleApiClient.Disconnect();
            }
        }

        public async void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent intent)
        {
            switch (requestCode)
            {
                case REQUEST_CHECK_SETTINGS:
                    // Only an accepted settings dialog starts updates here; a cancel leaves them
                    // off until the next settings check, such as the next GPS change.
                    switch (resultCode)
                    {
                        case Result.Ok:
                            // All required changes were successfully made
                            await RequestLocationUpdates();
                            break;
                        case Result.Canceled:
                            // The user was asked to change settings, but chose not to
                            break;
                    }
                    break;
            }
        }

        public async void OnResume()
        {
            if(_receiver == null)
            {
                _receiver = new GpsBroadcastReceiver(OnGpsChange);
            }

            // Registered on every resume because OnPause unregisters and discards the receiver.
            _context.RegisterReceiver(_receiver, new IntentFilter("android.location.PROVIDERS_CHANGED"));

            if(_googleApiClient != null && _googleApiClient.IsConnected)
            {
                await RequestLocationUpdates();
            }
            else
            {
                _googleApiClient?.Connect();
            }
        }

        public void OnPause()
        {
            if(_receiver != null)
            {
                _context.UnregisterReceiver(_receiver);
                _receiver = null;
            }

            Stop();
        }

        public async void OnConnected(Bundle connectionHint)
        {
            if (_googleApiClient != null)
            {
                var location = LocationServices.FusedLocationApi.GetLastLocation(_googleApiClient);
            }

            // Updates are requested after this check whatever its outcome; on Success the check
            // has already requested them once.
            await CheckLocationSettings();

            await RequestLocationUpdates();
        }

        public void OnConnectionSuspended(int cause)
        {
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
        }

		public void OnLocationChanged(global::Android.Locations.Location location)
		{
            if (OnLocationUpdated != null)
            {
                OnLocationUpdated(this, location);
            }
		}

	}
}
