/*
 * These tests check that rows written through the Cache front survive unloading and reloading the
 * Database module, because the module keeps them in a real SQLite file. They also check that a
 * failing batch save or delete leaves no partial change behind. Each test first unloads and then
 * loads the module so it starts from a fresh load, and it unloads again in finally.
 */
using SQLite;
using Xunit;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.DL;

namespace Vissengids.Tests.Data
{
    /// <summary>
    /// The file name given here is the one deleted under HOME/.vissengids near the end of the first
    /// test.
    /// </summary>
    [DatabaseConfiguration("Tests.db3")]
    public class Note : IEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The second test relies on this constraint: a Note with no Text makes its batch save
        /// fail.
        /// </summary>
        [NotNull]
        public string Text { get; set; }
    }

    public class DatabaseTests
    {
        static readonly System.Reflection.Assembly Assembly = typeof(DatabaseTests).Assembly;

        [Fact]
        public async Task DatabaseAndCacheKeepTheirRowsOnARealFile()
        {
            // Unloading first makes the next Load a real load, whatever an earlier test left
            // behind.
            await Modules.Unload(typeof(Database));
            await Modules.Load(Assembly, typeof(Database));
            try
            {
                var database = Modules.Database;
                // The table is cleared because the file persists between tests within one process.
                Database.ClearTable<Note>();

                Cache.SaveItems(new[] { new Note { Text = "a" }, new Note { Text = "b" } });
                Assert.Equal(new[] { "a", "b" }, Cache.GetItems<Note>().Select(i => i.Text));

                var first = Cache.GetItems<Note>().First();
                first.Text = "changed";
                Cache.SaveItem(first);
                // Reading through Database rather than Cache shows the edit reached the table.
                Assert.Equal("changed", Database.GetItem<Note>(first.Id).Text);
                Cache.DeleteItem(first);
                Assert.Equal(new[] { "b" }, Cache.GetItems<Note>().Select(i => i.Text));

                // A second Load of a module that is already loaded is expected to keep the same
                // Database instance.
                await Modules.Load(Assembly, typeof(Database));
                Assert.Same(database, Modules.Database);

                await Modules.Unload(typeof(Database));
                Assert.Null(Modules.Database);
                await Modules.Load(Assembly, typeof(Database));
                // Row "b" is still there after unloading and loading again, which only works if
                // the data lives in the file.
                Assert.Equal(new[] { "b" }, Cache.GetItems<Note>().Select(i => i.Text));

                Database.ClearTable<Note>();
                Assert.Equal(0, Database.CountTable<Note>());
                Cache.SaveItem(new Note { Text = "again" });
                // After ClearTable the next saved row is expected to get Id 1, so numbering starts
                // over.
                Assert.Equal(1, Cache.GetItems<Note>().Single().Id);

                await Modules.Unload(typeof(Database));
                // HOME points to the per-process temp folder set by the module initializer, so
                // only this test's file is removed.
                File.Delete(Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".vissengids", "Tests.db3"));
                await Modules.Load(Assembly, typeof(Database));
                Assert.Empty(Cache.GetItems<Note>());
            }
            finally
            {
                await Modules.Unload(typeof(Database));
            }
        }

        [Fact]
        public async Task AFailedBatchIsUndoneAndTheCacheForgetsWhatWasSaved()
        {
            await Modules.Unload(typeof(Database));
            await Modules.Load(Assembly, typeof(Database));
            try
            {
                Database.ClearTable<Note>();
                var cache = new Cache();

                // A separate Cache instance is expected to see rows saved through the static Cache
                // methods.
                Assert.Null(cache.GetItem<Note>(1));
                Cache.SaveItem(new Note { Text = "a" });
                Assert.Equal("a", cache.GetItem<Note>(1).Text);
                // Saving with an existing Id replaces row 1 and does not add a second row.
                Cache.SaveItem(new Note { Id = 1, Text = "b" });
                Assert.Equal("b", cache.GetItem<Note>(1).Text);
                Cache.DeleteItem(cache.GetItem<Note>(1));
                Assert.Null(cache.GetItem<Note>(1));

                Cache.SaveItem(new Note { Text = "kept" });
                // The second Note breaks the NotNull rule, and the test expects "c" to be rolled
                // back with it.
                Assert.ThrowsAny<Exception>(() => Cache.SaveItems(new[] { new Note { Text = "c" }, new Note() }));
                var kept = Assert.Single(Cache.GetItems<Note>());
                // The null entry makes the batch delete fail, and "kept" must survive it.
                Assert.ThrowsAny<Exception>(() => Cache.DeleteItems(new[] { kept, null }));
                Assert.Equal("kept", Assert.Single(Cache.GetItems<Note>()).Text);
            }
            finally
            {
                Cache.ClearCache();
                await Modules.Unload(typeof(Database));
            }
        }
    }
}
