/*
 * Tests the app's core without a phone. CoreApp.StartAsync runs the splash once and returns the
 * fish list's view model; view model commands then raise screens, dialogs and requests.
 * CoreApp.Next takes the oldest raised object of the wanted type, waiting for its load. Because
 * StartAsync hands back the same cached list, a test can see filters, flags or cached scans left
 * by earlier ones, which is why tests set the fish type, terms flag and scans they need. The
 * API-down test changes the API setting and restarts, then puts both back in finally so later
 * tests get a working core.
 */
using Xunit;
using Zaldenia.Core;
using Zaldenia.Core.BL;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Vissengids.Core;
using Vissengids.Core.BL;
using Vissengids.Core.BL.Helpers;
using Vissengids.Core.Controllers;
using Vissengids.Core.ViewModels.Fishes;
using Vissengids.Core.ViewModels.Identification;
using Vissengids.Core.ViewModels.Main;
using Vissengids.Core.ViewModels.Observations;
using Vissengids.Core.ViewModels.Observations.Photo;
using FishDetail = Vissengids.Core.ViewModels.Fishes.DetailViewModel;
using ScanDetail = Vissengids.Core.ViewModels.Observations.DetailViewModel;

namespace Vissengids.Tests.Core
{
    public class CoreJobTests
    {
        /// <summary>
        /// Items holds ListWrapper&lt;Fish&gt; groups; the names come out group by group, in the
        /// order of the fish within each group.
        /// </summary>
        static string[] Names(MainViewModel main) =>
            main.Items.Cast<ListWrapper<Fish>>().SelectMany(i => i.ListItems).Select(i => i.Name).ToArray();

        [Fact]
        public async Task StartUpLoadsTheSeedAndTheApiAndOpensTheFishList()
        {
            // The first call in the run does the full start-up; later calls return the cached
            // list.
            var main = await CoreApp.StartAsync();

            // A LastUpdate other than MinValue shows that the start-up data load recorded its
            // time.
            Assert.NotEqual(DateTime.MinValue, AccountController.Instance.CurrentAccount.LastUpdate);
            Assert.Equal("nl", AccountController.Instance.CurrentAccount.LanguageCode);
            Assert.Equal("ZOETWATER", main.T_FreshWater);
            Assert.Contains("Snoek", Names(main));
        }

        [Fact]
        public async Task FishListFiltersSortsAndSearches()
        {
            var main = await CoreApp.StartAsync();

            main.C_SetFishType.Execute(FishType.SaltWater);
            // Only salt-water fish remain, in A-Z order.
            Assert.Equal(new[] { "Bot", "Kabeljauw", "Schol" }, Names(main));

            main.C_SetFishType.Execute(FishType.FreshWater);
            main.C_SetSortMode.Execute(SortType.Family);
            // Sorting by family turns the group titles into family names.
            Assert.Equal(new[] { "Baarzen", "Karperachtigen", "Platvissen", "Snoeken" }, main.Items.Cast<ListWrapper<Fish>>().Select(i => i.Title));

            main.C_SetSortMode.Execute(SortType.Abc);
            // "esox" matches only Snoek, whose Latin name is Esox lucius.
            main.C_UpdateSearchQuery.Execute("esox");
            Assert.Equal(new[] { "Snoek" }, Names(main));
            main.C_UpdateSearchQuery.Execute("walvis");
            // With no match the list has no groups at all, not empty ones.
            Assert.Empty(main.Items);
            main.C_UpdateSearchQuery.Execute(null);
            // A null query clears the search, and the first A-Z group is titled "B".
            Assert.Equal("B", main.Items.Cast<ListWrapper<Fish>>().First().Title);
        }

