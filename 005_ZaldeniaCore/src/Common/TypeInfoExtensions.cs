using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Zaldenia.Core.Common
{
    /// <summary>
    /// Members of a type together with the ones it inherits, each as declared by its own type, so a
    /// base class's private setter stays usable.
    /// </summary>
    public static class TypeInfoExtensions
    {
        public static IEnumerable<MethodInfo> GetAllMethods(this TypeInfo typeInfo)
        {
            return Hierarchy(typeInfo).SelectMany(i => i.DeclaredMethods);
        }

        public static IEnumerable<PropertyInfo> GetAllProperties(this TypeInfo typeInfo)
        {
            return Hierarchy(typeInfo).SelectMany(i => i.DeclaredProperties);
        }

        public static IEnumerable<FieldInfo> GetAllFields(this TypeInfo typeInfo)
        {
            return Hierarchy(typeInfo).SelectMany(i => i.DeclaredFields);
        }

        static IEnumerable<TypeInfo> Hierarchy(TypeInfo typeInfo)
        {
            for (var type = typeInfo; type != null; type = type.BaseType?.GetTypeInfo())
            {
                yield return type;
            }
        }
    }
}
