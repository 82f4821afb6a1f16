/*
 * Defines the request payloads passed to InteractionRequestEventHandler when the app needs the
 * platform to do something: print, show a snackbar or action sheet, ask for a permission, run
 * biometrics, open an app, URL, map, PDF or video, send mail, share, call or edit a calendar.
 * Every class sets the inherited Type to its matching InteractionType in its constructor, so a
 * handler can switch on Type and then cast to the concrete class to read its properties. Most
 * requests only carry data outward. The permission and biometric requests also carry delegates
 * through which a handler reports back to the requester.
 */
using System;
using System.Linq;
using Zaldenia.Core.BL.Contracts;

namespace Zaldenia.Core.Controllers
{
	public class PrintInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public PrintInteractionRequestEventArgs()
		{
			Type = InteractionType.Print;
		}

		public string Title { get; set; }
		public string Text { get; set; }
	}

	public class SnackbarInteractionRequestEventArgs : InteractionRequestEventArgs	{

		public SnackbarInteractionRequestEventArgs()
		{
			Type = InteractionType.Snackbar;
		}

		public string Message { get; set; }
		public Commands.ZaldeniaCommand Command { get; set; }
		public SnackbarDuration Duration { get; set; }
		public Object CustomType { get; set; }
	}

	public class RequestPermissionEventArgs : InteractionRequestEventArgs
	{
		/// <summary>
		/// Initialised before the constructor body runs, so a location request asks for WhenInUse
		/// unless the caller sets another value.
		/// </summary>
		public LocationType LocationType { get; set; } = LocationType.WhenInUse;
		public RequestPermissionEventArgs()
		{
			Type = InteractionType.RequestPermission;
		}

		public PermissionType PermissionTypes { get; set; }
		/// <summary>
		/// The args hold no result field, so the requester hears back only if a handler invokes
		/// Callback with a PermissionType; nothing here checks that a delegate is set.
		/// </summary>
		public Action<PermissionType> Callback { get; set; }
		public Action OnReRequestPermission { get; set; }
	}

	// Open App Interaction
	public class OpenAppInteractionEventArgs : InteractionRequestEventArgs
	{
		public OpenAppInteractionEventArgs()
		{
			Type = InteractionType.OpenApp;
		}

		public string Url { get; set; }
		public string AppID { get; set; }
		public string PackageName { get; set; }
	}

	public class ActionSheetEventArgs : InteractionRequestEventArgs
	{
		public ActionSheetEventArgs()
		{
			Type = InteractionType.ActionSheet;
		}

		public ViewModels.Contracts.ActionSheetViewModel ViewModel { get; set; }
	}


	// Biometrics
	public class GetAvailableBioMetricsEventArgs : InteractionRequestEventArgs	{

		/// <summary>
		/// The available biometric type comes back only through this delegate; a handler that never
		/// calls it leaves the requester without an answer.
		/// </summary>
		public Action<BiometricType> Callback { get; set; }

		public GetAvailableBioMetricsEventArgs()
		{
			Type = InteractionType.GetAvailableBioMetrics;
		}
	}

	public class AuthenticateWithBiometricsEventArgs : InteractionRequestEventArgs {

		public BiometricType BiometricType { get; set; }

		/// <summary>
		/// Both delegates are optional properties with no default, so a handler should expect
		/// either one to be null.
		/// </summary>
		public Action<bool> Callback { get; set; }
		public Action Cancel { get; set; }

		public AuthenticateWithBiometricsEventArgs()
		{
			Type = InteractionType.AuthenticateWithBiometrics;
		}
	}

	public class CancelBiometricsEventArgs : InteractionRequestEventArgs
	{
		public CancelBiometricsEventArgs()
		{
			Type = InteractionType.CancelBiometrics;
		}
	}

	public class MailInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public MailInteractionRequestEventArgs()
		{
			Type = InteractionType.Mail;
		}

		public string Subject { get; set; }
		public string Body { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
	}

	public class UrlInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public UrlInteractionRequestEventArgs()
		{
			Type = InteractionType.Url;
		}

		public string Url { get; set; }
		public bool UseExternalBrowser { get; set; }
	}

	public class ShareInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public ShareInteractionRequestEventArgs()
		{
			Type = InteractionType.Share;
		}

		public string Text { get; set; }
		public string Url { get; set; }
		public byte[] Image { get; set; }
	}

	public class CallInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public CallInteractionRequestEventArgs()
		{
			Type = InteractionType.Call;
		}

		public string Name { get; set; }
		public string Number { get; set; }
	}

	public class MapInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public MapInteractionRequestEventArgs()
		{
			Type = InteractionType.Map;
		}

		public string Title { get; set; }
		public string Address { get; set; }
		public string PostalCode { get; set; }
		public string City { get; set; }
		public string Country { get; set; }
		public double Lat { get; set; }
		public double Long { get; set; }

		/// <summary>
		/// Joins only the non-blank parts with ", " in a fixed order: Address, PostalCode, City,
		/// Country. For example, Address "Main St 1", PostalCode null, City "Town" and Country " "
		/// give "Main St 1, Town", and all blank parts give an empty string. Lat and Long are not
		/// used.
		/// </summary>
		public string ToAddress()
		{
			return string.Join(", ", new[] { Address, PostalCode, City, Country }.Where(i => !string.IsNullOrWhiteSpace(i)));
		}
	}

	public class PdfInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public PdfInteractionRequestEventArgs()
		{
			Type = InteractionType.Pdf;
		}

		public string Title { get; set; }
		public string PdfUrl { get; set; }
		/// <summary>
		/// Both a URL and raw bytes can be set; this class neither requires one nor says which one
		/// wins.
		/// </summary>
		public byte[] PdfBytes { get; set; }
	}

	public class CalendarInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public CalendarInteractionRequestEventArgs()
		{
			Type = InteractionType.Calendar;
		}

		public ICalendarRequest CalendarRequest { get; set; }
		public ModificationType ModificationType { get; set; }
	}

	public class VideoInteractionRequestEventArgs : InteractionRequestEventArgs
	{
		public VideoInteractionRequestEventArgs()
		{
			Type = InteractionType.Video;
		}

		public string Title { get; set; }
		public string FileName { get; set; }
		public byte[] Bytes { get; set; }
	}
}
