/*
 * Startup screen of the app. It prepares the database, loads modules and embedded translations,
 * syncs account and fish data, picks the account language and then navigates to the main view.
 * After the fish update, image prefetching starts without being awaited. A semaphore lets only one
 * image download run at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Cache;
using Zaldenia.Core;
using Zaldenia.Core.Attributes;
using Zaldenia.Core.Common;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.DL;
using Zaldenia.Core.ViewModels;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Vissengids.Core.BL;
using Vissengids.Core.Controllers;
using Vissengids.Core.DL;

namespace Vissengids.Core.ViewModels.Common
{
    [ViewType(ViewType.Splash)]
    [DatabaseConfiguration(Constants.DatabaseName,false)]

    public class SplashViewModel : Zaldenia.Core.ViewModels.SplashViewModel<Translation>
    {
        /// <summary>
        /// Observation check, migration and initial database creation are awaited in sequence
        /// before the core modules are loaded.
        /// </summary>
        protected override async Task LoadModules(Assembly assembly)
        {            
            
            await DatabaseHelper.CheckObservations();
            await DatabaseHelper.MigrateDatabase();
            await DatabaseHelper.CreateInitialDatabase(false);
            
            await Zaldenia.Core.Modules.Load(assembly, new[] {typeof(ZaldeniaCore),typeof(Zaldenia.Core.DL.Database)});
        }

        /// <summary>
        /// The account is initialised before Update because UpdateController reads
        /// CurrentAccount.LastUpdate. Any exception is swallowed here, so a failed sync is not
        /// passed to the caller.
        /// </summary>
        protected override  async Task DoLoadData()
        {
            try
            {
                
                AccountController.Instance.Init();
            
                await UpdateController.Instance.Update();

                // Not awaited, so prefetching keeps running in the background while the splash
                // proceeds.
                Task.Run(UpdateImages);
            
            }
            catch (Exception e)
            {
                return;
            }

        }

        /// <summary>
        /// Initial and maximum count are both 1, so DownloadImage calls run one after another even
        /// though UpdateImages starts them all at once.
        /// </summary>
        readonly SemaphoreSlim SemaphoreSlim = new SemaphoreSlim(1,1);
        protected async Task UpdateImages()
        {
            // Nothing is prefetched without connectivity. Only fishes with HasImage1 get their
            // DisplayImage1Url downloaded.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
                return;
            IEnumerable<BL.Fish> fishList = Cache.GetItems<BL.Fish>();
            
            foreach (var fish in fishList)
            {
                if(fish.HasImage1)
                    DownloadImage(fish.DisplayImage1Url);
                
            }
        }

        async Task DownloadImage(string url)
        {
            await SemaphoreSlim.WaitAsync();

            try
            {
                
                // DownloadOnlyAsync puts the image in FFImageLoading's cache with a 180-day
                // lifetime, without showing it.
                await ImageService.Instance.LoadUrl(url, TimeSpan.FromDays(180)).DownloadOnlyAsync();
                    
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                // The release sits in finally, so a failed download still lets the next queued one
                // start.
                SemaphoreSlim.Release();
            }
        }

        /// <summary>
        /// Translations come only from the embedded resource named by TranslationFileName. It is
        /// parsed as a ListResponse and loaded locally.
        /// </summary>
        protected override async Task DoLoadTranslations()
        {
            var langList = JsonConvert.DeserializeObject<Zaldenia.Core.SAL.BL.ListResponse<Translation>>(
                    ModulesUtils.GetEmbeddedResource(TranslationFileName, this.GetType().Assembly.FullName));

            await TranslationController<Translation>.Instance.LoadLocalTranslationsOnly(langList.List);
        }

        protected override async Task PreNavigate()
        {
            // Picks the first language whose code contains the LanguageCode case-insensitively,
            // e.g. a code of nl-NL matches nl. Without a match it falls back to the first cached
            // language.
            var language = Zaldenia.Core.DL.Cache.GetItems<Language>().FirstOrDefault(i => i.Code.ToLower().Contains(LanguageCode.ToLower())) ?? Zaldenia.Core.DL.Cache.GetItems<Language>().FirstOrDefault();
    
            AccountController.Instance.CurrentAccount.LanguageCode = language.Id;
                
            await AccountController.Instance.Save();
        }

        protected override void DoNavigate()
        {
            Navigate(ViewType.Main);
        }
    }
}
