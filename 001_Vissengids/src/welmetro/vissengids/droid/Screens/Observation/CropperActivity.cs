/*
 * Shows a photo in a crop view, lets the user crop it, and hands the result to the view model as
 * JPEG bytes. CreateUI builds the layout. DataLoaded looks up the temp image path through
 * FileController and loads that file into the CropImageView. Tapping the scan button sets
 * IsLoading and starts a crop that saves into a new cache file. The save callback decodes that
 * file, re-encodes it and executes C_SetCroppedImage, while the error callbacks reset IsLoading.
 * The nested callback classes are Java-bridged objects that adapt the crop library's callback
 * interfaces to C# delegates assigned after construction.
 */
using System;
using System.IO;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Webkit;
using welmetro.vissengids.droid.UI.Elements;
using Com.Isseiaoki.Simplecropview;
using Com.Isseiaoki.Simplecropview.Callback;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.UI;
using Zaldenia.Android.Utils;
using Zaldenia.Core.Attributes;
using Vissengids.Core;
using Vissengids.Core.ViewModels.Observations.Photo;
using welmetro.vissengids.droid.Screens.Common;
using Zaldenia.Core.Controllers;

namespace welmetro.vissengids.droid.Screens.Observation
{
    [Activity(Theme = "@style/MyTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.KeyboardHidden)]
    [ViewType(ViewType.ImageCropper)]
    public class CropperActivity : BaseActivity<CropperViewModel>
    {
        private LinearLayout _view;
        private AppNavigationBar _topBar;
        private CropImageView _cropper;
        private TextView _cropInstruction;
        /// <summary>
        /// Starts the crop-and-save sequence in OnScanClick.
        /// </summary>
        private AppButton _scan;
        /// <summary>
        /// Gives up on this photo by executing C_Cancel.
        /// </summary>
        private AppIconButton _new;

        /// <summary>
        /// Stacks the views top to bottom: top bar, cropper, instruction text, scan button, and the
        /// button for another photo.
        /// </summary>
        protected override void CreateUI(Bundle savedInstanceState = null)
        {
            _view = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.MatchParent),
                Orientation = Orientation.Vertical
            };

            _view.SetBackgroundColor(Colors.BlueDark);

                _topBar = new AppNavigationBar(this);
                // The close control calls OnBackPressed.
                _topBar.SetCloseNavigation(OnBackPressed);

                // A height of 0 with weight 1 lets the crop area take all the height the other
                // rows leave free.
                _cropper = new CropImageView(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, 0, 1)
                };

                _cropInstruction = new TextView(this)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent),
                    Gravity = GravityFlags.Center
                };

                _cropInstruction.SetPadding(16.DpToPx(), 16.DpToPx(), 16.DpToPx(), 16.DpToPx());
                _cropInstruction.SetSize(14);
                _cropInstruction.SetFont(Fonts.Regular);
                _cropInstruction.SetTextColor(Color.White);

                _scan = new AppButton(this);
                _scan.Click -= OnScanClick;
                _scan.Click += OnScanClick;

                _new = new AppIconButton(this, null);
                _new.Click -= OnNewClick;
                _new.Click += OnNewClick;

            _view.AddView(_topBar);
            _view.AddView(_cropper);
            _view.AddView(_cropInstruction);
            _view.AddView(_scan);
            _view.AddView(_new);

            SetStatusBarColor(Colors.StatusBar);

            SetContentView(_view);
        }

        private void OnScanClick(object sender, EventArgs e)
        {
            // Stays true until the crop error handler, the save error handler or the end of the
            // save success handler resets it.
            ViewModel.IsLoading = true;

            // A name based on the current ticks gives each scan its own file in the app cache
            // directory.
            var tempFile = new Java.IO.File(CacheDir,$"cropped_{System.DateTime.Now.Ticks}");     
            Console.WriteLine(tempFile.AbsolutePath);
            var uri = Android.Net.Uri.FromFile(tempFile);
                    
            // On a crop failure, the temp file is removed and the loading state is cleared.
            var cropCallback = new CropCallBack();
            cropCallback.OnErrorDo(() => 
            {
                //If something wrong occured and cropping failed then just cancel
                tempFile?.Delete();
                ViewModel.IsLoading = false;
            });

            // On a save failure, only the loading state is cleared.
            var saveCallBack = new SaveCallBack();
            saveCallBack.OnErrorDo(() => 
            {
                //If something wrong occured and cropping failed then just cancel
                ViewModel.IsLoading = false;
            });
            // This async lambda becomes an async void Action<Uri>, so the library's OnSuccess call
            // returns before decoding finishes.
            saveCallBack.OnSuccessDo(async (obj) => 
            {
                //Take success results
                Console.WriteLine(obj.Path);
                
                // A null bitmap, for a file that cannot be decoded, skips straight to clearing
                // IsLoading.
                using(var img = await BitmapFactory.DecodeFileAsync(obj.Path))
                {
                    if (img != null)
                    {
                        using (var stream = new System.IO.MemoryStream())
                        {
                            // Re-encodes the cropped bitmap as JPEG at quality 100 into memory, so
                            // the view model receives a byte array and not a file.
                            await img.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, stream);
                            var bytes = stream.ToArray();

                            ViewModel?.C_SetCroppedImage?.Execute(bytes);
                                
                            // Frees the bitmap's native pixel memory right away, inside the using
                            // block.
                            img.Recycle();
                            
                            //Cleanup temp file
                            tempFile?.Delete();
                        }
                    }
                }

                // Reached whether or not decoding produced a bitmap.
                ViewModel.IsLoading = false;
            });

            // The uri is where the library saves the cropped image; the outcome arrives through
            // the two callbacks wired above.
            _cropper.StartCrop(uri, cropCallback, saveCallBack);
        }

        private void OnNewClick(object sender, EventArgs e)
        {
            ViewModel.C_Cancel?.Execute();
        }

        /// <summary>
        /// An async void override: the title is set at once, and the image load and all other
        /// labels wait for the awaited path lookup.
        /// </summary>
        protected override async void DataLoaded()
        {
            _topBar.Title = ViewModel.Title;

            // Resolves the full path of the file the view model names as TempFileName.
            string path = await FileController.GetFilePath(CropperViewModel.TempFileName);
            var filePath = Android.Net.Uri.FromFile(new Java.IO.File(path));

            _cropper.StartLoad(filePath, new LoadCallback(() => OnError(), () => OnSuccess()));

            _cropInstruction.Text = ViewModel.T_CropInfo;
            _scan.Text = ViewModel.T_ScanFish;
            _new.SetInfo(Drawables.IconClose, ViewModel.T_AnotherPhoto);
        }

        private void OnError()
        {

        }

        private void OnSuccess()
        {
        }

        /// <summary>
        /// Both delegates come through the constructor and are invoked without a null check, so
        /// neither may be null.
        /// </summary>
        private class LoadCallback : Java.Lang.Object, Com.Isseiaoki.Simplecropview.Callback.ILoadCallback
        {
            public LoadCallback(Action error, Action success)
            {
                _error = error;
                _success = success;
            }
            
            public void OnError()
            {
                _error.Invoke();
            }

            public void OnSuccess()
            {
                _success.Invoke();
            }

            private Action _error {get; set;}
            private Action _success {get; set;}
        }

        /// <summary>
        /// Only the error path is wired here. The cropped result is taken from the saved file in
        /// SaveCallBack.
        /// </summary>
        private class CropCallBack : Java.Lang.Object, Com.Isseiaoki.Simplecropview.Callback.ICropCallback
        {
            public void OnErrorDo(Action error)
            {
                _error = error;
            }

            /// <summary>
            /// Does nothing if OnErrorDo was never called.
            /// </summary>
            public void OnError()
            {
                _error?.Invoke();
            }

            public void OnSuccess(Bitmap cropped)
            {
            }

            private Action _error {get; set;}
        }

        /// <summary>
        /// The delegates are set with OnErrorDo and OnSuccessDo before StartCrop; any left unset
        /// are ignored when the library calls back.
        /// </summary>
        private class SaveCallBack : Java.Lang.Object, Com.Isseiaoki.Simplecropview.Callback.ISaveCallback
        {
            public void OnErrorDo(Action error)
            {
                _error = error;
            }

            public void OnSuccessDo(Action<Android.Net.Uri> success)
            {
                _success = success;
            }

            public void OnError()
            {
                _error?.Invoke();
            }

            public void OnSuccess(Android.Net.Uri uri)
            {
                _success?.Invoke(uri);
            }

            private Action _error {get; set;}
            private Action<Android.Net.Uri> _success {get; set;}
        }
    }

}
