// Stand-in for the container engine's runtime utilities (OEMFDTContainer.Runtime.Utilities):
// the known-types analyzer that the parameter carriers (001, 003) and the persistence (045) ask
// which extra types a data contract serializer must know for an object graph.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace OEMFDTContainer.Runtime.Utilities
{
    /// <summary>Finds the runtime types in an object graph that its declared member types do not name.</summary>
    public partial interface IKnownTypesAnalyzer
    {
        /// <summary>The extra known types, or null when the graph needs none.</summary>
        IReadOnlyCollection<Type> GetKnownTypes<T>(T obj);
    }

    public static partial class UtilitiesFactory
    {
        public static IKnownTypesAnalyzer CreateKnownTypesAnalyzer(bool includeRootType) => new KnownTypesAnalyzer(includeRootType);

        private sealed class KnownTypesAnalyzer : IKnownTypesAnalyzer
        {
            private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            private readonly bool _includeRootType;

            public KnownTypesAnalyzer(bool includeRootType) => _includeRootType = includeRootType;

            public IReadOnlyCollection<Type> GetKnownTypes<T>(T obj)
            {
                if (obj == null)
                {
                    return null;
                }

                var found = new List<Type>();
                if (_includeRootType)
                {
                    found.Add(obj.GetType());
                }

                Walk(obj, obj.GetType(), found, new HashSet<object>(ReferenceComparer.Instance));
                return found.Count == 0 ? null : found.AsReadOnly();
            }

            private static void Walk(object value, Type declaredType, List<Type> found, HashSet<object> visited)
            {
                if (value == null)
                {
                    return;
                }

                var type = value.GetType();
                if (type.IsPrimitive || type.IsEnum || value is string || value is Guid || value is DateTime || value is decimal)
                {
                    Add(type, declaredType, found);
                    return;
                }

                if (!type.IsValueType && !visited.Add(value))
                {
                    return;
                }

                Add(type, declaredType, found);
                if (value is IEnumerable items && !(value is byte[]))
                {
                    var itemType = ItemType(type);
                    foreach (var item in items)
                    {
                        Walk(item, itemType, found, visited);
                    }
                }

                if (!Attribute.IsDefined(type, typeof(DataContractAttribute)))
                {
                    return;
                }

                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (var field in t.GetFields(Members | BindingFlags.DeclaredOnly).Where(f => Attribute.IsDefined(f, typeof(DataMemberAttribute))))
                    {
                        Walk(field.GetValue(value), field.FieldType, found, visited);
                    }

                    foreach (var property in t.GetProperties(Members | BindingFlags.DeclaredOnly)
                                              .Where(p => p.GetIndexParameters().Length == 0 && p.GetGetMethod(true) != null &&
                                                          Attribute.IsDefined(p, typeof(DataMemberAttribute))))
                    {
                        Walk(property.GetValue(value, null), property.PropertyType, found, visited);
                    }
                }
            }

            private static void Add(Type runtimeType, Type declaredType, List<Type> found)
            {
                var declared = Nullable.GetUnderlyingType(declaredType) ?? declaredType;
                if (runtimeType != declared && !found.Contains(runtimeType))
                {
                    found.Add(runtimeType);
                }
            }

            private static Type ItemType(Type collectionType)
            {
                if (collectionType.IsArray)
                {
                    return collectionType.GetElementType();
                }

                var enumerable = collectionType.GetInterfaces().Concat(new[] { collectionType })
                                               .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
                return enumerable?.GetGenericArguments()[0] ?? typeof(object);
            }

            private sealed class ReferenceComparer : IEqualityComparer<object>
            {
                public static readonly ReferenceComparer Instance = new ReferenceComparer();

                public new bool Equals(object x, object y) => ReferenceEquals(x, y);

                public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
            }
        }
    }
}
