/*
 * Base class for a splash screen that loads modules, sets the language and translations, loads
 * data and then navigates. Load first loads modules and copies the chosen language code onto the
 * current account unless that account ignores the device language. It then lets subclasses load
 * their own modules and starts loading translations while data loading and PreNavigate run. It
 * waits for the translations before calling DoNavigate.
 */
namespace Zaldenia.Core.ViewModels
{
    using BL.Contracts;
    using Common;
    using Controllers;
    using System.Reflection;
    using System.Threading.Tasks;
    using Contracts;

    public abstract class SplashViewModel<Translation> : ViewModel, ISplashViewModel
        where Translation : class, IEntity, ITranslation, new()
    {
        public virtual string TranslationFileName
        {
            get { return "Translates.Json"; }
        }

        public virtual string DefaultLanguageCode
        {
            get { return "en-EN"; }
        }


        public virtual string LanguageCode
        {
            get; protected set;
        }

        protected abstract void DoNavigate();

        protected SplashViewModel()
        {
            SupportsLoading = false;
            // Not cacheable, so the factory builds a fresh splash view model every time one is
            // spawned.
            IsCacheable = false;
        }

        protected virtual async Task LoadModules(Assembly assembly) { }

        protected override void SetParameter(object Parameter)
        {
            var param = Parameter as string;

            // A string parameter becomes the language code; anything else, including null, falls
            // back to DefaultLanguageCode.
            if (param != null)
            {
                LanguageCode = param;
                return;
            }

            LanguageCode = DefaultLanguageCode;
        }

        protected virtual Assembly GetCoreAssembly()
        {
            return GetType().GetTypeInfo().Assembly;
        }

        protected override async Task Load()
        {
            var coreAssembly = GetCoreAssembly();

            await Modules.Load(coreAssembly, typeof(ZaldeniaCore));

            if (BaseAccountControllerHolder.Instance?.CurrentAccount != null && !BaseAccountControllerHolder.Instance.CurrentAccount.IgnoreDeviceLanguage)
            {
                BaseAccountControllerHolder.Instance.CurrentAccount.LanguageCode = LanguageCode;
            }

            await LoadModules(coreAssembly);

            // This is started without being awaited, so translation loading overlaps DoLoadData
            // and PreNavigate; it is awaited before navigation so that DoNavigate sees the loaded
            // translations.
            var translateTask = DoLoadTranslations();

            await DoLoadData();

            await PreNavigate();

            await translateTask;

            DoNavigate();
        }

        protected virtual async Task DoLoadData() { }

        protected virtual async Task DoLoadTranslations()
        {
            // A controller that is already initialized is only reset, not reloaded from the local
            // file.
            if (TranslationController<Translation>.Instance.IsInitialized)
                TranslationController<Translation>.Instance.Reset();

            else
                await TranslationController<Translation>.Instance.LoadLocalTranslations(TranslationFileName);
        }

        protected virtual async Task PreNavigate() { }
    }
}
