/*
 * Resolves the SQLite table name for a type: the class name unless a TableAttribute on it supplies
 * one.
 */
using SQLite;
using System.Linq;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    public static class DatabaseUtils
    {
        public static string GetTablename<T>()
        {
            var type = typeof(T);
            var tableName = type.Name;
            // Inherited attributes are not searched.
            var attribute = type.GetTypeInfo().GetCustomAttributes(typeof(TableAttribute), false);
            if (attribute.Any())
                tableName = (attribute.First() as TableAttribute)?.Name;

            return tableName;
        }
    }
}
