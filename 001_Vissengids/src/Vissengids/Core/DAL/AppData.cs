/*
 * Supplies two shared services: a splash view model and an IExternalFileSaver. The splash model is
 * reused from the last navigation when there is one, and otherwise spawned for the given language.
 * The file saver is created from a concrete implementing type found by scanning this assembly.
 */
using System;
using System.Linq;
using System.Reflection;
using Zaldenia.Core.Controllers;
using Zaldenia.Core.ViewModels;
using Vissengids.Core.BL.Contracts;
using Vissengids.Core.ViewModels.Common;

namespace Vissengids.Core.DAL
{
    public static class AppData
    {
        public static SplashViewModel GetSplashViewModel(string languageCode)
        {
            if (BaseNavigationController.Instance?.LastNavigationResult?.NavigationParameters?.BaseViewModel is SplashViewModel vm) {
                return vm;
            }
            return ViewModelFactory.Instance.Spawn<SplashViewModel>(languageCode);
        }

        public static IExternalFileSaver GetExternalFileSaver()
        {
            var assembly = typeof(AppData).Assembly;

            var implementation = assembly.DefinedTypes.FirstOrDefault(
                i => !i.IsAbstract && i.ImplementedInterfaces.Any(d => d == typeof(IExternalFileSaver)));

            if (implementation == null)
            {
                throw new NotImplementedException("Implement IExternalFileSaver");
            }

            // Activator.CreateInstance needs a parameterless constructor on the type that was
            // found.
            return Activator.CreateInstance(implementation) as IExternalFileSaver;
        }
    }
}
