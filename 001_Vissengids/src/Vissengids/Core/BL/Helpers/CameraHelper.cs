/*
 * Runs the flow from tapping "new observation" to handing a cropped image to the observation
 * loader. C_TryOpenFileObservation checks that terms are accepted and that the device is online,
 * then runs C_OpenFileObservation, which asks for file-system write and camera permission.
 * OnPermissionGranted turns the granted flags into picker sources and opens the picker with
 * OnFileSelected as its callback. OnFileSelected may copy a camera shot to external storage, then
 * opens the cropper, whose callback stores the bytes and location and navigates on.
 * HasFileSystemAccess is written during the permission step and read after picking, so that order
 * matters.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using Microsoft.AppCenter.Crashes;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.Commands;
using Vissengids.Core.Controllers;
using Vissengids.Core.DAL;
using Vissengids.Core.ViewModels;

namespace Vissengids.Core.BL.Helpers
{
    public class CameraHelper : ITranslatable
    {
        public AppViewModel ViewModel { get; }
        public Location Location { get; set; }
        private byte[] ImageBytes { get; set; }
        private bool HasFileSystemAccess { get; set; }

        public CameraHelper(AppViewModel viewModel)
        {
            this.InternalSetTranslations();

            ViewModel = viewModel;

            C_TryOpenFileObservation = new Command(DoTryOpenFileObservation);
            // Both permissions are requested together. OnPermissionGranted receives only the
            // subset that was granted, so it must handle either one being missing.
            C_OpenFileObservation = new RequestPermissionCommand<AppViewModel>(PermissionType.FileSystemWrite | PermissionType.Camera, ViewModel, OnPermissionGranted);
        }

        private void DoTryOpenFileObservation(object obj)
        {
            // Without accepted terms the user goes to the terms view, and this helper is passed as
            // the navigation parameter. The flow stops here.
            if (!AccountController.Instance.CurrentAccount.AcceptedTerms)
            {
                BaseNavigationController.Instance.Navigate(ViewModel, ViewType.AcceptTerms, this);
                return;
            }

            // An offline device gets a dialog with an empty title and a close button, and the
            // permission request is skipped.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                DialogController.RaiseDialog("", T_InternetNeededForObservation, new DialogCancelCommand()
                    {Text = T_Close});
                return;
            }
            
            C_OpenFileObservation?.Execute();
        }

        public ZaldeniaCommand C_TryOpenFileObservation { get; }
        public ZaldeniaCommand C_OpenFileObservation { get; }

        private void OnPermissionGranted(PermissionType typesGranted, object sender, RequestPermissionEventArgs args)
        {
            bool hasAccess = false;
            var mediaType = MediaPickType.None;
            
            // Write access enables picking from the library and is remembered for OnFileSelected.
            // For example, if only Camera is granted, mediaType is Camera alone. If both are
            // granted, it is Library | Camera.
            if (typesGranted.HasFlag(PermissionType.FileSystemWrite))
            {
                mediaType |= MediaPickType.Library;
                hasAccess = true;
                HasFileSystemAccess = true;
            }

            if (typesGranted.HasFlag(PermissionType.Camera) )
            {
                hasAccess = true;
                mediaType |= MediaPickType.Camera;
            }
            
            // The picker is limited to the "Image/jpeg" type. OnFileSelected receives the result.
            if (hasAccess)
                InteractionController.PickMedia(this, "", T_SelectObservationFile_Body, new[] {"Image/jpeg"}, mediaType, OnFileSelected, fillSize: true);
            else
                DialogController.RaiseDialog("", T_NoPermission, new DialogCancelCommand()
                    {Text = T_Close});
        }

        public async void OnFileSelected(MediaInteractionPickedEventArgs obj)
        {
            // A picked photo is copied externally only when it came from the camera and write
            // access was recorded. The save is started without awaiting, so navigation to the
            // cropper does not wait for it.
            if (HasFileSystemAccess)
            {
                if (obj.MediaPickType == MediaPickType.Camera)
                {
                    SavePhotoExternal(obj.Bytes);
                }
            }

            // The cropper receives the picked bytes and a callback taking (cropped bytes,
            // openCamera).
            BaseNavigationController.Instance.Navigate(ViewModel, ViewType.ImageCropper, Tuple.Create(obj.Bytes,
                new Action<byte[],bool>((bytes, openCamera) =>
                {
                    // Null bytes with openCamera set mean the user asked to retake. Running the
                    // permission command again leads back into the picker.
                    if (bytes == null && openCamera)
                    {
                        C_OpenFileObservation?.Execute();
                        return;
                    }
                    
                    // Null bytes without a retake request, or a zero-length array, count as a
                    // failed crop.
                    if (bytes == null || bytes.Length == 0)
                    {
                        DialogController.RaiseDialog("", T_CropError_Body, new DialogCancelCommand()
                            {Text = T_Close});
                        return;
                    }

                    ImageBytes = bytes;
                    Location = obj.Location;
                    // The loader gets the cropped bytes, the location from the original pick, and
                    // whether the image came from the camera.
                    BaseNavigationController.Instance.Navigate(ViewModel, ViewType.ObservationLoader,
                        Tuple.Create(ImageBytes, Location, obj.MediaPickType == MediaPickType.Camera), default(NavigationSourceType));
                })));
        }

        /// <summary>
        /// Failures are reported to App Center Crashes and the debug output and are not rethrown,
        /// so a failed external save never interrupts the observation flow.
        /// </summary>
        private async Task SavePhotoExternal(byte[] bytes)
        {
            try
            {
                var externalSaver = AppData.GetExternalFileSaver();
                await externalSaver.Save(bytes);
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
                Debug.WriteLine(e);
            }
        }

        #region Interfaces

        [TranslateAttribute("Common_SelectObservationFile_Body")]
        public string T_SelectObservationFile_Body { get; private set; }
        [TranslateAttribute("Common_CropError_Body")]
        public string T_CropError_Body { get; private set; }
        [TranslateAttribute("Common_Close")]
        public string T_Close { get; private set; }
        [TranslateAttribute("Common_NoPermission")]
        public string T_NoPermission { get; private set; }

        [TranslateAttribute("Common_InternetNeededForObservation")]
        public string T_InternetNeededForObservation { get; private set; }
        #endregion
    }

}
