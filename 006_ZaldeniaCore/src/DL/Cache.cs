/*
 * Keeps a process-wide, lock-guarded dictionary of entities read through Database. Full lists are
 * keyed by the entity type name, and single items by the type name plus "_" plus the id. A read
 * checks the dictionary first; on a miss it fetches from Database and stores the result. Every
 * save or delete for a type first drops that type's list entry and all its single-item entries,
 * then forwards the write to Database. The dictionary and lock are static, so all Cache instances,
 * the static methods and the explicit ICache members share the same entries.
 */
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL.Contracts;
using System.Collections.Generic;
using System.Linq;

namespace Zaldenia.Core.DL
{
	public class Cache : ICache
	{
        /// <summary>
        /// One lock guards every read and write of the dictionary. A cache miss also calls Database
        /// while holding it, so concurrent callers wait for that query.
        /// </summary>
        static readonly object Lock = new object();
        static readonly Dictionary<string, object> _cache = new Dictionary<string, object>();

		public T GetItem<T>(object id)
			where T : class, IEntity, new()
		{
            lock (Lock)
            {
                // The key uses the simple type name without namespace, e.g. type Hero with id 7
                // gives "Hero_7".
                var key = typeof(T).Name + "_" + id;

                if (_cache.ContainsKey(key))
                {
                    return (T)_cache[key];
                }

                // Whatever Database returns is stored, including null for an id with no row. It is
                // served until a save, delete or ClearCache touches this type.
                var result = Database.GetItem<T>(id);
                _cache.Add(key, result);
                return result;
            }
        }

		public static IEnumerable<T> GetItems<T>()
			where T : class, IEntity, new()
		{
            lock (Lock)
            {
                var key = typeof(T).Name;

                if (_cache.ContainsKey(key))
                {
                    // The stored object is returned as-is, so every caller receives the same
                    // collection instance until the entry is invalidated.
                    return (IEnumerable<T>)_cache[key];
                }

                var result = Database.GetItems<T>();
                _cache.Add(key, result);
                return result;
            }
        }
        
        public static void SaveItem<T>(T item)
            where T : class, IEntity, new()
        {
            SaveItem(item, false);
        }
		public static void SaveItem<T>(T item, bool forceInsert)
			where T : class, IEntity, new()
		{
            lock (Lock)
            {
                // A write to Hero removes both "Hero" and every "Hero_<id>" entry, because any
                // save can change both the list and the single items.
                var key = typeof(T).Name;

                if (_cache.ContainsKey(key))
                {
                    _cache.Remove(key);
                }
                // ToList snapshots the matching keys first, because removing from a Dictionary
                // while enumerating its Keys throws InvalidOperationException.
                _cache.Keys.Where(i => i.StartsWith(key + "_")).ToList().ForEach(i => _cache.Remove(i));
                // Invalidation happens before the write and inside the lock, so no reader can
                // re-cache the old data between the two steps.
                Database.SaveItem(item, forceInsert);
            }
        }
		public static void SaveItems<T>(IEnumerable<T> Items)
			where T : IEntity, new()
		{
            SaveItems(Items, false);
        }
		public static void SaveItems<T>(IEnumerable<T> Items, bool insertAllItems)
			where T : IEntity, new()
		{
            lock (Lock)
            {
                var key = typeof(T).Name;

                if (_cache.ContainsKey(key))
                {
                    _cache.Remove(key);
                }
                _cache.Keys.Where(i => i.StartsWith(key + "_")).ToList().ForEach(i => _cache.Remove(i));
                Database.SaveItems(Items, insertAllItems);
            }
        }

        public static void DeleteItem<T>(T Item)
            where T : class, IEntity, new()
        {
            lock (Lock)
            {
                var key = typeof(T).Name;

                if (_cache.ContainsKey(key))
                {
                    _cache.Remove(key);
                }
                _cache.Keys.Where(i => i.StartsWith(key + "_")).ToList().ForEach(i => _cache.Remove(i));
                Database.DeleteItem(Item);
            }
        }
        public static void DeleteItems<T>(IEnumerable<T> Items)
            where T : IEntity, new()
        {
            lock (Lock)
            {
                var key = typeof(T).Name;

                if (_cache.ContainsKey(key))
                {
                    _cache.Remove(key);
                }
                _cache.Keys.Where(i => i.StartsWith(key + "_")).ToList().ForEach(i => _cache.Remove(i));
                Database.DeleteItems(Items);
            }
        }

        public static void ClearCache()
        {
            lock (Lock)
            {
                _cache.Clear();
            }
        }

        /// <summary>
        /// The explicit ICache members pass false for the insert flags, matching the static
        /// single-argument overloads.
        /// </summary>
        void ICache.SaveItem<T>(T Item) { SaveItem(Item, false); }
        void ICache.SaveItems<T>(IEnumerable<T> items) { SaveItems(items, false); }
        void ICache.SaveItem<T>(T Item, bool forceInsert) { SaveItem(Item, forceInsert); }
        void ICache.SaveItems<T>(IEnumerable<T> items, bool insertAllItems) { SaveItems(items, insertAllItems); }
        void ICache.DeleteItem<T>(T Item) { DeleteItem(Item); }
        void ICache.DeleteItems<T>(IEnumerable<T> Items) { DeleteItems(Items); }
        void ICache.ClearCache() { ClearCache(); }
        IEnumerable<T> ICache.GetItems<T>() { return GetItems<T>(); }
	}
}
