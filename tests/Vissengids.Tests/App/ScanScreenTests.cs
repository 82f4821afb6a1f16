using System.Text.RegularExpressions;
using Android.Device;
using Xunit;
using Zaldenia.Core.DL;
using Vissengids.Core.BL;
using Vissengids.Core.Controllers;
using Vissengids.Tests.Core;
using welmetro.vissengids.droid.Screens.Observation;
using FishDetailActivity = welmetro.vissengids.droid.Screens.Fish.DetailActivity;

namespace Vissengids.Tests.App
{
    public class ScanScreenTests
    {
        /// <summary>
        /// A JPEG whose EXIF block holds the place 52°6' N, 4°18' E (52.1, 4.3).
        /// </summary>
        const string PlacePhoto = "ffd8ffe1008845786966000049492a0008000000010025880400010000001a00000000000000040001000200020000004e00000002000500030000005000000003000200020000004500000004000500030000006800000000000000340000000100000006000000010000000000000001000000040000000100000012000000010000000000000001000000ffd9";

        /// <summary>
        /// A new GUID as the file name gives every call its own path under HOME; a missing HOME
        /// variable makes Path.Combine throw.
        /// </summary>
        static string PhotoFile(byte[] bytes)
        {
            var path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), Guid.NewGuid() + ".jpg");
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// Saving right after setting the flag stores it, so the app started by the host sees the
        /// value and not only this process.
        /// </summary>
        static void SetAcceptedTerms(bool accepted)
        {
            AccountController.Instance.CurrentAccount.AcceptedTerms = accepted;
            AccountController.Instance.CurrentAccount.Save();
        }

        /// <summary>
        /// The source line is tapped first, then the pick command hands the host the photo's path,
        /// and only then is the scan sent.
        /// </summary>
        static void Scan(AppSession app, byte[] photo, string source = "Galerij")
        {
            app.Tap(source);
            app.Do("pick " + PhotoFile(photo));
            app.Tap("Scan vis");
        }

        [Fact]
        public void ScanAcceptsTheTermsAsksPermissionAndShowsTheMatchesWithTheirScores()
        {
            using var app = new AppSession();
            // The current value is kept so finally can put it back after the test forces the terms
            // screen to appear.
            var accepted = AccountController.Instance.CurrentAccount.AcceptedTerms;
            SetAcceptedTerms(false);
            try
            {
                app.Tap("i_scanner");
                app.Tap("Verder");
                Assert.StartsWith("screen: AcceptTermsActivity", app.Screen);
                // Continue is shown disabled until the terms are accepted.
                Assert.Contains("Verder (disabled)", app.Screen);
                // Tap returns the new screen, so this checks directly that the privacy link opens
                // an HtmlActivity.
                Assert.StartsWith("screen: HtmlActivity", app.Tap("privacyverklaring"));
                app.Tap("arrow_left");

                app.Tap("Ik ga akkoord");
                app.Tap("Verder");
                // A denied permission ends with a message closed by Sluiten; the second scanner
                // tap is then answered with allow.
                app.Do("deny");
                Assert.Contains("Zonder toestemming", app.Screen);
                app.Tap("Sluiten");
                app.Tap("i_scanner");
                app.Do("allow");
                // Photo counts only the bytes that match confident; with skip 2 it returns the
                // third such match, trying "photo 0", "photo 1" and so on.
                Scan(app, CoreApp.Photo(confident: true, skip: 2));

                // The cast throws, and so fails the test, if any other screen is on top.
                var result = (ResultActivity)Phone.Top;
                // Each "| 87% |" on the screen yields 87; three matches are expected, already in
                // descending order.
                var scores = Regex.Matches(app.Screen, @"\| (\d+)% \|").Select(i => int.Parse(i.Groups[1].Value)).ToList();
                Assert.Equal(3, scores.Count);
                Assert.Equal(scores.OrderByDescending(i => i), scores);
                // The first line holding "%" is the first, highest-scored match, so its fish has
                // to be the one the detail screen shows.
                app.Tap("%");
                Assert.Same(result.ViewModel.Items[0].Fish, ((FishDetailActivity)Phone.Top).ViewModel.CurrentItem);
            }
            finally
            {
                SetAcceptedTerms(accepted);
            }
        }

