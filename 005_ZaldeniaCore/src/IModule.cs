using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Zaldenia.Core
{
    /// <summary>
    /// A part of the framework that Modules.Load starts with the app's core assembly.
    /// </summary>
    public interface IModule
    {
        Task<bool> TryLoad(Assembly coreAssembly);
        Task<bool> TryUnload();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModuleAttribute : Attribute
    {
        public bool IsStartUpModule { get; }

        public ModuleAttribute(bool isStartUpModule)
        {
            IsStartUpModule = isStartUpModule;
        }
    }
}
