/*
 * Builds the database file path by joining PCLStorage's local storage folder with a file name from
 * the first DatabaseConfigurationAttribute on any type in the assembly, else database.db3.
 */
using Zaldenia.Core.Attributes;
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Zaldenia.Core.DL
{
    public static class DatabasePlatform
    {
        public static string GetPath(Assembly assembly) => PlatformPath(assembly);

        /// <summary>
        /// Rescans on every call; types with no attributes are skipped, and the first type carrying
        /// the configuration, in DefinedTypes order, wins.
        /// </summary>
        public static DatabaseConfigurationAttribute GetDatabaseConfiguration(Assembly assembly) =>
            assembly
                .DefinedTypes
                .Where(i => i.CustomAttributes.Any())
                .Select(i =>
                    i.GetCustomAttribute(typeof(DatabaseConfigurationAttribute)))
                .FirstOrDefault(i => i != null) as DatabaseConfigurationAttribute;

        public static string GetDatabaseName(Assembly assembly) =>
            GetDatabaseConfiguration(assembly)?.DatabaseName ?? "database.db3";

        static string PlatformPath(Assembly assembly) => Path.Combine(PCLStorage.FileSystem.Current.LocalStorage.Path, GetDatabaseName(assembly));
    }
}
