/*
 * Tracks which view model owns the GPS, tells platform code through OnRequest when to start or
 * stop, and forwards location fixes to that owner. A one-slot semaphore serializes Start and Stop.
 * Only one owner may hold the GPS at a time, and a one-shot request stops itself after its first
 * fix.
 */
using Zaldenia.Core.BL;
using System;
using Zaldenia.Core.ViewModels.Contracts;
using System.Threading;

namespace Zaldenia.Core.Controllers
{
    public class GpsController
    {
		public event EventHandler<GpsRequestEventArgs> OnRequest;
        
        /// <summary>
        /// The semaphore is not reentrant: an OnRequest handler that calls Start or Stop
        /// synchronously on the same controller waits on itself.
        /// </summary>
        readonly SemaphoreSlim gate = new SemaphoreSlim(1, 1);

		protected GpsController() {
			// The static field initializer builds the first instance through this constructor;
			// constructing a subclass replaces Instance with that object.
			Instance = this;
		}

		public bool Started { get; private set; }
		public GpsType State { get; private set; }

		public ILocationViewModel CurrentViewModel { get; private set; }
		public Location LastLocation { get; private set; }

		public static GpsController Instance = new GpsController ();

		public virtual void Start(ILocationViewModel viewModel, GpsType type){

            gate.Wait();
            try
            {
                if (!Started)
                {
                    CurrentViewModel = viewModel;
                    State = type;
                    Started = true;

                    // The event is raised while the gate is still held, after the new state is
                    // set.
                    OnRequest?.Invoke(this, new GpsRequestEventArgs(type, viewModel));
                }
                else
                {
                    //Drop any calls by raising an Exception.
                    //The app will gather the old GPS nevertheless
                    throw new InvalidOperationException("Cannot start twice");
                }
            }
            finally
            {
                gate.Release();
            }
        }

		public virtual void Stop(ILocationViewModel viewModel) {

            gate.Wait();
            try
            {
                // A stop from any view model other than the current owner is silently ignored.
                if (Started && CurrentViewModel == viewModel)
                {
                    CurrentViewModel = null;
                    State = GpsType.None;
                    Started = false;

                    OnRequest?.Invoke(this, new GpsRequestEventArgs(GpsType.Stop, viewModel));
                }
            }
            finally
            {
                gate.Release();
            }
        }

		public virtual void DoLocationUpdate(Location gpsLocation){
			// The owner is read once into a local, so the update and the one-shot stop both use
			// the same view model.
			var viewModel = CurrentViewModel;
			if (Started && viewModel != null) {
				LastLocation = gpsLocation;
				viewModel.UpdateLocation (gpsLocation);

				if (State == GpsType.Once) {
					// This runs without the gate held, so Stop can take it here without blocking.
					Stop (viewModel);
				}
			} else {
				// A fix that arrives before starting or after stopping throws.
				throw new InvalidOperationException ("Not started...");
			}
		}
    }

	public class GpsRequestEventArgs : EventArgs {
		public GpsRequestEventArgs(GpsType type, ILocationViewModel viewModel){
			Type = type;
			ViewModel = viewModel;
		}

		public GpsType Type { get; }
		public ILocationViewModel ViewModel { get; }
	}
}