        [Fact]
        public async Task FishDetailAndLegislationShowTheFish()
        {
            var main = await CoreApp.StartAsync();
            // Taken from the cache so that Assert.Same can check the legislation screen gets this
            // very object.
            var snoek = Cache.GetItems<Fish>().Single(i => i.Name == "Snoek");

            main.C_ItemTapped.Execute(snoek);
            var detail = await CoreApp.Next<FishDetail>();
            Assert.Equal("SNOEK", detail.Title);
            Assert.Contains(snoek.Description1, detail.RecognitionHtml);
            Assert.Equal("LENGTE", detail.T_FishLength);

            detail.C_OpenLegislation.Execute();
            var legislation = await CoreApp.Next<LegislationViewModel>();
            Assert.Same(snoek, legislation.CurrentItem);
            Assert.Equal("VISSERIJWET", legislation.T_FisheryTitle);
            Assert.Contains("Visserijwet", legislation.FisheryHtml);

            // Previous and next go through the guide's fish from A to Z.
            detail.C_Prev.Execute();
            // Schol comes before Snoek from A to Z, so Prev from SNOEK opens SCHOL and Next from
            // there opens SNOEK again.
            var schol = await CoreApp.Next<FishDetail>();
            Assert.Equal("SCHOL", schol.Title);
            schol.C_Next.Execute();
            Assert.Equal("SNOEK", (await CoreApp.Next<FishDetail>()).Title);
        }

        [Fact]
        public async Task QuestionTreeLeadsToAFish()
        {
            var main = await CoreApp.StartAsync();

            main.C_OpenIdentification.Execute();
            var roots = await CoreApp.Next<QuestionViewModel>();
            // The second root question is the salt-water one.
            Assert.Equal(Constants.SaltWaterQuestionId, roots.Question2.Id);

            roots.C_QuestionTapped.Execute(roots.Question2);
            var salt = await CoreApp.Next<QuestionViewModel>();
            salt.C_QuestionTapped.Execute(salt.Question2);
            var round = await CoreApp.Next<QuestionViewModel>();
            // After two taps on Question2 the node has only Question1, and tapping it opens
            // KABELJAUW.
            Assert.False(round.HasQuestion2);

            round.C_QuestionTapped.Execute(round.Question1);
            var detail = await CoreApp.Next<FishDetail>();
            Assert.Equal("KABELJAUW", detail.Title);
        }

        [Fact]
        public async Task ScanAcceptsTheTermsAndShowsTheMatchesWithTheirScores()
        {
            var main = await CoreApp.StartAsync();
            // Set in memory only, so this scan starts at the terms screen.
            AccountController.Instance.CurrentAccount.AcceptedTerms = false;

            main.C_OpenFileObservation.Execute();
            var terms = await CoreApp.Next<AcceptTermsViewModel>();
            // Continue cannot run until the terms are toggled.
            Assert.False(terms.C_Continue.CanExecute(null));
            terms.C_ToggleTermsAccepted.Execute();
            terms.C_Continue.Execute();
            Assert.True(AccountController.Instance.CurrentAccount.AcceptedTerms);
            var permission = await CoreApp.Next<RequestPermissionEventArgs>();
            // The permission request combines the file-system-write and camera flags.
            Assert.Equal(PermissionType.FileSystemWrite | PermissionType.Camera, permission.PermissionTypes);

            // ScanAsync opens the scan again; with the terms now accepted it goes straight to a
            // new permission request, which it answers itself.
            var loader = await CoreApp.ScanAsync(main, CoreApp.Photo(confident: true), new Location(52.1, 4.3));
            var result = await CoreApp.Next<ResultViewModel>();

            Assert.True(result.PositiveObservation);
            Assert.Null(result.DisplayScore);
            Assert.Equal(3, result.Items.Count);
            Assert.Equal(new[] { ScoreType.Positive, ScoreType.Neutral, ScoreType.Negative }, result.Items.Select(i => i.ScoreType));
            // The scores must already be sorted from highest to lowest.
            Assert.Equal(result.Items.Select(i => i.Score).OrderByDescending(i => i), result.Items.Select(i => i.Score));
            Assert.All(result.Items, i => Assert.NotNull(i.Fish));
            // Reading the scan back from the cache by its id shows that the location passed to
            // ScanAsync was stored.
            Assert.Equal(52.1, Cache.GetItems<Observation>().Single(i => i.Id == result.CurrentItem.Id).Lat);

            var uncertain = await CoreApp.ScanAsync(main, CoreApp.Photo(confident: false));
            var unsure = await CoreApp.Next<ResultViewModel>();
            Assert.False(unsure.PositiveObservation);
            Assert.Equal("Zekerheid: < 40%", unsure.DisplayScore);
            // A photo scored without confidence gives a certainty text and an uncertain title
            // instead of a positive result.
            Assert.Equal("Onzeker", unsure.CurrentItem.ListDisplayTitle);

            unsure.C_ItemTapped.Execute(unsure.Items[0]);
            Assert.Same(unsure.Items[0].Fish, (await CoreApp.Next<FishDetail>()).CurrentItem);
        }

