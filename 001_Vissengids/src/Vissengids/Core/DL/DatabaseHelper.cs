/*
 * Keeps the local database file in step with version numbers stored in Settings.dat.
 * CheckObservations clears cached observations when the stored observation version is behind.
 * MigrateDatabase runs when the stored database version is behind: it reads the account, auth data
 * and observations, overwrites the file with the embedded copy through CreateInitialDatabase, and
 * then writes those records back with reset internal ids. Each step loads the Database module
 * before touching data and unloads it afterwards, and each stores the new version number only
 * after its work is done.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Common;
using Zaldenia.Core.DL;
using MoreLinq;
using PCLStorage;
using Plugin.Settings;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Contracts;

namespace Vissengids.Core.DL
{
    internal static class DatabaseHelper
    {
        public static async Task CheckObservations()
        {
            // A missing key reads as 0. With a stored 0 and a constant of 1, the clear runs once,
            // 1 is stored, and later starts skip it.
            var observationVersion = CrossSettings.Current.GetValueOrDefault("ObservationVersion", 0, "Settings.dat");
            if (observationVersion < Constants.ObservationVersion) {
                await Modules.Load(typeof(DatabaseHelper).Assembly, typeof(Database));

                // DeleteItems is called only when at least one cached observation exists.
                if (Cache.GetItems<Observation>().Any())
                {
                    Cache.DeleteItems(Cache.GetItems<Observation>());
                }

                await Modules.Unload(typeof(Database));

                CrossSettings.Current.AddOrUpdateValue("ObservationVersion", Constants.ObservationVersion, "Settings.dat");
            }
        }

        public static async Task MigrateDatabase()
        {
            var version = CrossSettings.Current.GetValueOrDefault("Version", 0, "Settings.dat");
            if (version < Constants.DatabaseVersion) {
                // Load database
                await Modules.Load(typeof(DatabaseHelper).Assembly, typeof(Database));

                var account = Database.GetItems<Account>().FirstOrDefault();
                var authData = Database.GetItems<AuthenticateResponse>().FirstOrDefault();
                // ToArray pulls the rows into memory now, because the file they come from is
                // replaced before they are written back.
                var observations = Database.GetItems<Observation>().ToArray();

                // The module is unloaded before the file is overwritten, and loaded again
                // afterwards so the later saves go into the new file.
                await Modules.Unload(typeof(Database));

                // When the new database could not be written, the version stays unmarked and the next start tries again.
                if (!await CreateInitialDatabase(true)) {
                    return;
                }

                await Modules.Load(typeof(DatabaseHelper).Assembly, typeof(Database));

                if (account != null) {
                    // Internal ids from the old file are cleared to 0 and LastUpdate is set to the
                    // earliest DateTime before the record is saved into the replaced database.
                    account.InternalId = 0;
                    account.LastUpdate = DateTime.MinValue;
                    Database.SaveItem(account, false);
                }

                if (authData != null) {
                    authData.Internalid = 0;
                    Database.SaveItem(authData, false);
                }

                // ToArray never returns null, so in practice only the Any check decides whether
                // any observations are saved.
                if (observations != null && observations.Any()) {
                    observations.ForEach(q => q.InternalId = 0);
                    Database.SaveItems(observations, false);
                }

                CrossSettings.Current.AddOrUpdateValue("Version", Constants.DatabaseVersion, "Settings.dat");
            }
        }

        public static async Task<bool> CreateInitialDatabase(bool force = false)
        {
            try {
                var path = DatabasePlatform.GetPath(typeof(DatabaseHelper).Assembly);
                // This cuts the database file name off the end of the path to get its folder; for
                // example, "/docs/vis.db" with the name "vis.db" gives "/docs/". A path shorter
                // than the name makes Substring throw, which is caught below as false.
                var folder = path.Substring(0, path.Length - Constants.DatabaseName.Length);

                var existing = await FileSystem.Current.GetFileFromPathAsync(path);
                // The file is written only when none exists yet, unless force asks for it to be
                // overwritten.
                if (existing == null || force) {
                    // Load embedded database
                    var bts = Zaldenia.Core.Common.ModulesUtils.GetEmbeddedResourceToByte(Constants.DatabaseName, typeof(DatabaseHelper).Assembly.FullName);

                    // Get folder
                    var storage = await FileSystem.Current.GetFolderFromPathAsync(folder);

                    // Write new client database
                    var file = await storage.CreateFileAsync(Constants.DatabaseName, CreationCollisionOption.ReplaceExisting);
                    using (var original = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite)) {
                        original.Write(bts, 0, bts.Length);
                    }

                    Debug.WriteLine($"[{nameof(DatabaseHelper)}][{nameof(CreateInitialDatabase)}] - Wrote new database to path.");
                }
                // True also covers the case where an existing file was kept untouched.
                return true;
            }
            catch (Exception)
            {
                // Any failure while locating, reading or writing ends here as false.
                Debug.WriteLine($"[{nameof(DatabaseHelper)}][{nameof(CreateInitialDatabase)}] - Could not write new database to path.");
                return false;
            }
        }
    }
}
