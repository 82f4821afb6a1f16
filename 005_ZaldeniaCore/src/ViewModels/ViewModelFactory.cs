/*
 * Process-wide factory that creates view models or returns cached ones keyed by the type's full
 * name. A new view model gets its navigation source, its parameter, its commands and a reload, and
 * is cached if it is cacheable. A cached one is returned marked Recycled and does not receive the
 * new parameter.
 */
namespace Zaldenia.Core.ViewModels
{
    using Common;
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using Zaldenia.Core.Controllers;
    using MoreLinq;

    public class ViewModelFactory
    {
        public ConcurrentDictionary<string, ViewModel> ViewModelCache { get; private set; }

        protected ViewModelFactory()
        {
            ClearCache();
        }

        public static readonly ViewModelFactory Instance = new ViewModelFactory();

        public virtual T Spawn<T>(object parameter = null,
            NavigationSourceType sourceType = NavigationSourceType.Default)
            where T : ViewModel, new()
        {
            var start = DateTime.Now;

            var result = default(T);

            ViewModel viewModel = null;

            if (!ViewModelCache.TryGetValue(typeof(T).FullName, out viewModel))
            {
                result = new T();

                // Splash navigation turns off loading support before the parameter is set and the
                // view model is reloaded.
                if (sourceType == NavigationSourceType.Splash)
                    result.SupportsLoading = false;

                result.NavigationSourceType = sourceType;

                result.InternalSetParameter(parameter);

                result.CreateCommands();

                result.ReloadViewModel();

                result.State = ViewmodelState.New;

                if (result.IsCacheable)
                    ViewModelCache.TryAdd(typeof(T).FullName, result);
            }
            else
            {
                result = viewModel as T;
                result.State = ViewmodelState.Recycled;
            }

            Common.Debug.WriteLine(string.Format("[{0}] Viewmodel {{0}} took {{1}} milliseconds to spawn.", nameof(ViewModelFactory)),
                result?.ToString(),
                DateTime.Now.Subtract(start).TotalMilliseconds);

            return result;
        }

        public virtual void ClearCache()
        {
            // Disposes every cached view model before replacing the dictionary; on the first call,
            // from the constructor, the cache is still null, so nothing is disposed.
            ViewModelCache?.Select(i => i.Value)?.ForEach(i => i.Dispose());
            ViewModelCache = new ConcurrentDictionary<string, ViewModel>();
        }
    }
}
