/*
 * Gives an Android activity a location source that feeds a shared GPS controller. OnCreate builds
 * one LocationManager when the manifest declares a location permission, and subscribes to its
 * fixes. StartLocationManager and StopLocationManager then start or stop it. Each fix reaches
 * GpsController and OnLocationManagerUpdated only while GpsController.Instance exists and is
 * started.
 */
using System;
using Android.OS;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Location.Contracts;
using Zaldenia.Android.Location.Utils;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;

namespace Zaldenia.Android.Location.Base
{
    public abstract class BaseLocationActivity<T> : BaseActivity<T>, ILocationActivity where T : ViewModel
    {
        public LocationManager LocationManager;

        public event EventHandler<global::Android.Locations.Location> OnLocationManagerUpdated;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            InitializeLocationPermission();
        }

        public void InitializeLocationPermission()
        {
            // Without a declared coarse or fine location permission no manager is created, so
            // later Start and Stop calls do nothing.
            if(!LocationUtils.LocationPermissionsInManifest())
            {
                return;
            }

            if (LocationManager == null)
            {
                LocationManager = new LocationManager(this, 100, 500, 1000);
                LocationManager.OnLocationUpdated -= LocationUpdated;
                LocationManager.OnLocationUpdated += LocationUpdated;
            }
        }

        void LocationUpdated(object sender, global::Android.Locations.Location e)
        {
            // Fixes that arrive while the controller is missing or stopped are dropped, and
            // listeners of OnLocationManagerUpdated are not told either.
            if (GpsController.Instance != null && GpsController.Instance.Started)
            {
                GpsController.Instance.DoLocationUpdate(new Core.BL.Location(e.Latitude, e.Longitude, e.Accuracy, e.Speed, 0));
                OnLocationManagerUpdated?.Invoke(this, e);
            }
        }

		public void StartLocationManager()
		{
            if (LocationManager == null)
            {
                InitializeLocationPermission();
            }
            LocationManager?.Start();
		}

		public void StopLocationManager()
		{
			LocationManager?.Stop();
		}
	}
}
