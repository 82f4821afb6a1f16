/*
 * Asks the interaction layer for a set of permissions when executed and passes the outcome to a
 * callback. Each execution builds fresh event args that hold the requested flags, the location
 * mode and a Callback closure capturing the command parameter, then hands them to
 * InteractionController.RequestPermission. When Callback is invoked with a PermissionType,
 * OnCallback runs; subclasses may override it, and by default it invokes the optional lambda.
 */
using System;
using Zaldenia.Core.ViewModels;
using Zaldenia.Core.Controllers;

namespace Zaldenia.Core.Commands
{
	/// <summary>
	/// Command to see if the app has permission to continue execution of code.
	/// </summary>
	public class RequestPermissionCommand<T> : ZaldeniaVmCommand<T> where T : ViewModel
    {
        /// <summary>
        /// Gets the permission types requested.
        /// </summary>
        public PermissionType Types { get; }
        /// <summary>
        /// Gets the event args to this request.
        /// </summary>
        public RequestPermissionEventArgs PermissionEventArgs { get; private set; }
        /// <summary>
        /// Callback func for when some action has / has not the required permissions.
        /// </summary>
        public Action<PermissionType, object, RequestPermissionEventArgs> LambdaCallback { get; }

        /// <summary>
        /// Create a new instance of the RequestPermissionCommand.
        /// </summary>
        /// <param name="types">The types to request.</param>
        /// <param name="viewModel">The controlling viewmodel.</param>
        /// <param name="callback">Callback function when performed.</param>
        /// <param name="locationType">The type of location to request if location is requested.</param>
        public RequestPermissionCommand(PermissionType types, T viewModel, Action<PermissionType, object, RequestPermissionEventArgs> callback = null, LocationType locationType = LocationType.None) : base(viewModel)
        {
            LambdaCallback = callback;
            Types = types;
            _Execute = param =>
            {
                // PermissionEventArgs is replaced on every run; the closure keeps this run's args,
                // so a callback that arrives after a newer execution still receives its own.
                RequestPermissionEventArgs eventArgs = null;
                PermissionEventArgs = eventArgs = new RequestPermissionEventArgs
                {
                    LocationType = locationType,
                    PermissionTypes = Types,
                    Callback = pTypes => OnCallback(pTypes, param, eventArgs)
                };
                // Execution does not wait for a result here; the outcome reaches the command only
                // through Callback.
                InteractionController.RequestPermission(this, PermissionEventArgs);
            };
		}

        /// <summary>
        /// Virtual method for callback.
        /// </summary>
        /// <param name="types"></param>
        /// <param name="commandParam"></param>
        /// <param name="eventArgs"></param>
        protected virtual void OnCallback(PermissionType types, object commandParam, RequestPermissionEventArgs eventArgs)
        {
            // With no lambda supplied, the default callback does nothing.
            LambdaCallback?.Invoke(types, commandParam, eventArgs);
        }
    }
}
