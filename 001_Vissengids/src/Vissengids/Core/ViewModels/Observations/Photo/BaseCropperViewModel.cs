/*
 * Holds a photo for cropping and hands the result to a callback supplied by the caller.
 * SetParameter takes the original bytes and the callback as a tuple. When the subclass asks for
 * it, Load writes the original to a fixed temp file, and both confirming and cancelling delete
 * that file again. Confirming passes the cropped bytes with false, while cancelling goes back and
 * passes null with true.
 */
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Vissengids.Core.Commands;

namespace Vissengids.Core.ViewModels.Observations.Photo
{
    public abstract class BaseCropperViewModel : AppViewModel
    {
        /// <summary>
        /// The name that is saved in the filesystem
        /// </summary>
        public const string TempFileName = "temp_file";

        #region Properties

        /// <summary>
        /// Set once by the subclass constructor, and it decides whether the temp file is written
        /// and deleted.
        /// </summary>
        public bool ShouldSaveTempPhoto { get; }

        /// <summary>
        /// Receives the image bytes and a cancel flag: (cropped bytes, false) on confirm and (null,
        /// true) on cancel.
        /// </summary>
        public Action<byte[], bool> NextAction { get; private set; }
        public byte[] OriginalImage { get; private set; }
        public byte[] CroppedImage { get; private set; }

        #endregion

        protected BaseCropperViewModel(bool shouldSaveTempPhoto)
        {
            this.ShouldSaveTempPhoto = shouldSaveTempPhoto;
            IsCacheable = false;
        }

        #region Lifecycle

        protected override async Task Load()
        {
            if (ShouldSaveTempPhoto)
            {
                // Store original image in filesystem
                await SavePhoto();
            }
        }

        protected override void SetParameter(object Parameter)
        {
            // Ignored unless the parameter is exactly this tuple type, in which case the previous
            // image and callback stay in place.
            var q = Parameter as Tuple<byte[], Action<byte[], bool>>;
            if (q == null)
            {
                return;
            }

            this.OriginalImage = q.Item1;
            this.NextAction = q.Item2;
        }

        #endregion

        #region Commands

        public ZaldeniaCommand C_SetCroppedImage { get; private set; }
        public ZaldeniaCommand C_Cancel { get; private set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            C_SetCroppedImage = new Command(SetCroppedImage)
            {
                Text = T_ScanFish
            };

            C_Cancel = new Command(DoCancel)
            {
                Text = T_AnotherPhoto
            };
        }

        #endregion

        #region Command implementations

        private async void SetCroppedImage(object obj)
        {
            try
            {
                IsLoading = true;
                // The command argument must be a byte array. Anything else becomes null and is
                // passed on to the callback as null.
                CroppedImage = obj as byte[];
                NextAction?.Invoke(CroppedImage, false);

                // Delete original file
                if (ShouldSaveTempPhoto)
                {
                    await DeletePhoto();
                }
            }
            finally
            {
                // IsLoading is cleared even if the callback throws, but in that case the temp file
                // deletion is skipped.
                IsLoading = false;
            }
        }

        private async void DoCancel(object obj)
        {
            GoBack();
            // GoBack runs first, and the callback is invoked 100 ms later.
            await Task.Delay(100);
            NextAction?.Invoke(null, true);

            // Delete original file
            if (ShouldSaveTempPhoto)
            {
                await DeletePhoto();
            }
        }

        #endregion

        #region Translations

        public string T_CropInfo { get; private set; }

        public string T_ScanFish { get; private set; }

        public string T_AnotherPhoto { get; private set; }

        #endregion

        /// <summary>
        /// Save the current photo
        /// </summary>
        /// <returns></returns>
        protected virtual async Task SavePhoto()
        {
            await FileController.SaveFile(TempFileName, OriginalImage);
        }

        /// <summary>
        /// Delete currently saved photo
        /// </summary>
        /// <returns></returns>
        protected virtual async Task DeletePhoto()
        {
            await FileController.DeleteFile(TempFileName);
        }
    }
}
