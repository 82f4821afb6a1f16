using System;

namespace Zaldenia.Core.Attributes
{
    /// <summary>
    /// Defines the database configuration
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DatabaseConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Defines the database name
        /// </summary>
        public string DatabaseName { get; }

        /// <summary>
        /// If true and DB is not exists, DB will be copied from Assets
        /// </summary>  
        public bool CopyDbFromAssets { get; }

        /// <summary>
        /// Returns log output
        /// </summary>
        public Action<string> LogOutput { get; protected set; }

        /// <summary>
        /// Constructing attribute
        /// </summary>
        /// <param name="databaseName">Define database name</param>
        /// <param name="copyDbFromAssets">If true and DB is not exists, DB will be copied from Assets</param>
        public DatabaseConfigurationAttribute(string databaseName, bool copyDbFromAssets = false)
        {
            DatabaseName = databaseName;
            CopyDbFromAssets = copyDbFromAssets;
        }
    }
}