        [Fact]
        public async Task ResultIsReportedAsWrong()
        {
            var main = await CoreApp.StartAsync();
            AccountController.Instance.CurrentAccount.AcceptedTerms = true;
            // skip 1 takes the second confident photo.
            await CoreApp.ScanAsync(main, CoreApp.Photo(confident: true, skip: 1));
            var result = await CoreApp.Next<ResultViewModel>();

            result.C_ReportObservation.Execute();
            var dialog = await CoreApp.Next<DialogRequestEventArgs>();

            Assert.Equal("Bedankt voor je melding.", dialog.Body);
            // The first button of the thanks dialog sends a back request to the Main view type.
            dialog.ButtonCommands[0].Execute();
            var back = await CoreApp.Next<BackRequestEventArgs>();
            Assert.Equal(ViewType.Main, back.ViewType);
        }

        [Fact]
        public async Task MyScansDeletesTheSelectedScans()
        {
            var main = await CoreApp.StartAsync();
            Cache.DeleteItems(Cache.GetItems<Observation>());
            // Three scans with the same fish and score differ only by id.
            var scans = new[] { "a", "b", "c" }.Select(i => new Observation { Id = "scan-" + i, FishId1 = "fish-baars", Score1 = 0.8, Created = DateTime.Now }).ToArray();
            Cache.SaveItems(scans);

            main.C_MenuItemTapped.Execute(main.MenuItems.Single(i => i.ViewType == ViewType.ObservationList));
            var list = await CoreApp.Next<ListViewModel>();
            Assert.Equal(3, list.Items.Count);
            // Delete cannot run while nothing is selected.
            Assert.False(list.C_Delete.CanExecute(null));

            // These calls only select the first two items; nothing is deleted until the dialog's
            // first button is run.
            list.C_DeleteObservation.Execute(list.Items[0]);
            list.C_DeleteObservation.Execute(list.Items[1]);
            list.C_Delete.Execute();
            var dialog = await CoreApp.Next<DialogRequestEventArgs>();
            Assert.Equal("Wil je 2 scan(s) verwijderen?", dialog.Body);
            dialog.ButtonCommands[0].Execute();

            Assert.Single(list.Items);
            // The cache keeps exactly the one scan the list still shows.
            Assert.Equal(new[] { list.Items[0].Id }, Cache.GetItems<Observation>().Select(i => i.Id));

            list.C_ItemTapped.Execute(list.Items[0]);
            var detail = await CoreApp.Next<ScanDetail>();
            // The scan's title comes from fish-baars.
            Assert.Equal("BAARS", detail.DisplayTitle);
            detail.C_About.Execute();
            Assert.Equal("BAARS", (await CoreApp.Next<FishDetail>()).Title);

            // Selecting all and confirming deletes every remaining scan from the cache.
            list.C_ToggleDeleteAll.Execute();
            list.C_Delete.Execute();
            (await CoreApp.Next<DialogRequestEventArgs>()).ButtonCommands[0].Execute();
            Assert.Empty(Cache.GetItems<Observation>());
        }

        [Fact]
        public async Task WithTheApiDownTheFishStayAndTheScanFails()
        {
            await CoreApp.StartAsync();
            try
            {
                Environment.SetEnvironmentVariable("VISSENGIDS_API_URL", "http://127.0.0.1:1/");
                // restart skips the cached list, so the splash runs again with the changed
                // setting.
                var main = await CoreApp.StartAsync(restart: true);
                // The fish are still there although the API cannot be reached.
                Assert.Contains("Snoek", Names(main));

                AccountController.Instance.CurrentAccount.AcceptedTerms = true;
                await CoreApp.ScanAsync(main, CoreApp.Photo(confident: true));
                var dialog = await CoreApp.Next<DialogRequestEventArgs>();

                Assert.Equal("Het scannen is niet gelukt. Probeer het later opnieuw.", dialog.Body);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VISSENGIDS_API_URL", CoreApp.ApiUrl);
                await CoreApp.StartAsync(restart: true);
            }
        }
    }
}
