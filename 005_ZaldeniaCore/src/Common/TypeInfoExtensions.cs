using System.Collections.Generic;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// Members of a type together with the ones it inherits.
    /// </summary>
    public static class TypeInfoExtensions
    {
        public static IEnumerable<MethodInfo> GetAllMethods(this TypeInfo typeInfo)
        {
            return typeInfo.AsType().GetRuntimeMethods();
        }

        public static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo typeInfo)
        {
            return typeInfo.AsType().GetRuntimeProperties();
        }

        public static IEnumerable<FieldInfo> GetAllFields(this TypeInfo typeInfo)
        {
            return typeInfo.AsType().GetRuntimeFields();
        }
    }
}
