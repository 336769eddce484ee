// Stand-in helper for engine objects (containers, projects, catalogues) with large interfaces:
// the object answers the members it is given (by member name, properties as get_Name) and
// refuses every other member.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace StandInDtm
{
    public static class StandInObject
    {
        /// <summary>An object of interface T whose named members run the given functions.</summary>
        public static T Create<T>(IDictionary<string, Func<object[], object>> members) where T : class =>
            (T)new MemberTableProxy(typeof(T), members).GetTransparentProxy();

        private sealed class MemberTableProxy : RealProxy
        {
            private readonly IDictionary<string, Func<object[], object>> _members;

            public MemberTableProxy(Type type, IDictionary<string, Func<object[], object>> members) : base(type) => _members = members;

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                var method = (MethodInfo)call.MethodBase;
                try
                {
                    object value;
                    if (_members.TryGetValue(method.Name, out var member))
                    {
                        value = member(call.Args);
                    }
                    else if (method.DeclaringType == typeof(object) || method.Name == "Dispose")
                    {
                        value = method.Name == "GetHashCode" ? GetHashCode() : method.Name == "Equals" ? ReferenceEquals(GetTransparentProxy(), call.Args[0]) : method.Name == "ToString" ? GetProxiedType().Name : null;
                    }
                    else
                    {
                        throw new NotSupportedException("The stand-in " + GetProxiedType().Name + " has no " + method.Name + ".");
                    }

                    return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
                }
                catch (Exception e)
                {
                    return new ReturnMessage(e, call);
                }
            }
        }
    }
}
