/*
 * A static facade that forwards every data call to one shared IDatabase. The IDatabase stays null
 * until the module's TryLoad runs, so the static methods need TryLoad first. Loading can copy a
 * starter database from assets, opens a CoreDatabase, and publishes it as Modules.Database. It
 * also puts a new Cache in Modules.DataCache and creates tables for this module's own assembly.
 * Unloading disposes the connection, clears the static Cache dictionary and resets the shared
 * references.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL.Contracts;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.DL
{
    [ModuleAttribute(true)]
    public class Database : IModule
    {
        /// <summary>
        /// Cache reads and writes go through this property, so it must be set by TryLoad before any
        /// Cache call.
        /// </summary>
        public static IDatabase IDatabase { get; private set; }
        /// <summary>
        /// TryUnload does not reset this value, so DeleteDatabase still finds the assembly after an
        /// unload.
        /// </summary>
        static Assembly CoreAssembly { get; set; }

        public static void CreateTables(Assembly assembly)
        {
            IDatabase.CreateTables(assembly);
        }

        public static T GetItem<T>(object id) where T : class, IEntity, new()
        {
            return IDatabase.GetItem<T>(id);
        }

        public static IEnumerable<T> GetItems<T>() where T : class, IEntity, new()
        {
            return IDatabase.GetItems<T>();
        }

        public static IEnumerable<T> GetItems<T>(string query) where T : class, IEntity, new()
        {
            return IDatabase.GetItems<T>(query);
        }
        public static IEnumerable<T> GetItems<T>(IEnumerable<string> ids) where T : class, IEntity, new()
        {
            return IDatabase.GetItems<T>(ids);
        }

        /// <summary>
        /// Insert or update is decided by CoreDatabase from the key value unless forceInsert is
        /// true.
        /// </summary>
        public static void SaveItem<T>(T item, bool forceInsert = false)
            where T : IEntity
        {
            IDatabase.SaveItem(item, forceInsert);
        }

        public static void StartTransaction()
        {
            IDatabase.StartTransaction();
        }

        public static void EndTransaction()
        {
            IDatabase.EndTransaction();
        }

        public static void DeleteItem<T>(T item)
            where T : IEntity, new()
        {
            IDatabase.DeleteItem(item);
        }

        public static void DeleteItems<T>(IEnumerable<T> items)
            where T : IEntity, new()
        {
            IDatabase.DeleteItems(items);
        }

        public static void RecreateTable<T>()
            where T : IEntity, new()
        {
            IDatabase.RecreateTable<T>();
        }

        public static void ClearTable<T>() where T : IEntity, new()
        {
            IDatabase.ClearTable<T>();
        }

        public static int CountTable<T>() where T : IEntity, new()
        {
            return IDatabase.CountTable<T>();
        }

        /// <summary>
        /// Runs as one transaction unless a caller has already started one with StartTransaction.
        /// </summary>
        public static void SaveItems<T>(IEnumerable<T> items, bool insertAllItems = false)
            where T : IEntity
        {
            IDatabase.SaveItems(items, insertAllItems);
        }

        public static async Task DeleteDatabase()
        {
            // Without a prior TryLoad there is no assembly to derive the database path from.
            if (CoreAssembly == null)
            {
                throw new InvalidOperationException("Module not loaded");
            }
            await CoreDatabase.DeleteDatabase(CoreAssembly);
        }

        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            // A second load without an unload throws instead of replacing the live connection.
            if (IDatabase != null)
            {
                throw new InvalidOperationException("Unload module Database first...");
            }
            CoreAssembly = coreAssembly;
            var dbConf = DatabasePlatform.GetDatabaseConfiguration(coreAssembly);
            // Comparing with true treats a missing configuration as "do not copy".
            if(dbConf?.CopyDbFromAssets == true)
            {
                // The copy must finish before the connection is opened, because it only writes a
                // file when none exists.
                await CoreDatabase.CreateInitialDatabase(coreAssembly);
            }
            IDatabase = new CoreDatabase(coreAssembly);
            Modules.Database = IDatabase;
            Modules.DataCache = new Cache();
            // The constructor already created tables for coreAssembly. This call adds the IEntity
            // types defined in this module's own assembly.
            Modules.Database.CreateTables(GetType().Assembly);
            return true;
        }

        async Task<bool> IModule.TryUnload()
        {
            (IDatabase as CoreDatabase)?.Dispose();
            // The static dictionary outlives the Cache instance, so it is emptied here to avoid
            // serving entities from the closed database after a reload.
            Cache.ClearCache();
            IDatabase = null;
            Modules.Database = null;
            Modules.DataCache = null;
            return true;
        }

        public static void WriteLine(string message)
        {
            Modules.Debug?.WriteLine(new DebugEntity
            {
                Identifier = "[Database]",
                Message = message
            });
        }
    }
}
