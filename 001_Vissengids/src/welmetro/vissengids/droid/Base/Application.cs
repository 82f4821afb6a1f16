/*
 * Android application class that finishes base setup, gives the image-loading library its own
 * HttpClient, and routes GPS requests from the shared GpsController to the current activity.
 * High-accuracy and medium requests start location updates only when the current activity already
 * holds location permission. Stop requests stop them without any permission check. Activities that
 * do not implement ILocationActivity are skipped through the null-conditional cast.
 */
using System;
using System.Net.Http;
using Android.App;
using Android.Content;
using Android.Runtime;
using FFImageLoading;
using FFImageLoading.Config;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Utils;
using Zaldenia.Android.Location.Contracts;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.Controllers;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Vissengids.Core;

namespace welmetro.vissengids.droid.Base
{
    [Application]
    public class Application : BaseApplication
    {
        public Application(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public override void OnNavigation(object sender, NavigationEventArgs e)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            // Manual means the handler does not select client certificates automatically.
            var httpClientHandler = new HttpClientHandler
            {
                ClientCertificateOptions = ClientCertificateOption.Manual
            };

            var httpClient = new HttpClient(httpClientHandler);
            ImageService.Instance.Initialize(new Configuration() { HttpClient = httpClient });

            // Application.OnCreate runs once per process, so the handler is subscribed once and
            // lives as long as the app.
            GpsController.Instance.OnRequest += OnGpsRequest;
        }

        /// <summary>
        /// Supplies the Android crash-reporting key to the base class.
        /// </summary>
        protected override string AppCenterKey => Constants.AppCenterAndroidKey;

        private void OnGpsRequest(object sender, GpsRequestEventArgs e)
        {
            if (e.Type == GpsType.HighAccuracy || e.Type == GpsType.Medium)
            {
                // Without permission the request is dropped; nothing here asks the user for
                // permission.
                if (CurrentActivity.HasLocationPermission())
                {
                    (CurrentActivity as ILocationActivity)?.StartLocationManager();
                }
            }
            else if (e.Type == GpsType.Stop)
            {
                (CurrentActivity as ILocationActivity)?.StopLocationManager();
            }
        }
    }
}
