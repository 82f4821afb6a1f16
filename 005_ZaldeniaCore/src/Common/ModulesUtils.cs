/*
 * Loads the assembly by its full name and takes the first manifest resource whose name equals
 * resourceName or ends with it after a dot. It returns the resource's bytes, or its text read as
 * UTF-8.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// Reads a resource embedded in an assembly by the end of its name; null when it is absent.
    /// </summary>
    public static class ModulesUtils
    {
        public static string GetEmbeddedResource(string resourceName, string assemblyFullName)
        {
            var bytes = GetEmbeddedResourceToByte(resourceName, assemblyFullName);
            return bytes == null ? null : new StreamReader(new MemoryStream(bytes), Encoding.UTF8).ReadToEnd();
        }

        public static byte[] GetEmbeddedResourceToByte(string resourceName, string assemblyFullName)
        {
            var assembly = Assembly.Load(new AssemblyName(assemblyFullName));
            // The dot keeps partial names from matching. Example: "a.json" matches
            // "App.Data.a.json" but not "App.Data.xa.json"; when several names match, the first
            // one listed wins.
            var name = assembly.GetManifestResourceNames().FirstOrDefault(i => i == resourceName || i.EndsWith("." + resourceName));
            if (name == null)
            {
                return null;
            }

            using (var stream = assembly.GetManifestResourceStream(name))
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
