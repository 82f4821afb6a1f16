/*
 * Uploads a photo for recognition and moves on to the result view once a location decision has
 * been made. The photo, an optional location and a flag asking for a lookup arrive together as a
 * tuple in SetParameter. PostLoad either requests location permission or raises LocationFetched
 * straight away. The permission callback, a call to UpdateLocation and the wait after starting GPS
 * all raise that same event. Its handler sends the observation only on the first raise per
 * parameter set. It then caches the first returned result and navigates to it, or shows an error
 * dialog with a close button.
 */
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.ViewModels.Contracts;
using System;
using System.Linq;
using System.Threading.Tasks;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Commands;
using Vissengids.Core.SAL;

namespace Vissengids.Core.ViewModels.Observations
{
    /// <summary>
    /// View model that sends a photo to be recognised as an observation
    /// </summary>
    [ViewType(ViewType.ObservationLoader)]
    public class LoaderViewModel : AppViewModel, ILocationViewModel
    {
        /// <summary>
        /// The image bytes to send the server
        /// </summary>
        public byte[] ImageBytes { get; set; }

        /// <summary>
        /// The point of where the picture is taken
        /// </summary>
        public Location Location { get; set; }

        /// <summary>
        /// Guards SendObservation so that later LocationFetched raises do nothing. It is reset only
        /// when a valid parameter tuple arrives.
        /// </summary>
        private bool HasLocationFetched { get; set; }
        private bool FetchLocation { get; set; }
        public event EventHandler LocationFetched;

        #region Constructor

        public LoaderViewModel()
        {
            IsCacheable = false;
            SupportsLoading = false;
            // Removing the handler before adding it keeps it from being attached twice.
            LocationFetched -= DoLocationFetched;
            LocationFetched += DoLocationFetched;
        }

        #endregion

        #region Lifecycle

        protected override void SetParameter(object parameter)
        {
            var q = parameter as Tuple<byte[], Location, bool>;
            // Any other parameter type is ignored, which leaves the earlier image, location, flag
            // and guard in place.
            if (q == null)
            {
                return;
            }

            HasLocationFetched = false;
            ImageBytes = q.Item1;
            Location = q.Item2;
            FetchLocation = q.Item3;
        }

        public override async Task PostLoad()
        {
            await base.PostLoad();

            // Permission is requested only when no location was given and a lookup was asked for.
            // Otherwise the photo is sent at once with whatever Location holds, which may be null.
            if (Location == null
                && FetchLocation)
            {
                C_RequestPermission?.Execute();
            }
            else
            {
                LocationFetched?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override async Task Load()
        {
            await base.Load();
            // IsLoading is set here, before any upload begins, and stays set while a location is
            // awaited.
            IsLoading = true;
        }

        #endregion

        private async Task SendObservation()
        {
            if (!IsLoading)
            {
                IsLoading = true;
            }

            try
            {
                // Each upload gets a unique name, made from a new GUID with a .jpg extension.
                string fileName = Guid.NewGuid() + ".jpg";
                var observations = await ApiParser.Instance.Observe(fileName, ImageBytes, Location);
                // First throws on an empty result, which lands in the catch and shows the scan
                // error dialog after 500 ms.
                var observation = observations.First();

                // Save observation
                Cache.SaveItem(observation);

                // Redirect to result
                await Task.Delay(750);
                // Cleared before navigating, so the finally block has nothing left to reset on
                // success. On error it stays set until finally clears it after the dialog is
                // raised.
                IsLoading = false;
                Navigate(ViewType.ObservationResult, observation);
            }
            catch (Exception)
            {
                await Task.Delay(500);
                RaiseDialog("", T_ScanError, C_Close);
            }
            finally
            {
                if (IsLoading)
                {
                    IsLoading = false;
                }
            }
        }

        #region Commands 

        public ZaldeniaCommand C_Close { get; private set; }
        public ZaldeniaCommand C_RequestPermission { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_Close = new Command(q =>
                GoBack(ViewType.Main))
            {
                Text = T_Close
            };

            // The outcome of the location permission request is handed to OnPermissionGranted.
            C_RequestPermission = new RequestPermissionCommand<AppViewModel>(PermissionType.Location,
                this,
                OnPermissionGranted);
        }

        #endregion

        #region Translations

        public string T_Scanning { get; private set; }

        public string T_ScanError { get; private set; }

        #endregion

        public override void Dispose()
        {
            base.Dispose();
            LocationFetched -= DoLocationFetched;
        }

        /// <summary>
        /// Will be fired when a new location is gotten
        /// </summary>
        /// <param name="location">current location</param>
        /// <returns></returns>
        public async Task UpdateLocation(Location location)
        {
            Location = location;
            // When this is called before the wait in OnPermissionGranted ends, the upload runs
            // with this location. The later raise is then ignored by the HasLocationFetched guard.
            LocationFetched?.Invoke(this, EventArgs.Empty);
        }

        private async void OnPermissionGranted(PermissionType typesGranted, object sender, RequestPermissionEventArgs args)
        {
            if (typesGranted.HasFlag(PermissionType.Location))
            {
                // Start gps
                if (GpsController.Instance.Started)
                {
                    // A GPS session that is already running for another view model is stopped,
                    // then GPS is started for this one at high accuracy.
                    GpsController.Instance.Stop(GpsController.Instance.CurrentViewModel);
                }
                GpsController.Instance.Start(this, GpsType.HighAccuracy);
                // After Constants.FetchTimeOut the event is raised anyway, so the upload goes
                // ahead with whatever Location holds at that moment. A permission without the
                // location flag raises it immediately instead.
                await Task.Delay(Constants.FetchTimeOut);

                // update ui
                LocationFetched?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                LocationFetched?.Invoke(this, EventArgs.Empty);
            }
        }

        private async void DoLocationFetched(object sender, EventArgs e)
        {
            if (!HasLocationFetched)
            {
                HasLocationFetched = true;
                await SendObservation();

            }
        }
    }
}