        [Fact]
        public void ResultStartsANewScanAndIsReportedAsWrong()
        {
            using var app = new AppSession();
            var accepted = AccountController.Instance.CurrentAccount.AcceptedTerms;
            SetAcceptedTerms(true);
            try
            {
                app.Tap("i_scanner");
                app.Do("allow");
                Scan(app, CoreApp.Photo(confident: false, skip: 2));
                // A photo scored without confidence shows the low-certainty text and a tips link.
                Assert.Contains("Zekerheid: < 40%", app.Screen);
                Assert.Contains("web: Tips", app.Screen);

                app.Tap("Nieuwe scan");
                // Kept so the stored picture can be compared with it byte for byte.
                var photo = CoreApp.Photo(confident: true, skip: 3);
                Scan(app, photo, "Camera");
                // Even after this deny, the result screen shows its scores.
                app.Do("deny");
                Assert.Matches(@"\| \d+% \|", app.Screen);
                // The camera's photo is kept whole in the phone's pictures.
                var pictures = Path.Combine(global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryPictures).Path, "Vissengids");
                // Passes if any file in the folder has exactly the photo's bytes.
                Assert.Contains(Directory.GetFiles(pictures), i => File.ReadAllBytes(i).SequenceEqual(photo));

                app.Tap("Meld het");
                Assert.Contains("Bedankt voor je melding.", app.Screen);
                app.Tap("Sluiten");
                // Closing the thanks message returns to the fish list.
                Assert.StartsWith("screen: MainActivity", app.Screen);
                Assert.Contains("SNOEK", app.Screen);
            }
            finally
            {
                SetAcceptedTerms(accepted);
            }
        }

        [Fact]
        public void MyScansDeletesTheSelectedScansAndOpensOne()
        {
            using var app = new AppSession();
            // Clearing the cache first leaves only the three scans seeded next.
            Cache.DeleteItems(Cache.GetItems<Observation>());
            // Ids become scan-baars, scan-snoek and scan-brasem; Created goes back one minute per
            // index, so baars is newest and brasem oldest.
            Cache.SaveItems(new[] { "baars", "snoek", "brasem" }.Select((fish, i) => new Observation { Id = "scan-" + fish, FishId1 = "fish-" + fish, Score1 = 0.8, Created = DateTime.Now.AddMinutes(-i) }));

            app.Tap("i_menu");
            app.Tap("Mijn scans");
            // Two scans are selected; because BRASEM is still there afterwards, these are the
            // baars and snoek scans.
            app.Tap("] image btn_check_o");
            app.Tap("] image btn_check_o");
            Assert.Contains("Wil je 2 scan(s) verwijderen?", app.Tap("icon_bin"));
            Assert.DoesNotContain("SNOEK", app.Tap("Verwijderen"));

            app.Tap("BRASEM");
            app.Tap("Over deze vis");
            // The name is read from the view model of the Android screen on top.
            Assert.Equal("Brasem", ((FishDetailActivity)Phone.Top).ViewModel.CurrentItem.Name);
            app.Do("back");
            app.Tap("Meld het");
            app.Tap("Sluiten");

            app.Tap("Alles selecteren");
            app.Tap("icon_bin");
            // With every scan selected and deleted, both the screen and the cache are empty.
            Assert.Contains("Je hebt nog geen scans", app.Tap("Verwijderen"));
            Assert.Empty(Cache.GetItems<Observation>());
        }

        [Fact]
        public void SharedPhotoIsScannedWithThePlaceItWasTakenAt()
        {
            // The photo file is shared at start-up, so the app opens the cropper first instead of
            // the fish list.
            var photo = PhotoFile(Convert.FromHexString(PlacePhoto));
            using var app = new AppSession(share: photo);

            Assert.StartsWith("screen: CropperActivity", app.Screen);
            app.Tap("Scan vis");

            var scan = ((ResultActivity)Phone.Top).ViewModel.CurrentItem;
            // The third argument compares the coordinates to three decimal places.
            Assert.Equal(52.1, scan.Lat, 3);
            Assert.Equal(4.3, scan.Lng, 3);
            // The app let go of the shared photo.
            File.Open(photo, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
        }
    }
}
