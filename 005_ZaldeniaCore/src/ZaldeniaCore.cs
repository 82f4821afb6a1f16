/*
 * Core module that, when loaded, scans the given assembly by reflection to find configuration and
 * to create the account, navigation, translation and notification controllers. TryLoad runs these
 * steps in a fixed order and returns true once they finish. Failures in the controller steps are
 * logged or swallowed rather than thrown. Controllers are created through their parameterless
 * constructors, and the static Configuration and Translations properties hold what was found.
 */
namespace Zaldenia.Core
{
    using Attributes;
    using Controllers;
    using DL.Contracts;
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;

    [Module(isStartUpModule: false)]
    public class ZaldeniaCore : IModule
    {
        internal static void Log(string input)
        {
            Common.Debug.WriteLine(input);
        }

        public static CoreConfigurationAttribute Configuration { get; private set; }

        public static bool HasConfiguration
        {
            get { return Configuration != null; }
        }

        public static ITranslationController Translations { get; private set; }

        public static ICache Cache
        {
            get { return Modules.DataCache; }
        }

        private void GetConfiguration(Assembly coreAssembly)
        {
            // Takes the attribute from the first defined type that carries one; the result is null
            // if no type has it, which HasConfiguration reports as false.
            Configuration = coreAssembly.DefinedTypes.Select(i => i.GetCustomAttribute<CoreConfigurationAttribute>())
                .FirstOrDefault(i => i != null);
        }

        private void GetAccountController(Assembly coreAssembly)
        {
            try
            {
                // Looks for an open generic type deriving from BaseAccountController<>, which is
                // then closed over the first type that implements IAccount.
                var accountControllerType = coreAssembly.DefinedTypes.FirstOrDefault(i => i.IsGenericTypeDefinition && i.BaseType?.IsGenericType == true && i.BaseType.GetGenericTypeDefinition() == typeof(BaseAccountController<>));

                if (accountControllerType == null) return;

                var account = coreAssembly.DefinedTypes.FirstOrDefault(i => i.ImplementedInterfaces.Any(a => a == typeof(IAccount)));

                // If no IAccount type exists, MakeGenericType receives a null argument and throws;
                // the catch below logs the exception.
                var tAccount = accountControllerType.MakeGenericType(account?.AsType()).GetTypeInfo();

                if (tAccount == null) return;

                var constructor = tAccount.DeclaredConstructors.FirstOrDefault(i => !i.GetParameters().Any());

                // The created instance is not kept here; the constructor is invoked only for what
                // it does on construction.
                constructor?.Invoke(new object[0]);
            }
            catch (Exception e)
            {
                ZaldeniaCore.Log(string.Format("[{0}] -> Could not load translationController {1}", nameof(ZaldeniaCore), e));
            }
        }

        private void GetTranslationController(Assembly coreAssembly)
        {
            try
            {
                // Types from already loaded module assemblies come before those of the core
                // assembly, so a translation type in a module is picked first.
                var translationType =
                    Modules.LoadedAssemblies.SelectMany(i => i.DefinedTypes)
                        .Concat(coreAssembly.DefinedTypes)
                        .ToArray()
                        .FirstOrDefault(i => i.ImplementedInterfaces.Any(q => q == typeof(BL.Contracts.ITranslation)))?
                        .AsType();

                if (translationType == null)
                {
                    ZaldeniaCore.Log(string.Format("[ZaldeniaCore] -> Could not load translationController, Translate Type not found"));
                    return;
                }


                var translationController = typeof(TranslationController<>).MakeGenericType(translationType).GetTypeInfo();

                // Reads the closed controller's static Instance field; Translations stays null if
                // there is no such field or its value isn't an ITranslationController.
                Translations = translationController.DeclaredFields.FirstOrDefault(i => i.IsStatic && i.Name == "Instance")?.GetValue(null) as ITranslationController;

            }
            catch (Exception e)
            {
                ZaldeniaCore.Log(string.Format("[{0}] -> Could not load translationController {1}", nameof(ZaldeniaCore), e));
            }
        }

        private void CreateNavigationController(Assembly coreAssembly)
        {
            try
            {
                // When a subclass is found, the method returns even if it has no parameterless
                // constructor; only a missing subclass or an exception leads to the default
                // controller below.
                var navigationController = coreAssembly.DefinedTypes.FirstOrDefault(i => i.IsSubclassOf(typeof(BaseNavigationController)));

                if (navigationController != null)
                {
                    var constructor = navigationController.DeclaredConstructors.FirstOrDefault(i => !i.GetParameters().Any());

                    constructor?.Invoke(new object[0]);

                    return;
                }
            }
            catch (Exception) { }

            ZaldeniaCore.Log(string.Format("[{0}] -> Creating an instance of {1}", nameof(ZaldeniaCore), nameof(DefaultNavigationController)));

            new DefaultNavigationController();
        }


        private void GetNotificationController(Assembly coreAssembly)
        {
            try
            {
                var notificationController =
                    coreAssembly.DefinedTypes.Where(i => i.IsSubclassOf(typeof(BaseController)))
                        .ToArray()
                        .FirstOrDefault(i => i.BaseType.IsGenericType && i.BaseType.GetGenericTypeDefinition() == typeof(BaseNotificationController<>));

                if (notificationController == null) return;

                var constructor = notificationController.DeclaredConstructors.FirstOrDefault(i => !i.GetParameters().Any());

                constructor?.Invoke(new object[0]);
            }
            catch (Exception e)
            {
                ZaldeniaCore.Log(string.Format("[{0}] -> Could not load notificationController {1}", nameof(ZaldeniaCore), e));
            }
        }

        async Task<bool> IModule.TryLoad(Assembly coreAssembly)
        {
            GetConfiguration(coreAssembly);

            // Every step after GetConfiguration catches its own exceptions, so a failed controller
            // lookup does not stop the later ones.
            GetAccountController(coreAssembly);

            CreateNavigationController(coreAssembly);

            GetTranslationController(coreAssembly);

            GetNotificationController(coreAssembly);

            return true;
        }

        async Task<bool> IModule.TryUnload()
        {
            // Unloading does nothing and reports success.
            return true;
        }
    }
}
