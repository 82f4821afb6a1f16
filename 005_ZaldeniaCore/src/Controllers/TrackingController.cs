/*
 * Tracking singleton with a private constructor. Track raises OnTrackingRequest synchronously,
 * since neither method awaits anything. The view model overload uses that view model as the sender
 * and prefixes its type name, for example "SomeViewModel-Opened".
 */
using System;
using System.Threading.Tasks;
using Zaldenia.Core.Common.Contracts;

namespace Zaldenia.Core.Controllers
{
	public sealed class TrackingController
	{
		public static event TrackingRequestEventHandler OnTrackingRequest;

		TrackingController()
		{
		}

		public static readonly TrackingController Instance = new TrackingController();

		public async Task Track(string Text)
		{
			OnTrackingRequest?.Invoke(this, new TrackingRequestEventArgs { TrackingName = Text });
		}

		public async Task Track(IViewModel ViewModel, string Text)
		{
			OnTrackingRequest?.Invoke(ViewModel, new TrackingRequestEventArgs { TrackingName = ViewModel.GetType().Name + "-" + Text });
		}
	}

	public class TrackingRequestEventArgs : EventArgs
	{
		public string TrackingName { get; set; }
	}
}
