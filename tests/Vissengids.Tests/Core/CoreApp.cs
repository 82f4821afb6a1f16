using FishApi;
using Zaldenia.Core;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.BL;
using Zaldenia.Core.ViewModels;
using Vissengids.Core.DAL;
using Vissengids.Core.ViewModels.Main;
using Vissengids.Core.ViewModels.Observations;
using Vissengids.Core.ViewModels.Observations.Photo;

namespace Vissengids.Tests.Core
{
    /// <summary>
    /// The app's core as the framework joins it, with the API stand-in in this process: what the
    /// core raises (screens, dialogs, device requests) is kept in order.
    /// </summary>
    static class CoreApp
    {
        static bool _listening;
        static MainViewModel _main;
        static readonly List<object> _raised = new List<object>();

        public static string ApiUrl { get; private set; }

        /// <summary>
        /// Starts the app once (and again after its database was unloaded): the splash loads and
        /// opens the fish list. Later calls give the same, cached fish list.
        /// </summary>
        public static async Task<MainViewModel> StartAsync(bool restart = false)
        {
            if (!_listening)
            {
                _listening = true;
                await StartApiAsync();
                BaseNavigationController.OnNavigationRequest += (s, e) => Raise(e.NavigationParameters.BaseViewModel);
                BaseNavigationController.OnBackRequest += (s, e) => Raise(e);
                DialogController.OnDialogRequest += (s, e) => Raise(e);
                InteractionController.OnInteractionRequest += (s, e) => Raise(e);
            }
            lock (_raised)
            {
                _raised.Clear();
            }
            if (_main != null && Modules.HasDatabase && !restart)
            {
                return _main;
            }
            // A second request for the same screen within a second is dropped by the framework.
            await Task.Delay(1000);
            await AppData.GetSplashViewModel("nl-NL").LoadTask;
            return _main = await Next<MainViewModel>();
        }

        /// <summary>
        /// A photo that the API stand-in recognises with confidence, or only with low scores (its
        /// rule: the first byte of the photo's SHA-256 below 128 is a confident photo).
        /// </summary>
        public static byte[] Photo(bool confident, int skip = 0)
        {
            for (var i = 0; ; i++)
            {
                var bytes = System.Text.Encoding.UTF8.GetBytes("photo " + i);
                if (System.Security.Cryptography.SHA256.HashData(bytes)[0] < 128 == confident && skip-- == 0)
                {
                    return bytes;
                }
            }
        }

        /// <summary>
        /// A scan from the fish list as the user makes it: permission granted, a photo picked from
        /// the gallery and cropped, sent from the place given.
        /// </summary>
        public static async Task<LoaderViewModel> ScanAsync(MainViewModel main, byte[] photo, Location location = null)
        {
            main.C_OpenFileObservation.Execute();
            var permission = await Next<RequestPermissionEventArgs>();
            permission.Callback(permission.PermissionTypes);
            var pick = await Next<MediaInteractionRequestEventArgs>();
            pick.OnSuccess(new MediaInteractionPickedEventArgs { Bytes = photo, Location = location, MediaPickType = MediaPickType.Library });
            var cropper = await Next<CropperViewModel>();
            cropper.C_SetCroppedImage.Execute(photo);
            var loader = await Next<LoaderViewModel>();
            await loader.PostLoad();
            return loader;
        }

        /// <summary>
        /// The API stand-in in this process, started once, with the app's setting pointing at it.
        /// </summary>
        public static async Task StartApiAsync()
        {
            ApiUrl = ApiUrl ?? (await FishApiServer.StartAsync()).GetBaseAddress();
            Environment.SetEnvironmentVariable("VISSENGIDS_API_URL", ApiUrl);
        }

        static void Raise(object item)
        {
            lock (_raised)
            {
                _raised.Add(item);
            }
        }

        /// <summary>
        /// The next screen, dialog or request of type T that the core raises, its load done.
        /// </summary>
        public static async Task<T> Next<T>() where T : class
        {
            for (var i = 0; i < 200; i++)
            {
                T found;
                lock (_raised)
                {
                    found = _raised.OfType<T>().FirstOrDefault();
                    _raised.Remove(found);
                }
                if (found != null)
                {
                    if (found is ViewModel viewModel)
                    {
                        await viewModel.LoadTask;
                    }
                    return found;
                }
                await Task.Delay(50);
            }
            throw new TimeoutException("Nothing of type " + typeof(T).Name + " was raised");
        }
    }
}
