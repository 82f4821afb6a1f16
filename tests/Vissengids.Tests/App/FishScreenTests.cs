/*
 * Tests the fish screens end to end through AppSession, which starts the app on the phone, taps
 * lines by the text they hold and checks the screen text the host prints. Labels such as i_menu or
 * arrow_left match icon lines, since Tap takes the first tappable line that contains the text. One
 * test starts two sessions in a row to check that a closed intro stays closed after a restart,
 * then resets the intro flags so later tests see the intro again.
 */
using Vissengids.Core.Controllers;
using Vissengids.Core.ViewModels.Main;
using Zaldenia.Core.ViewModels;
using Xunit;

namespace Vissengids.Tests.App
{
    public class FishScreenTests
    {
        [Fact]
        public void FishDetailOpensLegislationPictureRecordAndTheAppButton()
        {
            // The using declaration disposes the session when the method ends, even after a failed
            // assertion, so no handlers are left behind.
            using var app = new AppSession();

            app.Tap("SNOEK");
            Assert.StartsWith("screen: DetailActivity", app.Screen);
            // Removing "\r" lets the check hold with either line ending; the label and the size
            // have to be on consecutive lines.
            Assert.Contains("MINIMUMMAAT\n45CM", app.Screen.Replace("\r", ""));

            app.Tap("WETGEVING");
            Assert.StartsWith("screen: LegislationActivity", app.Screen);
            Assert.Contains("VISSERIJWET", app.Screen);
            // Back on the detail screen, where the picture and record lines are tapped next.
            app.Tap("arrow_left");

            app.Tap("Vergroot afbeelding");
            Assert.StartsWith("screen: PhotoActivity", app.Screen);
            Assert.Contains("vissoorten/snoek_1.png", app.Screen);
            app.Do("back");

            app.Tap("MEER OVER HET RECORD");
            // A link that leaves the app shows up as an outside-app line in the screen text, not
            // as a new screen.
            Assert.Contains("outside app (com.android.browser): VIEW https://records.example.org/snoek", app.Screen);
            app.Do("back");

            app.Tap("VANGST REGISTREREN");
            Assert.Contains("market://details?id=nl.mijnvismaat", app.Screen);
            // The first back leaves the outside view and the second leaves the detail screen, so
            // BAARS is tapped on the list.
            app.Do("back");
            app.Do("back");

            // A fish without a record page has no record link.
            app.Tap("BAARS");
            // The Latin name shows that the BAARS detail is open.
            Assert.Contains("PERCA FLUVIATILIS", app.Screen);
            Assert.DoesNotContain("MEER OVER HET RECORD", app.Screen);
        }

        [Fact]
        public void SideMenuReachesThePagesAndTheScanIntroClosesForGood()
        {
            const string intro = "Tik hier om een vis te scannen";
            // The finally block runs even when an assertion fails, because the intro flags set in
            // this test carry over to later sessions.
            try
            {
                using (var app = new AppSession())
                {
                    Assert.Contains(intro, app.Screen);
                    app.Tap("i_menu");
                    Assert.Contains("Scan een vis", app.Screen);

                    // The scanner does nothing while the menu is out.
                    app.Tap("i_scanner");
                    Assert.StartsWith("screen: MainActivity", app.Screen);

                    app.Tap("Mijn scans");
                    // The bin icon shows that the scans list is open.
                    Assert.Contains("icon_bin", app.Screen);
                    app.Tap("i_close");
                    Assert.DoesNotContain(intro, app.Screen);

                    app.Tap("i_menu");
                    app.Tap("Vissen");
                    Assert.Contains("SNOEK", app.Screen);
                }
                // A new session restarts the app, which has to open on the fish list with the
                // intro still gone.
                using (var app = new AppSession())
                {
                    Assert.Contains("SNOEK", app.Screen);
                    Assert.DoesNotContain(intro, app.Screen);
                }
            }
            finally
            {
                ((MainViewModel)ViewModelFactory.Instance.ViewModelCache[typeof(MainViewModel).FullName]).HasSeenObservationIntro = false;
                // Both the cached MainViewModel's observation-intro flag and the account's
                // sea-fish intro flag are reset, and the account is saved so the reset is stored.
                AccountController.Instance.CurrentAccount.HasSeenSeaFishIntro = false;
                AccountController.Instance.CurrentAccount.Save();
            }
        }

        [Fact]
        public void AboutAndPrivacyOpenFromTheMenuAndBackGoesHome()
        {
            using var app = new AppSession();

            app.Tap("i_menu");
            app.Tap("Over deze app");
            Assert.Contains("OVER DEZE APP", app.Screen);
            Assert.Contains("een gids voor sportvissers", app.Screen);

            // The menu can also be opened from the About page.
            app.Tap("i_menu");
            app.Tap("Privacy");
            Assert.Contains("PRIVACY", app.Screen);
            Assert.Contains("bewaart je scans alleen op je telefoon", app.Screen);

            // Back from Privacy returns to the fish list and not to About, as the SNOEK check
            // shows.
            app.Do("back");
            Assert.Contains("SNOEK", app.Screen);
        }
    }
}
