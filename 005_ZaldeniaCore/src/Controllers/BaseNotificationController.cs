/*
 * Manages push-notification state and local notifications stored in the cache. Register,
 * unregister and delete-all are announced through static events that platform code can handle. The
 * stored notification type is unknown at compile time, so reflection finds the first loaded type
 * implementing IRegisterNotification. The cache's generic GetItems, SaveItem and DeleteItems, and
 * Enumerable.Cast, are then bound to that type and kept for reuse. The constructor places the
 * first instance in the static holders and calls Init, which runs the subclass's DoInit once per
 * instance.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL.Contracts;
using Zaldenia.Core.Notification;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public static class BaseNotificationControllerHolder
    {
        public static IBaseNotificationController Instance;
    }

    /// <summary>
    /// The events live on this non-generic base, so every generic subclass shares the same static
    /// events.
    /// </summary>
    public abstract class BaseNotificationController : BaseController
    {
        public static event EventHandler<IRegisterNotification> OnRegisterLocalNotification;
        public static event EventHandler<IRegisterNotification> OnUnregisterLocalNotification;
        public static event EventHandler OnDeleteAllLocalNotifications;

        protected void RaiseOnRegisterLocalNotification(IRegisterNotification notification)
        {
            OnRegisterLocalNotification?.Invoke(this, notification);
        }

        protected void RaiseOnUnregisterLocalNotification(IRegisterNotification notification)
        {
            OnUnregisterLocalNotification?.Invoke(this, notification);
        }

        protected void RaiseOnDeleteAllLocalNotifications()
        {
            OnDeleteAllLocalNotifications?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class BaseNotificationController<TControllerType> : BaseNotificationController, IBaseNotificationController where TControllerType : BaseController
    {
        /// <summary>
        /// There is one slot for each closed generic type, and the first instance constructed keeps
        /// it.
        /// </summary>
        public static TControllerType Instance;

        public abstract string SharedAccessKey { get; }
        public abstract string HubName { get; }
        public string PnsHandle { get; private set; }
        public string DeviceToken { get; private set; }
        /// <summary>
        /// Counts as a hub only when both the access key and the hub name are non-blank.
        /// </summary>
        public virtual bool IsAzureHub { get { return !string.IsNullOrWhiteSpace(SharedAccessKey) && !string.IsNullOrWhiteSpace(HubName); } }

        public bool IsInitialized { get; protected set; }

        private Type _registerNotificationType;
        private MethodInfo _getItemsMethodInfo;
        private MethodInfo _SaveItemMethodInfo;
        private MethodInfo _deleteItemsMethodInfo;
        private MethodInfo _castMethodInfo;
        protected abstract void DoInit();
        public abstract Task ProcessNotification(INotification Notification);
        public abstract Task ProcessNotificationWithDialog(INotification Notification);
        public abstract string[] GetTags();

        protected BaseNotificationController()
        {
            if (Instance == null)
            {
                Instance = this as TControllerType;
                BaseNotificationControllerHolder.Instance = this;
            }

            // Init runs from the base constructor, so DoInit executes before the derived
            // constructor body; anything that body assigns is not yet set during DoInit.
            Init();
        }

        public void Init()
        {
            if (!IsInitialized)
            {
                // The flag is set before DoInit runs, so a call back into Init from DoInit, or a
                // DoInit that throws, does not cause a second run.
                IsInitialized = true;
                DoInit();
            }
        }

        public virtual void UpdatePnsHandle(string handle, string deviceToken)
        {
            PnsHandle = handle;
            DeviceToken = deviceToken;
        }

        public virtual void RegisterLocalNotification(IRegisterNotification notification)
        {
            // Saves through the cache's SaveItem bound to the discovered type, then raises the
            // register event.
            SaveItemMethodInfo?.Invoke(Cache, new object[] { notification });
            RaiseOnRegisterLocalNotification(notification);
        }

        public virtual void UnregisterLocalNotification(IRegisterNotification notification)
        {
            // IDs are compared after lowercasing, so "Reminder1" and "reminder1" both match and
            // every match is deleted. Cast turns the interface-typed sequence into the concrete
            // element type that DeleteItems expects.
            var deletable = CastMethodInfo?.Invoke(null, new object[] { GetNotifications().Where(i => i.Id?.ToLower() == notification.Id?.ToLower()) });

            DeleteItemsMethodInfo?.Invoke(Cache, new object[] { deletable });
            RaiseOnUnregisterLocalNotification(notification);
        }

        public virtual void DeleteAllLocalNotifications()
        {
            var deletable = CastMethodInfo?.Invoke(null, new object[] { GetNotifications() });
            DeleteItemsMethodInfo?.Invoke(Cache, new object[] { deletable });

            RaiseOnDeleteAllLocalNotifications();
        }

        public Type RegisterNotificationType
        {
            get
            {
                // Searches every loaded assembly and keeps the first type implementing
                // IRegisterNotification; when none exists, the result stays null and the search
                // runs again on the next read.
                return _registerNotificationType ?? (_registerNotificationType = Modules.LoadedAssemblies.SelectMany(i => i.DefinedTypes).FirstOrDefault(i => i.ImplementedInterfaces.Contains(typeof(IRegisterNotification)))?.AsType());
            }
        }

        public MethodInfo GetItemsMethodInfo
        {
            get
            {
                // Takes the first ICache method named GetItems and binds it to the discovered
                // notification type; the other MethodInfo properties below are built the same way.
                return _getItemsMethodInfo ??
                       (_getItemsMethodInfo = typeof(ICache).GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.Name == nameof(ICache.GetItems)).MakeGenericMethod(RegisterNotificationType));
            }
        }

        public MethodInfo SaveItemMethodInfo
        {
            get
            {
                return _SaveItemMethodInfo ??
                       (_SaveItemMethodInfo = typeof(ICache).GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.Name == nameof(ICache.SaveItem)).MakeGenericMethod(RegisterNotificationType));
            }
        }

        public MethodInfo DeleteItemsMethodInfo
        {
            get
            {
                return _deleteItemsMethodInfo ??
                       (_deleteItemsMethodInfo = typeof(ICache).GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.Name == nameof(ICache.DeleteItems)).MakeGenericMethod(RegisterNotificationType));
            }
        }

        public MethodInfo CastMethodInfo
        {
            get
            {
                return _castMethodInfo ??
                       (_castMethodInfo = typeof(Enumerable).GetTypeInfo().GetAllMethods().FirstOrDefault(i => i.Name == nameof(Enumerable.Cast)).MakeGenericMethod(RegisterNotificationType));
            }
        }

        public virtual IRegisterNotification[] GetNotifications()
        {
            // Returns an empty array whenever the cache call yields null.
            return (GetItemsMethodInfo?.Invoke(Cache, new object[] { }) as IEnumerable)?.Cast<IRegisterNotification>()?.ToArray() ?? new IRegisterNotification[0];
        }
    }
}
