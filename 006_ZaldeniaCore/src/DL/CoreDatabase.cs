/*
 * A sqlite-net connection that stores every IEntity class through reflection. The constructor
 * opens the database file at the platform path and creates a table for each concrete IEntity class
 * in the given assembly that has no Ignore attribute. Reads and writes find the primary key
 * through its PrimaryKey attribute, and saves pick insert or update from that key's value. Locker
 * serializes access to the connection. Batch saves and deletes open their own transaction only
 * when none is already active, so they can run inside a caller's transaction. Static helpers copy
 * an embedded starter database into place or delete the file.
 */
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL.Contracts;
using MoreLinq;
using PCLStorage;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core.DL
{
    class CoreDatabase : SQLiteConnection, IDatabase
    {
        readonly Assembly CoreAssembly;
        readonly DatabaseConfigurationAttribute DatabaseConfiguration;
        readonly object Locker = new object();

        bool IDatabase.IsInTransaction => IsInTransaction;

        /// <summary>
        /// Filename Example: main.db3
        /// Optional subfolder in format: [folder]/[filename]
        /// </summary>
        /// <param name="coreAssembly"></param>
        public CoreDatabase(Assembly coreAssembly)
            : base(DatabasePlatform.GetPath(coreAssembly), false)
        {
            CoreAssembly = coreAssembly;
            DatabaseConfiguration = DatabasePlatform.GetDatabaseConfiguration(coreAssembly);
            // Tables are created during construction, so the connection can be used as soon as the
            // constructor returns.
            CreateTables(CoreAssembly);
        }

        /// <summary>
        /// Only needed if want to copy an initial offline database from assets
        /// </summary>
        /// <returns></returns>
        public static async Task CreateInitialDatabase(Assembly coreAssembly)
        {
            var path = DatabasePlatform.GetPath(coreAssembly);
            var dbName = DatabasePlatform.GetDatabaseName(coreAssembly);
            try
            {
                // The folder is the path with the file name cut off, e.g. ".../data/main.db3"
                // minus "main.db3" gives ".../data/".
                var dir = path.Substring(0, path.Length - dbName.Length);

                // The embedded copy is written only when no file exists yet, so an existing
                // database is never overwritten.
                if (await FileSystem.Current.GetFileFromPathAsync(path) == null)
                {
                    var bytes = ModulesUtils.GetEmbeddedResourceToByte(dbName, coreAssembly.FullName);
                    var folder = await FileSystem.Current.GetFolderFromPathAsync(dir);
                    var file = await folder.CreateFileAsync(dbName, CreationCollisionOption.OpenIfExists);
                    using (var dest = await file.OpenAsync(FileAccess.ReadAndWrite))
                        dest.Write(bytes, 0, bytes.Length);

                    Database.WriteLine("[Database][CreateInitialDatabase] - Wrote new database to " + path + ".");
                }
            }
            catch (Exception)
            {
                // Any failure is only logged and not rethrown, so loading continues and the
                // constructor then opens or creates whatever is at the path.
                Database.WriteLine("[Database][CreateInitialDatabase] - Could not write new database to " + path + ".");
            }
        }

        public static async Task DeleteDatabase(Assembly coreAssembly)
        {
            try
            {
                var path = DatabasePlatform.GetPath(coreAssembly);
                var dbName = DatabasePlatform.GetDatabaseName(coreAssembly);
                var dir = path.Substring(0, path.Length - dbName.Length);

                if (await FileSystem.Current.GetFileFromPathAsync(path) != null)
                {
                    var folder = await FileSystem.Current.GetFolderFromPathAsync(dir);
                    var file = await folder.GetFileAsync(dbName);
                    await file.DeleteAsync();

                    Database.WriteLine("[Database][CreateInitialDatabase] - Deleted database " + path + ".");
                }
            }
            catch(Exception ex)
            {
                // Unlike CreateInitialDatabase, a failure here is rethrown to the caller after
                // printing.
                Console.WriteLine(ex);
                throw;
            }
        }

        public void CreateTables(Assembly assembly)
        {
            // A table candidate must be a non-abstract class that directly lists IEntity among its
            // interfaces and has no Ignore attribute.
            TypeInfo[] tableObjects = assembly.DefinedTypes.Where(x => x.IsClass && !x.IsAbstract && x.GetInterfaces().Contains(typeof(IEntity)) && !x.GetCustomAttributes<Zaldenia.Core.Attributes.IgnoreAttribute>().Any()).ToArray();
            Modules.Debug?.WriteLine(new DebugEntity { Message = String.Format("[{0}][{1}] - creating {2} tables", nameof(CoreDatabase), nameof(CreateTables), tableObjects.Length), TimeStamp = DateTime.Now });

            // The generic CreateTable<T>(CreateFlags) is looked up once and closed over each type
            // at runtime, because the entity types are only known through reflection.
            MethodInfo CreateTableMethod = typeof(SQLiteConnection).GetTypeInfo().GetAllMethods().FirstOrDefault(m => m.IsGenericMethod && m.Name == nameof(CreateTable) && m.GetParameters().Length == 1);
            foreach (var tableObject in tableObjects)
            {
                lock (Locker)
                {
                    var tableMethod = CreateTableMethod.MakeGenericMethod(tableObject.AsType());
                    try
                    {
                        tableMethod.Invoke(this, new object[] { CreateFlags.None });
                    }
                    catch (TargetInvocationException e)
                    {
                        // A SQLite error while creating a table makes the code drop and recreate
                        // that table, which discards its existing rows. Any other inner exception
                        // is rethrown.
                        if (e.InnerException is SQLiteException ex)
                        {
                            DropTable(GetMapping(tableObject.AsType()));
                            tableMethod.Invoke(this, new object[] { CreateFlags.None });
                            Modules.Debug?.WriteLine(new DebugEntity { Message = ex.Message, TimeStamp = DateTime.Now, IsException = true, StackTrace = ex.StackTrace });
                        }
                        else
                        {
                            throw;
                        }
                    }
                };
            }
        }

        public IEnumerable<T> GetItems<T>() where T : class, IEntity, new()
        {
            lock (Locker)
            {
                Log("GetItems: " + typeof(T).Name);
                // ToList runs the query while the lock is held, so the caller never enumerates a
                // live query outside Locker.
                return (from i in Table<T>() select i).ToList();
            }
        }

        public IEnumerable<T> GetItems<T>(string query) where T : class, IEntity, new()
        {
            lock (Locker)
            {
                Log("GetItems: " + typeof(T).Name + " With query: " + query);
                // The query string is executed as given. ToArray forces execution inside the lock.
                return DeferredQuery<T>(query).ToArray();
            }
        }

        public T GetItem<T>(object id) where T : class, IEntity, new()
        {
            Log("GetItem: " + typeof(T).Name + " " + id);
            var primaryKey = GetPrimaryKeyProperty<T>();

            lock (Locker)
            {
                // The primary key property name is used as the column name, and the id is bound as
                // a parameter. FirstOrDefault yields null when no row matches.
                return DeferredQuery<T>($"SELECT * FROM {DatabaseUtils.GetTablename<T>()} WHERE {primaryKey.Name} == ?", id).FirstOrDefault();
            }
        }

        public IEnumerable<T> GetItems<T>(IEnumerable<string> ids) where T : class, IEntity, new()
        {
            // Null and duplicate ids are removed first. An empty result returns an empty array
            // without touching the database.
            ids = ids.Where(i => i != null).Distinct().ToArray();

            if (!ids.Any())
            {
                return new T[0];
            }

            var output = string.Empty;
            var property = GetPrimaryKeyProperty<T>();
            // This builds an OR chain with single quotes doubled. For example, ids "a" and "b'c"
            // with key Id give "Id = 'a' OR Id = 'b''c';". Distinct guarantees that only the final
            // id equals Last(), so only the final clause ends with ";".
            ids.ForEach(i => output += $"{property.Name} = '" + i.Replace("'", "''") + "'" + (i == ids.Last() ? ";" : " OR "));
            return GetItems<T>("SELECT * FROM " + DatabaseUtils.GetTablename<T>() + " WHERE " + output).ToArray();
        }

        public object GetDefault(Type t)
        {
            // This gives 0 for an int key and null for any reference type, including string. The
            // value marks an entity that has not been saved yet.
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        public void SaveItem<T>(T item)
            where T : IEntity
        {
            SaveItem(item, false);
        }

        public void SaveItems<T>(IEnumerable<T> items)
            where T : IEntity
        {
            SaveItems(items, false);
        }

        public void SaveItem<T>(T item, bool forceInsert)
            where T : IEntity
        {
            var primaryKey = GetPrimaryKeyProperty<T>();
            var id = primaryKey.GetValue(item);

            if (!IsInTransaction)
            {
                Log($"{nameof(SaveItem)}: {typeof(T).Name} {id}");
            }

            // The row is inserted when forced, when the key is null, or when the key equals its
            // type default. For example, an int key of 0 inserts and a key of 5 updates.
            var isInsert = forceInsert || id == null || id.Equals(GetDefault(primaryKey.PropertyType));
            lock (Locker)
            {
                if (isInsert)
                {
                    // Without forceInsert, a string key reaches this branch only when it is null.
                    // In effect, a GUID is assigned only when the key is null, and a forced insert
                    // with a given key such as "abc" keeps it.
                    if (primaryKey.PropertyType == typeof(string) && (!forceInsert || id == null))
                    {
                        id = Guid.NewGuid().ToString();
                        primaryKey.SetValue(item, id);
                    }
                    Insert(item);
                }
                else
                {
                    Update(item);
                }
            }
        }

        public void SaveItems<T>(IEnumerable<T> items, bool insertAllItems)
            where T : IEntity
        {
            // A transaction is opened and committed only when none is active, so calls nested in
            // StartTransaction join the outer transaction.
            var isAlreadyInTransaction = IsInTransaction;
            if (!isAlreadyInTransaction)
            {
                StartTransaction();
            }
            try
            {
                items.ForEach(i => SaveItem(i, insertAllItems));
            }
            catch
            {
                // Rollback happens only if this call opened the transaction; otherwise the outer
                // owner decides. The exception is always rethrown.
                if (!isAlreadyInTransaction)
                {
                    Rollback();
                }
                throw;
            }
            if (!isAlreadyInTransaction)
            {
                EndTransaction();
            }
        }

        public int DeleteItem<T>(object id)
            where T : IEntity, new()
        {
            if (!IsInTransaction)
            {
                Log("DeleteItem: " + typeof(T).Name + "  " + id);
            }
            lock (Locker)
            {
                return Delete<T>(id);
            }
        }

        /// <summary>
        /// Deletes item based on the type of the item
        /// </summary>
        /// <typeparam name="TEntity"></typeparam>
        /// <param name="input"></param>
        /// <returns></returns>
        public int DeleteItem<TEntity>(TEntity input)
            where TEntity: IEntity, new()
        {
            // The key is read before the lock. A null input skips the delete and returns -1.
            var id = input == null ? null : GetPrimaryKeyProperty<TEntity>().GetValue(input);

            if (!IsInTransaction)
            {
                Log($"{nameof(DeleteItem)}: {typeof(TEntity).Name}  {id}");
            }
            lock (Locker)
            {
                if (input == null)
                {
                    return -1;
                }

                return Delete<TEntity>(id);
            }
        }

        public void DeleteItems<T>(IEnumerable<T> Items) where T : IEntity, new()
        {
            // Count() enumerates Items here and again below, so a lazily built sequence is
            // evaluated more than once.
            Log("DeleteItems: " + typeof(T).Name + "  " + Items?.Count());
            lock (Locker)
            {
                // A null or empty sequence does nothing and opens no transaction.
                if (Items != null && Items.Count() > 0)
                {
                    var isAlreadyInTransaction = IsInTransaction;
                    if (!isAlreadyInTransaction)
                    {
                        BeginTransaction();
                    }
                    try
                    {
                        foreach (T item in Items)
                        {
                            var primaryKey = GetPrimaryKeyProperty<T>();
                            if (primaryKey != null)
                            {
                                var id = primaryKey.GetValue(item);
                                Delete<T>(id);
                            }
                        }
                    }
                    catch
                    {
                        if (!isAlreadyInTransaction)
                        {
                            Rollback();
                        }
                        throw;
                    }
                    if (!isAlreadyInTransaction)
                    {
                        Commit();
                    }
                }
            }
        }

        public void ClearTable<T>() where T : IEntity, new()
        {
            Log("ClearTable: " + typeof(T).Name);
            lock (Locker)
            {
                Execute("delete from \"" + DatabaseUtils.GetTablename<T>() + "\"");
                // The sqlite_sequence row is cleared only when a property carries AutoIncrement,
                // so that the numbering restarts after the table is emptied.
                if (typeof(T).GetTypeInfo().GetAllProperties().Any(i => i.GetCustomAttribute<SQLite.AutoIncrementAttribute>() != null))
                {
                    Execute("delete from sqlite_sequence where name = ?", DatabaseUtils.GetTablename<T>());
                }
            }
        }

        public int CountTable<T>() where T : IEntity, new()
        {
            Log("CountTable: " + typeof(T).Name);
            lock (Locker)
            {
                string cmd = "select count (*) from \"" + DatabaseUtils.GetTablename<T>() + "\"";
                // The table name comes from DatabaseUtils and is quoted, matching ClearTable.
                return CreateCommand(cmd).ExecuteScalar<int>();
            }
        }

        public void RecreateTable<T>() where T : IEntity, new()
        {
            Log("RecreateTable: " + typeof(T).Name);
            lock (Locker)
            {
                // Dropping and recreating the table discards all of its rows.
                DropTable<T>();
                CreateTable<T>();
            }
        }

        public bool TableExists<T>()
        {
            Log("TableExists: " + typeof(T).Name);
            lock (Locker)
            {
                var type = typeof(T);
                // sqlite-net's mapping supplies the real table name, which a Table attribute can
                // make differ from the class name.
                TableMapping map = GetMapping(type, CreateFlags.None);
                string q = "SELECT COUNT(*) AS QtRecords FROM sqlite_master WHERE type = 'table' AND name = ?";
                // The table name is bound as a parameter against sqlite_master. A count above zero
                // means the table exists.
                int tableExists = CreateCommand(q, map.TableName).ExecuteScalar<int>();
                return tableExists > 0;
            }
        }

        public void Vacuum()
        {
            lock (Locker)
            {
                Execute("vacuum");
            }
        }

        public void StartTransaction()
        {
            lock (Locker)
            {
                BeginTransaction();
            }
        }

        public void EndTransaction()
        {
            lock (Locker)
            {
                Commit();
            }
        }

        void Log(string Input)
        {
            // Nothing is logged when there is no configuration or no LogOutput delegate. Inside a
            // transaction, the message gets a "[Transaction] ->" prefix.
            DatabaseConfiguration?.LogOutput?.Invoke((IsInTransaction ? "[Transaction]" + " ->" : String.Empty) + " " + Input);
        }

        PropertyInfo GetPrimaryKeyProperty<T>()
            where T : IEntity
        {
            // The first property carrying the PrimaryKey attribute is used. A type without one
            // makes every keyed operation throw InvalidOperationException.
            var primaryKeyProperty = typeof(T).GetTypeInfo().GetAllProperties().FirstOrDefault(i => i.GetCustomAttribute(typeof(SQLite.PrimaryKeyAttribute)) != null);

            if (primaryKeyProperty == null)
            {
                throw new InvalidOperationException("No primary key found on this object");
            }
            return primaryKeyProperty;
        }
    }
}
