/*
 * Keeps an in-memory list of calendar requests in step with the data cache and passes every change
 * on to InteractionController as a calendar interaction. The concrete request type is not known at
 * compile time. It is found by scanning the loaded assemblies, and the cache's generic GetItems
 * and DeleteItems methods are closed over that type by reflection and kept for reuse. Init must
 * run first: it loads the list and sets the flag that SaveCalendarRequest and
 * DeleteCalendarRequest check.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.Controllers
{
    public class CalendarRequestController
    {
        public static readonly CalendarRequestController Instance = new CalendarRequestController();

        
        #region Items
        /// <summary>
        /// Working copy of the requests. Init replaces it wholesale, and after that only save and
        /// delete change it.
        /// </summary>
        List<ICalendarRequest> CalendarItems = new List<ICalendarRequest>();
        bool Initialized = false;

        #region MethodInfo
        MethodInfo _getItemsMethodInfo = null;
        MethodInfo _DeleteItemMethodInfo = null;
        
        Type _calendarRequestType = null;
        #endregion
        #endregion

        #region Properties
        public DL.Contracts.ICache Cache { get { return Modules.DataCache; } }
        public ICalendarRequest[] CurrentItems
        {
            get
            {
                // Hands out a snapshot array, so callers that change it leave the controller's
                // list untouched.
                return CalendarItems.ToArray();
            }
        }
        #endregion

        private CalendarRequestController()
        {
        }

        public async Task Init()
        {
            if(Cache == null)
                throw new InvalidOperationException("CalendarRequestController needs a database to be initialized");

            // Calls the closed GetItems with no arguments on the cache. A null result, or one that
            // is not an enumerable, leaves an empty list rather than null.
            CalendarItems = (GetItemsMethodInfo?.Invoke(Cache, new object[] { }) as System.Collections.IEnumerable)?.Cast<ICalendarRequest>().ToList() ?? new List<ICalendarRequest>();

            // The flag is set before DoInit so that an override may already save or delete
            // requests.
            Initialized = true;

            DoInit();
        }

        protected void CheckInitialization()
        {
            if (!Initialized)
                throw new InvalidOperationException("CalendarRequestController is not initialized");
        }


        public virtual void DoInit()
        {
        }


        public virtual bool HasCalendarRequest(string UniqueIdentifier)
        {
            // Matches on either identifier, so a platform identifier finds the request as well.
            return CalendarItems.Count(c=>c.CalendarItemUniqueIdentifier == UniqueIdentifier || c.PlatformUniqueIdentifier == UniqueIdentifier) > 0;
        }


        public virtual void SaveCalendarRequest(ICalendarRequest cRequest)
        {
            CheckInitialization();

            var modificationType = ModificationType.New;

            // An incoming request with the same CalendarItemUniqueIdentifier replaces the stored
            // one. For example, a stored "A" with platform id "P1" plus a new "A" leaves a list
            // holding only the new object, now carrying "P1", reported as Edit.
            if(CalendarItems.Count(c=>c.CalendarItemUniqueIdentifier == cRequest.CalendarItemUniqueIdentifier) > 0)
            {
                var current = CalendarItems.FirstOrDefault(c => c.CalendarItemUniqueIdentifier == cRequest.CalendarItemUniqueIdentifier);

                modificationType = ModificationType.Edit;
                cRequest.PlatformUniqueIdentifier = current.PlatformUniqueIdentifier;

                CalendarItems.Remove(current);
            }

            CalendarItems.Add(cRequest);

            // Persists through the request itself; the controller writes nothing to the cache when
            // saving.
            cRequest.Save();

            InteractionController.AddToCalendar(this, cRequest, modificationType);
        }


        public virtual void DeleteCalendarRequest(ICalendarRequest cRequest)
        {
            CheckInitialization();

            ICalendarRequest current = CalendarItems.FirstOrDefault(c => c.CalendarItemUniqueIdentifier == cRequest.CalendarItemUniqueIdentifier);

            if (current == null)
                throw new InvalidOperationException("Unknown calendar request");

            CalendarItems.Remove(current);

            // The stored instance, not the argument, is what gets deleted from the cache, while
            // the interaction below still reports the argument.
            DeleteItemMethodInfo?.Invoke(Zaldenia.Core.Modules.DataCache, new object[] { current });

            InteractionController.AddToCalendar(this, cRequest, ModificationType.Delete);
        }


        #region ForceGenericCache
        public MethodInfo GetItemsMethodInfo
        {
            get
            {
                // Resolved once: the first ICache method named GetItems among those GetAllMethods
                // returns is made generic over CalendarRequestType and kept in the field.
                return _getItemsMethodInfo ??
                       (_getItemsMethodInfo =
                           typeof (DL.Contracts.ICache).GetTypeInfo().GetAllMethods().FirstOrDefault(
                               i => i.Name == "GetItems").MakeGenericMethod(CalendarRequestType));
            }
        }

        public MethodInfo DeleteItemMethodInfo
        {
            get
            {
                return _DeleteItemMethodInfo ??
                       (_DeleteItemMethodInfo =
                           typeof(DL.Contracts.ICache).GetTypeInfo().GetAllMethods().FirstOrDefault(
                               i => i.Name == "DeleteItems").MakeGenericMethod(CalendarRequestType));
            }
        }



        public Type CalendarRequestType
        {
            get
            {
                // When several types implement ICalendarRequest, the first one found in
                // Modules.LoadedAssemblies wins. A null result is not stored, so the scan repeats
                // on the next read.
                return _calendarRequestType ??
                       (_calendarRequestType =
                       Modules.LoadedAssemblies.SelectMany(i => i.DefinedTypes).FirstOrDefault(
                               i => i.ImplementedInterfaces.Contains(typeof (ICalendarRequest)))?.AsType());
            }
        }
        #endregion
    }
}
