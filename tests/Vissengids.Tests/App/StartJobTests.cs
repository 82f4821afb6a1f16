/*
 * Checks through the host's printed screen that the app opens on the fish list, and that the
 * list's water, sort and search controls change what it shows. The second test sets the list back
 * to an empty search, A-Z sorting and fresh water in finally, so later sessions start from that
 * list.
 */
using Xunit;

namespace Vissengids.Tests.App
{
    public class StartJobTests
    {
        [Fact]
        public void LauncherOpensTheFishListThroughTheSplash()
        {
            using var app = new AppSession();

            Assert.StartsWith("screen: MainActivity", app.Screen);
            Assert.Contains("SNOEK | ESOX LUCIUS", app.Screen);
            Assert.Contains("vissoorten/snoek_1.png", app.Screen);
            Assert.Contains("ZOETWATER", app.Screen);
        }

        [Fact]
        public void FishListSwitchesWaterSortsAndSearches()
        {
            using var app = new AppSession();
            try
            {
                app.Tap("ZOUTWATER");
                Assert.Contains("KABELJAUW", app.Screen);
                Assert.DoesNotContain("SNOEK", app.Screen);

                app.Tap("FAMILIE");
                Assert.Contains("PLATVISSEN", app.Screen);

                // The search field is found by its placeholder text ZOEKEN.
                app.Type("ZOEKEN", "plat");
                Assert.Contains("SCHOL", app.Screen);
                Assert.DoesNotContain("KABELJAUW", app.Screen);

                // Once text is typed, the field's line holds that text, so it is found by "plat".
                app.Type("plat", "walvis");
                Assert.Contains("Geen vissen gevonden", app.Screen);
            }
            finally
            {
                // Typing an empty text into the line holding "edit" clears the search.
                app.Type("edit", "");
                app.Tap("A-Z");
                app.Tap("ZOETWATER");
            }
        }
    }
}
