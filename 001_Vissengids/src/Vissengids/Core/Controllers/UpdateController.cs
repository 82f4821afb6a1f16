/*
 * Synchronises local fish and species data with the backend. Update fetches fish changed since the
 * account's LastUpdate. Only when that returns at least one fish does it replace the matching
 * cached records, invalidate their cached images and reload the full species list. LastUpdate is
 * advanced and saved before the cache is written, and it is the starting date for the next
 * incremental fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldenia.Core.DL;
using Vissengids.Core.SAL;

namespace Vissengids.Core.Controllers
{
    public class UpdateController
    {
        public static readonly UpdateController Instance = new UpdateController();
        
        /// <summary>
        /// This reads through to the account singleton on every access, so AccountController.Init
        /// must have run before Update.
        /// </summary>
        public BL.Account Account => AccountController.Instance.CurrentAccount;
        
        UpdateController()
        {
        }
        
        public async Task Update()
        {
            var hasFishes = await UpdateFish();
            if (hasFishes)
            {
                await UpdateSpecies();
            }
        }

        async Task<bool> UpdateFish()
        {
            // GetFish catches its own errors and returns an empty array. A failed request
            // therefore looks the same as no changes: it returns false and leaves LastUpdate
            // untouched.
            var fish = await ApiParser.Instance.GetFish(Account.LastUpdate);
            if (fish.Any())
            {
                var lastUpdated = Account.LastUpdate;
                
                // The previous value is kept in lastUpdated before being overwritten, because the
                // image cleanup below checks whether any earlier sync happened.
                Account.LastUpdate = DateTime.Now;
                Account.Save();

                //Only select fishes that exist in the downloaded fish collection.
                //A deactivated fish will not appear in this collection.
                string[] fishIds = fish.Select(i => i.Id).ToArray();
                // These are the cached records whose ids appear in the download. Deleting them
                // before SaveItems replaces each changed fish with its fresh version.
                var fishesToDelete =
                    Cache.GetItems<BL.Fish>().Where(i => fishIds.Contains(i.Id)).ToArray();
                
                //Cleanup cached images of inactivated fishes
                //Always cleanup at app initialization
                if (lastUpdated.Date != DateTime.MinValue.Date)
                {
                    await DeleteImages(fishesToDelete);
                }

                Cache.DeleteItems<BL.Fish>(fishesToDelete);
                Cache.SaveItems<BL.Fish>(fish);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Queues one FFImageLoading cache invalidation for each set image flag (images 1, 2, 5 and
        /// 6) across all given fishes and awaits them together. A null or empty array completes at
        /// once.
        /// </summary>
        Task DeleteImages(BL.Fish[] fishes)
        {
            if (fishes == null || !fishes.Any())
            {
                return Task.CompletedTask;
            }
            
            var tasks = new List<Task>();
            
            foreach (var fish in fishes)
            {
                if(fish.HasImage1)
                    tasks.Add(FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(fish.Image1, FFImageLoading.Cache.CacheType.All, true));
                
                if(fish.HasImage2)
                    tasks.Add(FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(fish.Image2, FFImageLoading.Cache.CacheType.All, true));
                
                if(fish.HasImage5)
                    tasks.Add(FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(fish.Image5, FFImageLoading.Cache.CacheType.All, true));
                
                if(fish.HasImage6)
                    tasks.Add(FFImageLoading.ImageService.Instance.InvalidateCacheEntryAsync(fish.Image6, FFImageLoading.Cache.CacheType.All, true));
                
            }

            return Task.WhenAll(tasks);
        }
        
        /// <summary>
        /// The table is cleared through Database but refilled through Cache, and only when the API
        /// returned at least one species. Because GetSpecies returns an empty array on failure, a
        /// failed fetch keeps the old list.
        /// </summary>
        async Task UpdateSpecies()
        {
            var species = await ApiParser.Instance.GetSpecies();
            if (species.Any())
            {
                Database.ClearTable<BL.Species>();
                Cache.SaveItems<BL.Species>(species);
            }

        }
    }
}
