/*
 * Passes loading-state changes from view models through a one-slot semaphore, so they are handled
 * one at a time, and raises OnIsLoadingChanged. A start holds the gate for 100 ms before it is
 * announced. A stop that arrives in that window sets the cancel flag, so that start is never
 * shown. Once the stop gets the gate, it waits until 300 ms have passed since the start and then
 * raises its event.
 */
using System;
using Zaldenia.Core.Common;
using Zaldenia.Core.Common.Contracts;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
	public static class LoadingStatusController
	{
		public static event OnIsLoadingChangedEventHandler OnIsLoadingChanged;

		private static DateTime LoaderStarted = DateTime.MinValue;
		private static readonly SemaphoreSlim LoaderGate = new SemaphoreSlim(1,1);
		private static bool IsLoaderCanceled;

		public static async void IsLoadingChanged(IViewModel Sender, bool Isloading, string LoaderText)
		{
			Debug.WriteLine("[LoadStatus] " + Sender + (Isloading ? " is now loading data." : " stopped loading data."));

			if (Isloading)
			{
				// The gate stays held through the 100 ms delay, so a stop queues behind it and can
				// only flag the start as canceled.
				await LoaderGate.WaitAsync();
				IsLoaderCanceled = false;
				LoaderStarted = DateTime.Now;
				await Task.Delay(100);
			}
			else if (LoaderStarted != DateTime.MinValue)
			{
				IsLoaderCanceled = true;
				await LoaderGate.WaitAsync();
				// For example, a stop that gets the gate 150 ms after the start waits a further
				// 150 ms before it is announced.
				var remainingMilliseconds = 300 - DateTime.Now.Subtract(LoaderStarted).TotalMilliseconds;
				if (remainingMilliseconds > 0)
				{
					await Task.Delay((int)remainingMilliseconds);
				}

				LoaderStarted = DateTime.MinValue;
			}
			else
			{
				await LoaderGate.WaitAsync();
			}

			// A stop is always raised. A start is raised only if no stop flagged it during its
			// delay.
			if (!Isloading || Isloading && !IsLoaderCanceled)
			{
				OnIsLoadingChanged?.Invoke(Sender, new OnIsLoadingChangedEventArgs { IsLoading = Isloading, LoaderText = LoaderText });
			}

			LoaderGate.Release();
		}
	}

	public class OnIsLoadingChangedEventArgs : EventArgs
	{
		public bool IsLoading { get; set; }
		public string LoaderText { get; set; }
	}
}
