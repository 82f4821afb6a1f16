using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.ViewModels.Contracts;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public static class InteractionController
    {
        public static event InteractionRequestEventHandler OnInteractionRequest;

        static void InvokeInteractionRequest(object Sender, InteractionRequestEventArgs Args)
        {
            OnInteractionRequest?.Invoke(Sender, Args);
        }

        /// <summary>
        /// Ask the system's native mail editor to send a mail
        /// </summary>
        public static void SendMail(object Sender, string Subject, string Body, string To, string CC = null, string BCC = null)
        {
            InvokeInteractionRequest(Sender, new MailInteractionRequestEventArgs
            {
                Subject = Subject,
                Body = Body,
                To = To,
                CC = CC,
                BCC = BCC
            });
        }

        /// <summary>
        /// Ask the system's native browser to open an URL
        /// </summary>
        public static void OpenUrl(object Sender, string Url, bool UseExternalBrowser)
        {
            InvokeInteractionRequest(Sender, new UrlInteractionRequestEventArgs
            {
                Url = Url,
                UseExternalBrowser = UseExternalBrowser
            });
        }

        /// <summary>
        /// Ask the system to open a share dialog
        /// </summary>
        public static void Share(object Sender, string Text, string Url, byte[] image = null)
        {
            InvokeInteractionRequest(Sender, new ShareInteractionRequestEventArgs
            {
                Text = Text,
                Url = Url,
                Image = image
            });
        }

        /// <summary>
        /// Ask the system to call a given number. Set ShowDialog to true to get a dialog for confirmation
        /// </summary>
        public static void Call(object Sender, string Name, string Number, bool ShowDialog = true)
        {
            if (ShowDialog)
            {
                DialogController.RaiseDialog(
                    Common.Constants.DialogCallTitle,
                    string.Format(Common.Constants.DialogCallBody,
                        string.IsNullOrEmpty(Name) ? Number : Name),
                    new ZaldeniaCommand(p =>
                    {
                        InvokeInteractionRequest(Sender, new CallInteractionRequestEventArgs
                        {
                            Name = Name,
                            Number = Number
                        });
                    })
                    {
                        Text = Common.Constants.DialogCallOk
                    },
                    new DialogCancelCommand(p =>
                    {
                        /*
                        Do nothing on cancel.
                        Matches user expectations as they did choose to tap on the Call button.
                        */
                    })
                    {
                        Text = Common.Constants.DialogCallCancel,
                    });
            }
            else
                InvokeInteractionRequest(Sender, new CallInteractionRequestEventArgs
                {
                    Name = Name,
                    Number = Number
                });
        }

        /// <summary>
        /// Opens the rating page of the app. Set ShowDialog to true to get a dialog for confirmation
        /// </summary>
        public static void RateThisApp(object Sender, bool ShowDialog = true)
        {
            Action<object> action = p =>
            {
                InvokeInteractionRequest(Sender, new RateInteractionRequest());
            };

            if (ShowDialog)
            {
                DialogController.RaiseDialog(Common.Constants.DialogRateTitle,
                    Common.Constants.DialogRateBody,
                    new ZaldeniaCommand(action)
                    {
                        Text = Common.Constants.DialogRateOk,
                    },
                    new DialogCancelCommand()
                    {
                        Text = Common.Constants.DialogRateCancel,
                    });
            }
            else
                action(null);
        }

        /// <summary>
        /// Ask the system to open the map using a given location
        /// </summary>
        public static void OpenMap(object Sender, string Title, double Lat, double Long,
            string Address, string PostalCode, string City, string Country)
        {
            InvokeInteractionRequest(Sender, new MapInteractionRequestEventArgs
            {
                Title = Title,
                Lat = Lat,
                Long = Long,
                PostalCode = PostalCode,
                City = City,
                Address = Address,
                Country = Country
            });
        }

        /// <summary>
        /// Ask the system to open a custom pdf viewer. Either send an Url of a file or the bytes
        /// </summary>
        public static void OpenPdf(object Sender, string Title, byte[] PdfBytes = null, string PdfUrl = null)
        {
            InvokeInteractionRequest(Sender, new PdfInteractionRequestEventArgs
            {
                PdfBytes = PdfBytes,
                PdfUrl = PdfUrl,
                Title = Title
            });
        }

        /// <summary>
        /// Ask the system to open the native calendar app
        /// </summary>
        public static void AddToCalendar(object Sender, ICalendarRequest cRequest, ModificationType ModificationType)
        {
            InvokeInteractionRequest(Sender, new CalendarInteractionRequestEventArgs
            {
                CalendarRequest = cRequest,
                ModificationType = ModificationType,
            });
        }

        /// <summary>
        /// Pick a media file from the devices' library
        /// </summary>
        public static void PickMedia(object Sender, string Title, string Body, string[] MimeTypes, MediaPickType AllowedTypes, Action<MediaInteractionPickedEventArgs> OnSuccess, bool ShowCancelButton = true, bool useFrontCamera = false, bool fillSize = false)
        {
            InvokeInteractionRequest(Sender, new MediaInteractionRequestEventArgs
            {
                Title = Title,
                Body = Body,
                MimeTypes = MimeTypes,
                AllowedTypes = AllowedTypes,
                OnSuccess = OnSuccess,
                ShowCancelButton = ShowCancelButton,
                UseFrontCamera = useFrontCamera,
                FillSize = fillSize
            });
        }

        public static void RequestPermission(object sender, RequestPermissionEventArgs args)
        {
            InvokeInteractionRequest(sender, args);
        }

        /// <summary>
        /// Ask the system to open a native video player which plays the bytes
        /// </summary>
        public static void PlayVideo(object Sender, string Title, string FileName, byte[] Bytes)
        {
            InvokeInteractionRequest(Sender, new VideoInteractionRequestEventArgs
            {
                Title = Title,
                FileName = FileName,
                Bytes = Bytes
            });
        }

        /// <summary>
        /// Ask the system to call the print dialog
        /// </summary>
        public static void Print(object Sender, string Title, string Text)
        {
            InvokeInteractionRequest(Sender, new PrintInteractionRequestEventArgs
            {
                Title = Title,
                Text = Text,
            });
        }

        /// <summary>
        /// Ask the system to display a Snackbar
        /// </summary>
        public static void Snackbar(object sender, string message, ZaldeniaCommand command, SnackbarDuration duration, object customType = null)
        {
            InvokeInteractionRequest(sender, new SnackbarInteractionRequestEventArgs
            {
                Message = message,
                Command = command,
                Duration = duration,
                CustomType = customType,
            });
        }

        /// <summary>
        /// Open an app with an Url or app id
        /// </summary>
        public static void OpenApp(object sender, string url, string appID, string packagename)
        {
            InvokeInteractionRequest(sender, new OpenAppInteractionEventArgs
            {
                Url = url,
                AppID = appID,
                PackageName = packagename
            });
        }

        /// <summary>
        /// Get the available biometrics by asking the native app.
        /// </summary>
        /// <param name="sender">The object which is calling this method</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        /// <returns>The BiometricType the device has available. If an unknown error occurrs or the devices has no biometric features, <see cref="BiometricType.None"/> is returned</returns>
        public static async Task<BiometricType> GetAvailableBiometrics(object sender, int timeout = 6000)
        {
            var timeoutTask = Task.Delay(timeout);
            var wrapper = Task.Run(async () =>
            {
                var biometricType = BiometricType.None;
                var hasReceivedCallback = false;

                InvokeInteractionRequest(sender, new GetAvailableBioMetricsEventArgs
                {
                    Callback = (type) =>
                    {
                        biometricType = type;
                        hasReceivedCallback = true;
                    }
                });

                while (!hasReceivedCallback && !timeoutTask.IsCompleted)
                    await Task.Delay(75);

                return biometricType;
            });

            var tasks = new Task[] {timeoutTask, wrapper};
            await Task.Run(() => Task.WhenAny(tasks));

            //return BiometricType.None on timeout
            if (timeoutTask.IsCompleted)
                return BiometricType.None;

            return await wrapper;
        }

        /// <summary>
        /// Attempts to use the biometric API on the phone. Returns True on success or False on failure.
        /// If an error occurs while trying to use biometrics, the error dialog with be handled natively for platform-compliance.
        /// </summary>
        /// <param name="sender">The object which is calling this method</param>
        /// <param name="type">The biometric type you want to try to use</param>
        /// <param name="timeout">Timeout in milliseconds</param>
        public static async Task<bool> AuthenticateWithBiometric(object sender, BiometricType type, int timeout = 60000)
        {
            var hasReceivedCallback = false;
            bool result = false;

            InvokeInteractionRequest(sender, new AuthenticateWithBiometricsEventArgs
            {
                BiometricType = type,
                Callback = (success) => { result = success; Volatile.Write(ref hasReceivedCallback, true); },
                Cancel = () => { result = false; Volatile.Write(ref hasReceivedCallback, true); }
            });

            var timeoutTask = Task.Delay(timeout);

            while (!Volatile.Read(ref hasReceivedCallback))
            {
                if (timeoutTask.IsCompleted)
                {
                    CancelBiometrics(sender);
                    break;
                }

                await Task.Delay(75);
            }

            return !timeoutTask.IsCompleted && result;
        }

        /// <summary>
        /// Open an Action button on iOS or a BottomSheet on Android
        /// </summary>
        public static void OpenActionSheet(object sender, ActionSheetViewModel viewModel)
        {
            InvokeInteractionRequest(sender, new ActionSheetEventArgs { ViewModel = viewModel });
        }

        /// <summary>
        /// Cancels any currently open biometric window.
        /// </summary>
        /// <param name="sender">The object which is calling this method</param>
        public static void CancelBiometrics(object sender)
        {
            InvokeInteractionRequest(sender, new CancelBiometricsEventArgs());
        }
    }
}
