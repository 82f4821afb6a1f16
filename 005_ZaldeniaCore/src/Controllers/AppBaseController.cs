using System;
using Zaldenia.DI;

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
		public LocationType LocationType { get; set; } = LocationType.WhenInUse;
		public RequestPermissionEventArgs()
		{
			Type = InteractionType.RequestPermission;
		}

		public PermissionType PermissionTypes { get; set; }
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

		public Action<BiometricType> Callback { get; set; }

		public GetAvailableBioMetricsEventArgs()
		{
			Type = InteractionType.GetAvailableBioMetrics;
		}
	}

	public class AuthenticateWithBiometricsEventArgs : InteractionRequestEventArgs {

		public BiometricType BiometricType { get; set; }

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
}
