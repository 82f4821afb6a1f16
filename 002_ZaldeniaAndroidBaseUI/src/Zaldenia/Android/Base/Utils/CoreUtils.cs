/*
 * Turns the app's platform-neutral interaction requests into Android intents, alerts and
 * snackbars. CoreUtils shows the camera-or-library choice dialog and converts a returned image
 * path into a picked-media event; InteractionUtils holds launchers for dialing, mail, maps,
 * camera, gallery, PDF, calendar, video, printing, store, sharing, settings and web links. For
 * images, Camera starts its app for result with code 101 and Library or ImagePicker with 100, the
 * camera writing into the file kept in ImageUtils.Photo;
 * ImagePathToMediaInteractionPickedEventArgs maps those codes back to a pick type. Many launchers
 * check a permission or ResolveActivity first and do nothing when it fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Widget;
using Zaldenia.Android.Base.Base;
using Zaldenia.Android.Base.Contracts;
using Zaldenia.Android.Utils;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels.Contracts;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace Zaldenia.Android.Base.Utils
{
	public static class CoreUtils
	{
		/// <summary>
		/// Builds a multiple-item dialog whose buttons start the camera or the image library, each
		/// only when its flag is set in AllowedTypes. A cancel button is added when
		/// ShowCancelButton is set and T_Cancel isn't blank. Nothing is shown unless the current
		/// activity implements IBaseActivity.
		/// </summary>
		public static void ShowImagePickerDialog(MediaInteractionRequestEventArgs args)
		{
			var dialogRequestEventArgs = new DialogRequestEventArgs
			{
				Type = DialogType.MultipleItemsDialog,
				Title = args.Title,
				Body = args.Body
			};

			var commands = new List<ZaldeniaCommand>();

			if (args.AllowedTypes.HasFlag(MediaPickType.Camera))
				commands.Add(new ZaldeniaCommand(param =>
				{
					InteractionUtils.Camera(BaseApplication.CurrentActivity, args.UseFrontCamera);
				}) { Text = args.T_Camera });

			if (args.AllowedTypes.HasFlag(MediaPickType.Library))
				commands.Add(new ZaldeniaCommand(param =>
				{
					InteractionUtils.Library(BaseApplication.CurrentActivity, args.Title, args.MimeTypes);
				}) { Text = args.T_Library });

			if (args.ShowCancelButton && !string.IsNullOrWhiteSpace(args.T_Cancel))
				commands.Add(new DialogCancelCommand() { Text = args.T_Cancel });

			dialogRequestEventArgs.ButtonCommands = commands.ToArray();

			if (BaseApplication.CurrentActivity is IBaseActivity baseActivity)
				baseActivity.ShowAlert(dialogRequestEventArgs);
		}


		/// <summary>
		/// Turns a picked or captured image file into event data: extension, file bytes, capture
		/// time and position read from EXIF, and the pick type from the request code. Missing or
		/// unreadable EXIF data never fails the call; the time then stays at now and the location
		/// stays null.
		/// </summary>
		public static async Task<MediaInteractionPickedEventArgs> ImagePathToMediaInteractionPickedEventArgs(string path, int requestCode)
		{
			Location location = null;
			var dateTime = System.DateTime.Now;
			try
			{
				ExifInterface exif = new ExifInterface(path);

				try
				{
					var t = exif.GetAttribute(ExifInterface.TagDatetime);
					// EXIF writes the date part with colons, hence this exact format; a missing
					// tag or a different layout throws, and the catch keeps DateTime.Now.
					dateTime = System.DateTime.ParseExact(t, "yyyy:MM:dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
				}
				catch (Exception) { }

				var latLong = new float[2];
				try
				{
					if (exif.GetLatLong(latLong))
					{
						// GetLatLong fills the array with latitude then longitude and returns
						// false when the file has no GPS tags; the other three arguments are
						// passed as zero.
						location = new Location(latLong[0], latLong[1], 0, 0, 0);
					}
				}
				catch (Exception) { }
			}
			catch (Exception) { }

			var ext = System.IO.Path.GetExtension(path);
			var bytes = await FileUtils.ConvertToByteArray(path);
			var pickType = MediaPickType.None;
			// These codes match the launchers in InteractionUtils: 100 from Library and
			// ImagePicker, 101 from Camera; any other code gives MediaPickType.None.
			switch (requestCode)
			{
				case 100:
					pickType = MediaPickType.Library;
					break;
				case 101:
					pickType = MediaPickType.Camera;
					break;
			}
			return new MediaInteractionPickedEventArgs
			{
				FileExt = ext,
				Bytes = bytes,
				DateTime = dateTime,
				MediaPickType = pickType,
				Location = location
			};
		}
	}

	/// <summary>
	/// The only state these launchers touch is ImageUtils.Photo, which Camera and ImagePicker
	/// overwrite on each call.
	/// </summary>
	public static class InteractionUtils
	{
		/// <summary>
		/// Extension method; returns true only when both the network-state and fine-location
		/// permissions are granted.
		/// </summary>
		public static bool HasLocationPermission(this Context context)
		{
			return (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.AccessNetworkState) ==
					Permission.Granted &&
					ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.AccessFineLocation) == Permission.Granted);
		}

		public static bool HasCameraPermission(Context context)
		{
			return (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.Camera) == Permission.Granted);
		}

		public static bool HasWriteStoragePermission(Context context)
		{
			return (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted);
		}

		/// <summary>
		/// Opens the dialer rather than placing a call, with the number stripped to '+' and digits,
		/// so "+1 (555) 0100" becomes "tel:+15550100". An empty number or a device without
		/// telephony shows a toast, and nothing starts when no app handles the dial intent.
		/// </summary>
		public static void Call(Context context, string number)
		{
			if (!string.IsNullOrEmpty(number))
			{
				var packageManager = context.PackageManager;
				if (packageManager.HasSystemFeature(PackageManager.FeatureTelephony))
				{
					string uri = System.Text.RegularExpressions.Regex.Replace(number, "[^+0-9]", "");
					uri = "tel:" + uri;
					var intent = new Intent(Intent.ActionDial, Uri.Parse(uri));

					if (intent.ResolveActivity(packageManager) != null)
						context.StartActivity(intent);
				}
				else
				{
					Toast.MakeText(context, "Calling number is not supported", ToastLength.Long).Show();
				}
			}
			else
			{
				Toast.MakeText(context, "Number not available", ToastLength.Long).Show();
			}
		}

		/// <summary>
		/// The rfc822 type narrows the chooser to apps that handle mail messages.
		/// </summary>
		public static void Mail(Context context, string[] to, string subject, string body, string intentTitle = "Mail")
		{
			var email = new Intent(Intent.ActionSend);
			email.PutExtra(Intent.ExtraEmail, to);
			email.PutExtra(Intent.ExtraSubject, subject);
			email.PutExtra(Intent.ExtraText, body);
			email.SetType("message/rfc822");
			context.StartActivity(Intent.CreateChooser(email, intentTitle));
		}

		/// <summary>
		/// Queries the maps URL with the escaped address when one is given, otherwise with the
		/// coordinates in invariant culture, so lat 48.1 and lon 11.6 give q=48.1,11.6. Nothing
		/// starts if no app can open the URL.
		/// </summary>
		public static void Route(Context context, string address, double lat, double lon)
		{
			var packageManager = context.PackageManager;
			if (!string.IsNullOrEmpty(address))
			{
				var intent = new Intent(Intent.ActionView, Uri.Parse("http://maps.google.co.in/maps?q=" + System.Uri.EscapeDataString(address)));
				if (intent.ResolveActivity(packageManager) != null)
					context.StartActivity(intent);
			}
			else
			{
				var intent = new Intent(Intent.ActionView, Uri.Parse("http://maps.google.co.in/maps?q=" + lat.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".") + "," + lon.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".")));
				if (intent.ResolveActivity(packageManager) != null)
					context.StartActivity(intent);
			}
		}

		public static void Camera(Context context)
		{
			Camera(context, false);
		}

		/// <summary>
		/// Starts the capture app for a result with code 101, writing into a new file held in
		/// ImageUtils.Photo. Returns quietly when camera permission is missing or the file can't be
		/// created, and starts nothing when context isn't an Activity.
		/// </summary>
		public static void Camera(Context context, bool useFront)
		{
			if (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.Camera) != Permission.Granted)
				return;
			try
			{
				ImageUtils.Photo = ImageUtils.CreateImageFile(context, false);
				Log("Create file: " + ImageUtils.Photo.Path);
			}
			catch
			{
				Log("Error create file: cannot create file");
				return;
			}

			var intent = new Intent(MediaStore.ActionImageCapture);
			// The authority must match a FileProvider declared for this package, or GetUriForFile
			// throws; the grant flags below let the camera app write through this URI.
			var uri = FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", ImageUtils.Photo);
			intent.PutExtra(MediaStore.ExtraOutput, uri);
			if (useFront)
			{
				intent.PutExtra("android.intent.extras.CAMERA_FACING", 1);
				intent.PutExtra("android.intent.extras.LENS_FACING_FRONT", 1);
				intent.PutExtra("android.intent.extra.USE_FRONT_CAMERA", true);
			}
			intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
			(context as global::Android.App.Activity)?.StartActivityForResult(intent, 101);
		}

		/// <summary>
		/// Offers every gallery app as an explicit GET_CONTENT intent in one chooser, started for a
		/// result with code 100. Without write-storage permission, or with no gallery app, it only
		/// writes a log line.
		/// </summary>
		public static void Library(Context context, string title = "", string[] mimetypes = null)
		{
			var targets = new List<Intent>();
			var packageManager = context.ApplicationContext.PackageManager;

			if (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
			{
				var galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
				var listGallery = packageManager.QueryIntentActivities(galleryIntent, PackageInfoFlags.MatchDefaultOnly);
				foreach (var res in listGallery)
				{
					var intent = new Intent(galleryIntent);
					intent.SetComponent(new ComponentName(res.ActivityInfo.ApplicationInfo.PackageName, res.ActivityInfo.Name));
					intent.SetPackage(res.ActivityInfo.PackageName);
					intent.SetAction(Intent.ActionGetContent);
					Log(res.ActivityInfo.PackageName ?? "");
					targets.Add(intent);
				}
			}

			// The documents activity becomes the chooser's main target if it is listed, otherwise
			// the last intent does, and the rest go in as initial intents. Removing the target
			// keeps it from appearing twice: [A, Docs, B] gives target Docs with extras [A, B],
			// and [A, B] gives target B with extras [A].
			if (targets.Count > 0)
			{
				var target = targets[targets.Count - 1];
				foreach (var intent in targets)
				{
					Log(intent.Component.ClassName ?? "");
					if (intent.Component.ClassName.Equals("com.android.documentsui.DocumentsActivity"))
					{
						target = intent;
						break;
					}
				}
				targets.Remove(target);

				var chooser = Intent.CreateChooser(target, title);
				chooser.PutExtra(Intent.ExtraInitialIntents, targets.ToArray());

				foreach (var intent in targets)
					Log(string.Format("Array: {0}", intent));

				(context as global::Android.App.Activity)?.StartActivityForResult(chooser, 100);
			}
			else
			{
				Log("Array: no intents");
			}
		}

		/// <summary>
		/// Works like Library, but can first add one explicit capture intent per camera app, all
		/// writing to a new ImageUtils.Photo file. The combined chooser still uses request code
		/// 100.
		/// </summary>
		public static void ImagePicker(Context context, bool camera, bool library, string title = "Select image", string[] mimetypes = null)
		{
			var targets = new List<Intent>();
			var packageManager = context.ApplicationContext.PackageManager;

			// Cleared first so that a failed CreateImageFile leaves it null, and the camera loop
			// then adds no intents.
			ImageUtils.Photo = null;

			// Camera
			if (camera)
			{
				if (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.Camera) ==
				Permission.Granted)
				{
					try
					{
						ImageUtils.Photo = ImageUtils.CreateImageFile(context, false);
						Log("Camera create file: " + ImageUtils.Photo.Path);
					}
					catch
					{
						Log("Camera error create file: Cannot create file");
					}
					var intentCapture = new Intent(MediaStore.ActionImageCapture);
					var listCamera = packageManager.QueryIntentActivities(intentCapture, PackageInfoFlags.MatchDefaultOnly);
					foreach (var res in listCamera)
					{
						if (ImageUtils.Photo == null)
							break;
						var intent = new Intent(intentCapture);
						intent.SetComponent(
							new ComponentName(res.ActivityInfo.ApplicationInfo.PackageName, res.ActivityInfo.Name));
						intent.SetPackage(res.ActivityInfo.PackageName);
						var uri = FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", ImageUtils.Photo);
						intent.PutExtra(MediaStore.ExtraOutput, uri);
						intent.AddFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.GrantWriteUriPermission);
						targets.Add(intent);

						Log("Camera: " + res.ActivityInfo.PackageName);
					}
				}
				else
				{
					Log("Camera permission not granted");
				}
			}

			// Gallery
			if (library)
			{
				if (ContextCompat.CheckSelfPermission(context, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted)
				{
					var galleryIntent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
					var listGallery = packageManager.QueryIntentActivities(galleryIntent, PackageInfoFlags.MatchDefaultOnly);
					foreach (var res in listGallery)
					{
						var intent = new Intent(galleryIntent);
						intent.SetComponent(
							new ComponentName(res.ActivityInfo.ApplicationInfo.PackageName, res.ActivityInfo.Name));
						intent.SetPackage(res.ActivityInfo.PackageName);
						intent.SetAction(Intent.ActionGetContent);

						Log("Gallery: " + res.ActivityInfo.PackageName);

						targets.Add(intent);
					}
				}
				else
				{
					Log("Gallery permission not granted");
				}
			}

			// Chooser with all intents
			if (targets.Count > 0)
			{
				// Uses the same target choice as Library; because camera intents are added first,
				// a gallery intent is the fallback target whenever one exists.
				var target = targets[targets.Count - 1];
				foreach (var intent in targets)
				{
					Log(intent.Component.ClassName ?? "");
					if (intent.Component.ClassName.Equals("com.android.documentsui.DocumentsActivity"))
					{
						target = intent;
						break;
					}
				}
				targets.Remove(target);

				var chooser = Intent.CreateChooser(target, title);
				chooser.PutExtra(Intent.ExtraInitialIntents, targets.ToArray());

				foreach (var intent in targets)
					Log(string.Format("Array: {0}", intent));
				(context as global::Android.App.Activity)?.StartActivityForResult(chooser, 100);
			}
			else
			{
				Log("No intents");
			}
		}

		/// <summary>
		/// Hands fileUrl to a PDF viewer through a chooser; the NewTask flag lets a non-activity
		/// context start it.
		/// </summary>
		public static void Pdf(Context context, string title, string fileUrl, byte[] bytes = null)
		{
			var pdfUri = Uri.Parse(fileUrl);
			var intent = new Intent(Intent.ActionView);
			intent.SetDataAndType(pdfUri, "application/pdf");
			intent.SetFlags(ActivityFlags.ClearWhenTaskReset | ActivityFlags.NewTask);
			context.StartActivity(Intent.CreateChooser(intent, title));
		}

		public static void Calendar(Context context, ICalendarRequest request, ModificationType modificationType)
		{
			var action = modificationType == ModificationType.New ? Intent.ActionInsert : modificationType == ModificationType.Edit ? Intent.ActionEdit : Intent.ActionDelete;
			var id = string.IsNullOrEmpty(request?.PlatformUniqueIdentifier) ? "" : "/" + request.PlatformUniqueIdentifier;
			var intent = new Intent(action, Uri.Parse("content://com.android.calendar/events" + id));
			if (intent.ResolveActivity(context.PackageManager) != null)
				context.StartActivity(intent);
		}

		/// <summary>
		/// Writes bytes to fileName in the cache directory, replacing any earlier file, and offers
		/// it to video players through a FileProvider URI with read permission granted.
		/// </summary>
		public static void Video(Context context, string title, string fileName, byte[] bytes)
		{
			var file = new File(context.CacheDir, fileName);
			System.IO.File.WriteAllBytes(file.Path, bytes);
			var intent = new Intent(Intent.ActionView);
			intent.SetDataAndType(FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", file), "video/*");
			intent.AddFlags(ActivityFlags.GrantReadUriPermission);
			context.StartActivity(Intent.CreateChooser(intent, title));
		}

		/// <summary>
		/// Shows the action sheet as an alert: the right command is the positive button, the left
		/// one the negative.
		/// </summary>
		public static void ActionSheet(ActionSheetViewModel viewModel)
		{
			// Null commands are dropped; two remaining commands give an OK/Cancel dialog, and one
			// or none give an OK dialog.
			var commands = new[] { viewModel.C_RightCommand, viewModel.C_LeftCommand }.Where(c => c != null).ToArray();
			(BaseApplication.CurrentActivity as IBaseActivity)?.ShowAlert(new DialogRequestEventArgs
			{
				Type = commands.Length > 1 ? DialogType.OkCancelDialog : DialogType.OkDialog,
				Title = viewModel.Title,
				Body = viewModel.Body,
				ButtonCommands = commands
			});
		}

		/// <summary>
		/// Prints plain text by loading it as HTML into an off-screen WebView whose
		/// PrintWebViewClient starts the print job after loading.
		/// </summary>
		public static void Print(global::Android.App.Activity activity, string text)
		{
			var webView = new global::Android.Webkit.WebView(activity);
			webView.SetWebViewClient(new Zaldenia.Android.Base.UI.WebView.PrintWebViewClient(activity));
			// Encoding before the line-break replacement escapes the text's own markup while
			// keeping the inserted tags, so a<b, then CRLF, then c becomes a&lt;b<br />c.
			var nl = System.Text.RegularExpressions.Regex.Replace(System.Net.WebUtility.HtmlEncode(text), @"\r\n?|\n", "<br />");
			var content = "<html><body>" + nl + "</body></html>";

			webView.LoadDataWithBaseURL(null, content, "text/HTML", "UTF-8", null);
		}

		/// <summary>
		/// Opens this package's store listing through a market URI, and falls back to the store web
		/// page when no app handles market links.
		/// </summary>
		public static void RateApp(Context context)
		{
			var uri = Uri.Parse("market://details?id=" + context.PackageName);
			var intent = new Intent(Intent.ActionView, uri);
			/***
			 * * * * Also see: http://android-developers.blogspot.de/2012/11/new-tricks-for-stacking-and-expanding.html
			 * * * */
			intent.AddFlags(ActivityFlags.NoHistory | ActivityFlags.ClearWhenTaskReset |
							ActivityFlags.MultipleTask |
							ActivityFlags.NewDocument);
			try
			{
				context.StartActivity(intent);
			}
			catch (ActivityNotFoundException)
			{
				context.StartActivity(new Intent(Intent.ActionView,
					Uri.Parse("http://play.google.com/store/apps/details?id=" + context.PackageName)));
			}
		}

		/// <summary>
		/// Launches the installed app, or its market listing when it has no launch intent; nothing
		/// starts if neither resolves.
		/// </summary>
		public static void OpenApp(Context context, string packagename)
		{
			var packageManager = context.PackageManager;
			var intent = context.PackageManager.GetLaunchIntentForPackage(packagename);
			if (intent == null)
			{
				intent = new Intent(Intent.ActionView);
				intent.SetData(Uri.Parse("market://details?id=" + packagename));
			}

			/**
			 * * * * FLAG_ACTIVITY_NEW_TASK has to be set for
			 * api 11 and later.                           *
			 * * */

			intent.AddFlags(ActivityFlags.NewTask);
			if (intent.ResolveActivity(packageManager) != null)
				context.StartActivity(intent);
		}

		/// <summary>
		/// Shares message, with url on its own line when given, as plain text, or together with
		/// image when image has bytes. The image is written to fileName in the Personal folder and
		/// passed through FileProvider. Callers can't await this method; the chooser opens only
		/// after the file write completes.
		/// </summary>
		public static async void Share(Context context, string title, string message, string url, byte[] image, string fileName = "share.png")
		{
			var sendIntent = new Intent();
			sendIntent.SetAction(Intent.ActionSend);
			var content = message + (!string.IsNullOrEmpty(url) ? "\n" + url : "");
			sendIntent.PutExtra(Intent.ExtraText, content);
			if (image?.Length > 0)
			{
				var filePath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), fileName);
				var file = new File(filePath);
				// The existing file must be deleted first because FileMode.CreateNew throws when
				// the file already exists.
				if (file.Exists())
				{
					file.Delete();
				}
				using (var fs = new System.IO.FileStream(filePath, System.IO.FileMode.CreateNew))
				{
					await fs.WriteAsync(image, 0, image.Length);
				}
				var photoURI = FileProvider.GetUriForFile(context, context.PackageName + ".fileprovider", file);
				sendIntent.PutExtra(Intent.ExtraStream, photoURI);
				sendIntent.SetType("image/*");
			}
			else
			{
				sendIntent.SetType("text/plain");
			}

			context.StartActivity(Intent.CreateChooser(sendIntent, title));
		}

		/// <summary>
		/// Reports Fingerprint only on API 23 or later with fingerprint hardware and at least one
		/// enrolled fingerprint, otherwise None. In every branch the callback runs once,
		/// synchronously.
		/// </summary>
		public static void Biometrics(Context context, GetAvailableBioMetricsEventArgs args)
		{
			if (global::Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				var fingerprintManager = global::Android.Support.V4.Hardware.Fingerprint.FingerprintManagerCompat.From(context);
				if (fingerprintManager.IsHardwareDetected && fingerprintManager.HasEnrolledFingerprints)
					args.Callback.Invoke(BiometricType.Fingerprint);
				else
					args.Callback.Invoke(BiometricType.None);
			}
			else args.Callback.Invoke(BiometricType.None);
		}

		public static void AuthWithFingerprint(Context context, AuthenticateWithBiometricsEventArgs args)
		{
		}

		/// <summary>
		/// snackbarType has an effect only when it is a SnackbarStyle with CustomStyle true;
		/// BackgroundColor must then be a string Color.ParseColor accepts, such as "#RRGGBB".
		/// </summary>
		public static void Snackbar(global::Android.App.Activity activity, string message, SnackbarDuration duration, ZaldeniaCommand command, object snackbarType)
		{
			var snackbarStyle = snackbarType as Zaldenia.Android.Base.UI.Snackbar.SnackbarStyle;

			var dur = global::Android.Support.Design.Widget.Snackbar.LengthIndefinite;
			switch (duration)
			{
				case SnackbarDuration.Short:
					dur = global::Android.Support.Design.Widget.Snackbar.LengthShort;
					break;
				case SnackbarDuration.Long:
					dur = global::Android.Support.Design.Widget.Snackbar.LengthLong;
					break;
				case SnackbarDuration.Infinite:
					// Without a command there is no action button, so Infinite falls back to
					// LengthLong and the snackbar dismisses itself.
					dur = command == null ? global::Android.Support.Design.Widget.Snackbar.LengthLong : global::Android.Support.Design.Widget.Snackbar.LengthIndefinite;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(duration), duration, null);
			}

			var snackbar = global::Android.Support.Design.Widget.Snackbar.Make(activity.Window.DecorView.RootView, message, dur);

			if (snackbarStyle?.CustomStyle == true)
			{
				snackbar.SetActionTextColor(snackbarStyle.ActionTextColor);
				snackbar.View.SetBackgroundColor(global::Android.Graphics.Color.ParseColor(snackbarStyle.BackgroundColor));
				// The cast assumes the snackbar view's layout params are FrameLayout params; any
				// other type throws here.
				var snackbarLayoutParams = (global::Android.Widget.FrameLayout.LayoutParams)snackbar.View.LayoutParameters;
				snackbarLayoutParams.SetMargins(0, 0, 0, snackbarStyle.MarginBottom);
				snackbar.View.LayoutParameters = snackbarLayoutParams;
			}


			if (command != null)
				snackbar.SetAction(command.Text, v =>
				{
					command.Execute();
				});


			snackbar.Show();
		}

		/// <summary>
		/// Opens this app's system details page, where its permissions can be changed; the flags
		/// keep that page out of recents and history.
		/// </summary>
		public static void ShowSettings(global::Android.Content.Context context)
		{
			var intent = new Intent();
			intent.SetAction("android.settings.APPLICATION_DETAILS_SETTINGS");
			intent.AddCategory(Intent.CategoryDefault);
			intent.SetData(Uri.Parse("package:" + context.PackageName));
			intent.AddFlags(ActivityFlags.NewTask);
			intent.AddFlags(ActivityFlags.ExcludeFromRecents);
			intent.AddFlags(ActivityFlags.NoHistory);
			var packageManager = context.PackageManager;
			if (intent.ResolveActivity(packageManager) != null)
				context.StartActivity(intent);
		}

		public static void Website(Context context, string url)
		{
			if (url.ToLower().Contains("https://") || url.ToLower().Contains("http://"))
			{
				var packageManager = context.PackageManager;
				var intent = new Intent(Intent.ActionView, Uri.Parse(url));
				if (intent.ResolveActivity(packageManager) != null)
					context.StartActivity(intent);
			}

		}

		/// <summary>
		/// Prefixes the message with the class name and the calling method from stack frame 1, for
		/// example [Zaldenia.Android.Base.Utils.InteractionUtils][Void
		/// Camera(Android.Content.Context, Boolean)] - Create file: followed by the path.
		/// </summary>
		private static void Log(string message)
		{
			var st = new System.Diagnostics.StackTrace();
			var frame = st.GetFrame(1);
			Core.Common.Debug.WriteLine(string.Format("[{0}][{1}] - {2}", typeof(InteractionUtils).FullName, frame.GetMethod(), message));
		}
	}
}
