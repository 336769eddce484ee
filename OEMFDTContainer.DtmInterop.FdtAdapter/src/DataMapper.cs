/*
 * Lets objects of one FDT generation be used where another generation's types are expected. Adapt
 * wraps a source in a RealProxy whose transparent proxy implements the target interface, while
 * DataMap builds a new instance of a class target and copies properties by name. Map chooses
 * between the two by whether the target is an interface, and both call back into it for nested
 * values. A property of interface type therefore becomes another proxy, and a data-type property
 * becomes another copy. Null, and values that already fit the target, pass through unchanged at
 * every level.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace OEMFDTContainer.DtmInterop.FdtAdapter
{
    /// <summary>
    /// Maps FDT objects and data types of one FDT generation onto the interfaces and data types of
    /// another. An object that already is of the target type is handed through; otherwise
    /// interface members and data-type properties are matched by name.
    /// </summary>
    public static class DataMapper
    {
        /// <summary>The source seen through the interface T (null stays null).</summary>
        public static T Adapt<T>(object source) where T : class
        {
            return (T)Adapt(source, typeof(T));
        }

        /// <summary>A data type of the other generation copied into T (null stays null).</summary>
        public static T DataMap<T>(object source) where T : class
        {
            return (T)DataMap(source, typeof(T));
        }

        /// <summary>
        /// A class target is copied rather than proxied.
        /// </summary>
        private static object Adapt(object source, Type target)
        {
            if (source == null || target.IsInstanceOfType(source))
            {
                return source;
            }

            if (!target.IsInterface)
            {
                return DataMap(source, target);
            }

            return new MemberMappingProxy(source, target).GetTransparentProxy();
        }

        private static object DataMap(object source, Type target)
        {
            if (source == null || target.IsInstanceOfType(source))
            {
                return source;
            }

            // CreateInstance with nonPublic true needs a parameterless constructor, public or not,
            // and throws MissingMethodException without one. Target properties that have no
            // readable, non-indexed source property of the same name keep the values the
            // constructor gave them.
            var result = Activator.CreateInstance(target, true);
            foreach (var property in target.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                var sourceProperty = source.GetType().GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (sourceProperty != null && sourceProperty.CanRead && sourceProperty.GetIndexParameters().Length == 0)
                {
                    // Each value is mapped to the target property's type, so a nested data type of
                    // the other generation becomes a new instance of this one.
                    property.SetValue(result, Map(sourceProperty.GetValue(source, null), property.PropertyType), null);
                }
            }

            return result;
        }

        private static object Map(object value, Type target)
        {
            if (value == null || target.IsInstanceOfType(value))
            {
                return value;
            }

            return target.IsInterface ? Adapt(value, target) : DataMap(value, target);
        }

        /// <summary>Forwards each call of the target interface to the source's member of the same name.</summary>
        private sealed class MemberMappingProxy : RealProxy
        {
            private readonly object _source;

            public MemberMappingProxy(object source, Type target) : base(target)
            {
                _source = source;
            }

            /// <summary>
            /// A call through the transparent proxy arrives here as a message. Property reads
            /// arrive as get_Name methods, so they match the source's getters by name.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                try
                {
                    // Members declared on object, such as ToString and GetHashCode, run on the
                    // source itself.
                    if (method.DeclaringType == typeof(object))
                    {
                        return new ReturnMessage(method.Invoke(_source, call.Args), null, 0, call.LogicalCallContext, call);
                    }

                    // Matches on name and parameter count only and takes the first hit: the type's
                    // public methods come first, then the methods of its interfaces, which also
                    // reaches explicitly implemented members. Parameter types are not compared, so
                    // of two overloads with the same count, the one listed first is used.
                    var sourceMethod = _source.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .Concat(_source.GetType().GetInterfaces().SelectMany(i => i.GetMethods()))
                        .FirstOrDefault(m => m.Name == method.Name && m.GetParameters().Length == call.ArgCount);
                    if (sourceMethod == null)
                    {
                        throw new NotSupportedException(string.Format("{0} has no member {1}.", _source.GetType().FullName, method.Name));
                    }

                    var parameters = sourceMethod.GetParameters();
                    // Arguments are mapped to the source's parameter types and the result back to
                    // the interface's return type; a void method's null result passes through Map
                    // unchanged.
                    var args = call.Args.Select((a, i) => Map(a, parameters[i].ParameterType)).ToArray();
                    var value = sourceMethod.Invoke(_source, args);
                    return new ReturnMessage(Map(value, method.ReturnType), null, 0, call.LogicalCallContext, call);
                }
                catch (TargetInvocationException e)
                {
                    // Unwrapping lets the caller see the source member's own exception rather than
                    // the reflection wrapper.
                    return new ReturnMessage(e.InnerException, call);
                }
                catch (Exception e)
                {
                    // Other failures, such as the NotSupportedException above, are thrown to
                    // whoever called through the proxy.
                    return new ReturnMessage(e, call);
                }
            }
        }
    }
}
