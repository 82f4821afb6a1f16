using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Notification;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public interface IBaseNotificationController
    {
		#region ** Properties **

		/// <summary>
		/// DeviceToken, for Google CGM this is the SenderId, while for Azure this is the access key.
		/// Warning, this maybe SenderId or Azure key depending on transportprovider platform used, 
		/// do NOT use it for any other purpose than communication with Azure. 
		/// This is platform independent and can be used for any Azure implementation, unlike DeviceToken.
		/// </summary>
		string SharedAccessKey { get; }

		/// <summary>
		/// Gets the hub name used for the service, ONLY applies for Azure hubs, text will be null otherwise.
		/// </summary>
		/// <value>The name of the hub.</value>
		string HubName { get; }

		/// <summary>
		/// Gets a value indicating whether this instancey used the azure service for notifications.
		/// </summary>
		/// <value><c>true</c> if this instancey is azure hub; otherwise, <c>false</c>.</value>
		bool IsAzureHub { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Zaldenia.Core.Controllers.IBaseNotificationController"/> is initialized.
		/// </summary>
		/// <value><c>true</c> if is initialized; otherwise, <c>false</c>.</value>
		bool IsInitialized { get; }

		/// <summary>
		/// DeviceId when platform is CGM, or Azure Registration id when using a Azure Hub backend. 
		/// In general this is the platform used to transport notification, and NOT application specific
		/// </summary>
		string PnsHandle { get;  }

        /// <summary>
        /// The device token for the current application, platform specific and can be used for any communication with any notification hub
        /// </summary>
        string DeviceToken { get; }

		#endregion ** Properties **

		#region ** Methods **

		/// <summary>
		/// Updates the PNS handle of the instance. Azure or GCM depending on the provider to be used when using the notification service.
		/// </summary>
		/// <param name="handle">Pns handle for the platform.</param>
		/// <param name="deviceToken">Device token from the platform.</param>
		void UpdatePnsHandle(string handle, string deviceToken);

		void Init();

        Task ProcessNotification(INotification Notification);
        Task ProcessNotificationWithDialog(INotification Notification);

        void DeleteAllLocalNotifications();
		void RegisterLocalNotification(IRegisterNotification notification);
		void UnregisterLocalNotification(IRegisterNotification notification);
		IRegisterNotification[] GetNotifications();

        string[] GetTags();

        #endregion ** Methods **
    }
}
