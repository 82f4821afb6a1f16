using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Zaldenia.Core.Common.Contracts;
using Zaldenia.Core.DL.Contracts;

namespace Zaldenia.Core
{
    /// <summary>
    /// Registry of the loaded modules and of what they share: the database, its cache and the
    /// debug log.
    /// </summary>
    public static class Modules
    {
        static readonly Dictionary<Type, IModule> _loaded = new Dictionary<Type, IModule>();
        static readonly List<Assembly> _assemblies = new List<Assembly>();

        public static IDatabase Database { get; set; }
        public static bool HasDatabase => Database != null;
        public static ICache DataCache { get; set; }
        public static IDebug Debug { get; set; } = new Common.Debug();
        public static bool IsDebug { get; set; }

        public static IEnumerable<Assembly> LoadedAssemblies => _assemblies.ToArray();

        /// <summary>
        /// Creates and starts each module type that is not loaded yet, and remembers the core
        /// assembly and the module's own assembly.
        /// </summary>
        public static async Task Load(Assembly coreAssembly, params Type[] moduleTypes)
        {
            AddAssembly(coreAssembly);
            foreach (var moduleType in moduleTypes)
            {
                if (_loaded.ContainsKey(moduleType))
                {
                    continue;
                }

                AddAssembly(moduleType.GetTypeInfo().Assembly);
                var module = (IModule)Activator.CreateInstance(moduleType);
                if (await module.TryLoad(coreAssembly))
                {
                    _loaded[moduleType] = module;
                }
            }
        }

        public static async Task Unload(Type moduleType)
        {
            if (_loaded.TryGetValue(moduleType, out var module) && await module.TryUnload())
            {
                _loaded.Remove(moduleType);
            }
        }

        static void AddAssembly(Assembly assembly)
        {
            if (assembly != null && !_assemblies.Contains(assembly))
            {
                _assemblies.Add(assembly);
            }
        }
    }
}
