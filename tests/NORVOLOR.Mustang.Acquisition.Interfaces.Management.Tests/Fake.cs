using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace NORVOLOR.Mustang.Acquisition.Interfaces.Management.Tests
{
    /// <summary>
    /// A fake of an interface that the library's callers implement: it records every call and
    /// answers with the value set for the member's name (properties as "get_Name"), else the
    /// return type's default.
    /// </summary>
    internal class Fake<T> : RealProxy where T : class
    {
        public Fake() : base(typeof(T))
        {
        }

        public List<(string Name, object[] Args)> Calls { get; } = new List<(string, object[])>();

        public Dictionary<string, object> Returns { get; } = new Dictionary<string, object>();

        public T Object => (T)GetTransparentProxy();

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            Calls.Add((call.MethodName, call.Args));
            var returnType = ((MethodInfo)call.MethodBase).ReturnType;
            if (!Returns.TryGetValue(call.MethodName, out var value) && returnType.IsValueType && returnType != typeof(void))
            {
                value = Activator.CreateInstance(returnType);
            }

            return new ReturnMessage(value, null, 0, call.LogicalCallContext, call);
        }
    }
}
