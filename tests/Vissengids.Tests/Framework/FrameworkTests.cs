/*
 * These tests cover the framework's translations, navigation by view type, the view model factory,
 * module loading, the core module's controller setup, collection and text helpers, and dialog
 * requests. The small types above the test class are the fixtures those tests find by reflection
 * or by attribute. Several tests replace static singletons or subscribe to static events. They
 * save the old values first and restore them in finally, because that state is shared with every
 * other test in the process.
 */
using System.Collections.Specialized;
using System.Reflection;
using SQLite;
using Xunit;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.BL;
using Zaldenia.Core.BL.Contracts;
using Zaldenia.Core.Commands;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.Notification;
using Zaldenia.Core.ViewModels;

namespace Vissengids.Tests.Framework
{
    /// <summary>
    /// Each value is tied to a view model through the ViewType attribute, and that is how
    /// navigation picks its target.
    /// </summary>
    public enum TestView { First, Second }

    public class TestText : IEntity, ITranslation
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string LanguageCode { get; set; }
    }

    public class TestAccount : IEntity, IAccount
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        public string DisplayName => "test";
        public bool NotificationsEnabled { get; set; }
        public string LanguageCode { get; set; }
        public bool IgnoreDeviceLanguage { get; set; }
    }

    public class TestAccountController : IAccountController
    {
        public event AccountChangedEventHandler OnAccountChanged;
        public IAccount CurrentAccount { get; set; }
        public bool IsLoggedIn => true;
        public Task Save() => Task.CompletedTask;
    }

    /// <summary>
    /// The core module test expects this generic type, closed over TestAccount, to become the
    /// account controller.
    /// </summary>
    public class AppAccountController<T> : BaseAccountController<T> where T : class, IEntity, IAccount, new() { }

    public class SettingsController : BaseController { }

    /// <summary>
    /// Every override either does nothing or returns null or an empty array, so the core module
    /// test only uses this controller's local registrations.
    /// </summary>
    public class LocalNotificationController : BaseNotificationController<LocalNotificationController>
    {
        public override string SharedAccessKey => null;
        public override string HubName => null;
        protected override void DoInit() { }
        public override Task ProcessNotification(INotification Notification) => Task.CompletedTask;
        public override Task ProcessNotificationWithDialog(INotification Notification) => Task.CompletedTask;
        public override string[] GetTags() => new string[0];
    }

    public abstract class PoliteViewModel : ViewModel
    {
        /// <summary>
        /// It is declared on the abstract base, yet the test expects the key
        /// Framework_Greeting_Hello, so the key is built from the concrete class.
        /// </summary>
        public string T_Hello { get; private set; }
    }

    public class GreetingViewModel : PoliteViewModel
    {
        /// <summary>
        /// The attribute replaces the derived key with Custom_Bye.
        /// </summary>
        [Translate("Custom_Bye")]
        public string T_Bye { get; private set; }
        /// <summary>
        /// No text exists for this property, so the test expects its key Framework_Greeting_Missing
        /// to come back as the value.
        /// </summary>
        public string T_Missing { get; private set; }
        protected override async Task Load() { }
    }

    [ViewType(TestView.First)]
    public class FirstViewModel : ViewModel
    {
        public object Received { get; private set; }
        /// <summary>
        /// The navigation test checks that the very object passed to Navigate lands here.
        /// </summary>
        protected override void SetParameter(object parameter) => Received = parameter;
        protected override async Task Load() { }
    }

    [ViewType(TestView.Second)]
    public class SecondViewModel : ViewModel
    {
        /// <summary>
        /// Turning caching off makes the factory return a new instance on every Spawn.
        /// </summary>
        public SecondViewModel() => IsCacheable = false;
        protected override async Task Load() { }
    }

    public class CountingModule : IModule
    {
        /// <summary>
        /// Static counters let the test read the counts, since Modules.Load takes only the type and
        /// the test never holds the instance.
        /// </summary>
        public static int Loads, Unloads;
        public async Task<bool> TryLoad(Assembly coreAssembly) { Loads++; return true; }
        public async Task<bool> TryUnload() { Unloads++; return true; }
    }

    public class FrameworkTests
    {
        [Fact]
        public async Task TranslationsFollowTheCurrentLanguageAndFallBackToTheKey()
        {
            // Both singletons are saved here and put back in finally.
            var wrapper = TranslationControllerWrapper.Instance;
            var account = BaseAccountControllerHolder.Instance;
            try
            {
                // An "en" row for the same key is included so the test can show the lookup picks
                // by language.
                await TranslationController<TestText>.Instance.LoadLocalTranslationsOnly(new[]
                {
                    new TestText { Key = "Framework_Greeting_Hello", Value = "Hallo", LanguageCode = "nl" },
                    new TestText { Key = "Framework_Greeting_Hello", Value = "Hello", LanguageCode = "en" },
                    new TestText { Key = "Custom_Bye", Value = "Doei", LanguageCode = "nl" },
                });
                TranslationControllerWrapper.Instance = TranslationController<TestText>.Instance;
                // The current account's LanguageCode "nl" decides which row each property gets.
                BaseAccountControllerHolder.Instance = new TestAccountController { CurrentAccount = new TestAccount { LanguageCode = "nl" } };

                var viewModel = new GreetingViewModel();

                Assert.Equal("Hallo", viewModel.T_Hello);
                Assert.Equal("Doei", viewModel.T_Bye);
                Assert.Equal("Framework_Greeting_Missing", viewModel.T_Missing);
                // Title gets the key Framework_Greeting_Title, since no row exists for it.
                Assert.Equal("Framework_Greeting_Title", viewModel.Title);
            }
            finally
            {
                TranslationControllerWrapper.Instance = wrapper;
                BaseAccountControllerHolder.Instance = account;
            }
        }

        [Fact]
        public void NavigatingByViewTypeRaisesTheViewModelWithItsParameter()
        {
            var previous = BaseNavigationController.Instance;
            NavigationEventArgs raised = null;
            NavigationEventHandler handler = (sender, e) => raised = e;
            BaseNavigationController.OnNavigationRequest += handler;
            try
            {
                var controller = new DefaultNavigationController();
                var parameter = new object();

                // The test expects the returned args to be the same object passed to
                // OnNavigationRequest handlers.
                var result = controller.Navigate(null, TestView.First, parameter);

                Assert.Same(result, raised);
                var viewModel = Assert.IsType<FirstViewModel>(raised.NavigationParameters.BaseViewModel);
                Assert.Same(parameter, viewModel.Received);
                Assert.Equal(TestView.First, raised.NavigationParameters.ViewType);
            }
            finally
            {
                BaseNavigationController.OnNavigationRequest -= handler;
                // Navigation's static Instance is restored because it is shared state.
                BaseNavigationController.Instance = previous;
            }
        }

        [Fact]
        public void FactoryReusesOnlyCacheableViewModels()
        {
            var factory = ViewModelFactory.Instance;

            Assert.Same(factory.Spawn<GreetingViewModel>(), factory.Spawn<GreetingViewModel>());
            Assert.NotSame(factory.Spawn<SecondViewModel>(), factory.Spawn<SecondViewModel>());
            // FirstViewModel keeps caching on, yet a spawn with a parameter is expected to give a
            // fresh instance each time.
            Assert.NotSame(factory.Spawn<FirstViewModel>("parameter"), factory.Spawn<FirstViewModel>("parameter"));
        }

        [Fact]
        public async Task ModulesLoadOnceAndUnload()
        {
            var assembly = typeof(FrameworkTests).Assembly;
            CountingModule.Loads = CountingModule.Unloads = 0;

            await Modules.Load(assembly, typeof(CountingModule));
            // The second Load must not call TryLoad again, so Loads stays at 1.
            await Modules.Load(assembly, typeof(CountingModule));
            Assert.Equal(1, CountingModule.Loads);
            Assert.Contains(assembly, Modules.LoadedAssemblies);

            await Modules.Unload(typeof(CountingModule));
            // After an Unload, loading again runs TryLoad once more: Loads becomes 2 and Unloads
            // 1.
            await Modules.Load(assembly, typeof(CountingModule));
            Assert.Equal(1, CountingModule.Unloads);
            Assert.Equal(2, CountingModule.Loads);
            await Modules.Unload(typeof(CountingModule));
        }

        [Fact]
        public async Task CoreModuleCreatesTheAssemblysControllersOnTheDatabase()
        {
            // All four static controllers are kept in one tuple and put back together in finally.
            var statics = (BaseAccountControllerHolder.Instance, BaseNavigationController.Instance, BaseNotificationControllerHolder.Instance, TranslationControllerWrapper.Instance);
            var translations = ZaldeniaCore.Translations;
            await Modules.Unload(typeof(Database));
            await Modules.Load(typeof(FrameworkTests).Assembly, typeof(Database));
            try
            {
                Database.ClearTable<TestAccount>();
                // Loading ZaldeniaCore against the test assembly is expected to create controllers
                // from this assembly's types.
                await ((IModule)new ZaldeniaCore()).TryLoad(typeof(FrameworkTests).Assembly);

                var accounts = Assert.IsType<AppAccountController<TestAccount>>(BaseAccountControllerHolder.Instance);
                await accounts.Save(new TestAccount { LanguageCode = "nl" });
                // The Save call is expected to write the account straight to the database.
                Assert.Equal("nl", Database.GetItems<TestAccount>().Single().LanguageCode);

                var notifications = Assert.IsType<LocalNotificationController>(BaseNotificationControllerHolder.Instance);
                notifications.RegisterLocalNotification(new RegisterNotification { Id = "a" });
                notifications.UnregisterLocalNotification(new RegisterNotification { Id = "a" });
                // Registering and then unregistering the same Id "a" is expected to leave no
                // notifications.
                Assert.Empty(notifications.GetNotifications());

                var texts = TranslationController<TestText>.Instance;
                await texts.LoadLocalTranslationsOnly(new[] { new TestText { Key = "Old", Value = "Oud", LanguageCode = "nl" } });
                // After this second load the test expects "New" to translate to "Nieuw" and
                // exactly one TestText row to be stored.
                await texts.LoadLocalTranslations(new[] { new TestText { Key = "New", Value = "Nieuw", LanguageCode = "nl" } }, true);
                Assert.Equal("Nieuw", texts.Translate("New", "nl"));
                Assert.Single(Database.GetItems<TestText>());
            }
            finally
            {
                await Modules.Unload(typeof(Database));
                (BaseAccountControllerHolder.Instance, BaseNavigationController.Instance, BaseNotificationControllerHolder.Instance, TranslationControllerWrapper.Instance) = statics;
                // Translations is written back through reflection rather than by a plain
                // assignment.
                typeof(ZaldeniaCore).GetProperty(nameof(ZaldeniaCore.Translations)).SetValue(null, translations);
            }
        }

        [Fact]
        public void CollectionsAndTextHelpersKeepTheirContent()
        {
            Assert.Empty(((IListWrapper)new ListWrapper<BaseListItem>()).ListItems);

            var collection = new ZaldeniaObservableCollection<int>(new[] { 1, 2 });
            var seen = collection.ToList();
            // A Reset event starts the list over and any other event adds its new items, so seen
            // mirrors what the events report.
            collection.CollectionChanged += (s, e) => seen = e.Action == NotifyCollectionChangedAction.Reset ? new List<int>() : seen.Concat(e.NewItems.Cast<int>()).ToList();
            collection.Reset(new[] { 3 });
            // The events from Reset([3]) must rebuild seen so that it equals the collection's
            // content, [3].
            Assert.Equal(collection, seen);

            // Each [#…#] tag is removed but the spaces on both sides stay, so "a [#x#] b" becomes
            // "a  b" with two spaces.
            Assert.Equal("a  b  c", Utils.CleanTags("a [#x#] b [#y#] c"));
        }

        [Fact]
        public void DialogRequestCarriesItsCommands()
        {
            DialogRequestEventArgs raised = null;
            DialogRequestEventHandler handler = (sender, e) => raised = e;
            DialogController.OnDialogRequest += handler;
            try
            {
                var confirmed = false;
                var ok = new ZaldeniaCommand(p => confirmed = true) { Text = "Ok" };
                var cancel = new DialogCancelCommand();

                DialogController.RaiseDialog("Title", "Body", ok, cancel);

                // Passing an ok command and a cancel command is expected to give an
                // OkCancelDialog.
                Assert.Equal(DialogType.OkCancelDialog, raised.Type);
                Assert.Equal(new ZaldeniaCommand[] { ok, cancel }, raised.ButtonCommands);
                // Executing the first button runs the lambda given to ZaldeniaCommand, which sets
                // confirmed.
                raised.ButtonCommands[0].Execute();
                Assert.True(confirmed);
            }
            finally
            {
                DialogController.OnDialogRequest -= handler;
            }
        }
    }
}
