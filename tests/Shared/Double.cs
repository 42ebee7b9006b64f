/*
 * Makes interface proxies with Castle DynamicProxy that carry no target, so every call on them
 * reaches Intercept. Intercept records the call and then tries, in this order, a Returns entry, a
 * property setter, a stored property value, and finally the return type's default.
 */
using System;
using System.Collections.Generic;
using Castle.DynamicProxy;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// A test double of any interface: properties keep what is set, methods named in Returns answer with it, every
    /// call is recorded, anything else returns its type's default.
    /// </summary>
    public class Double : IInterceptor
    {
        private static readonly ProxyGenerator Generator = new ProxyGenerator();
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public readonly Dictionary<string, Func<object[], object>> Returns = new Dictionary<string, Func<object[], object>>();
        public readonly List<Tuple<string, object[]>> Calls = new List<Tuple<string, object[]>>();

        /// <summary>
        /// Values seed the stored properties by name; the Double comes back through the out
        /// parameter so a test can fill Returns and read Calls.
        /// </summary>
        public static T Of<T>(out Double d, params (string name, object value)[] values) where T : class
        {
            d = new Double();
            foreach (var v in values) d.properties[v.name] = v.value;
            return Generator.CreateInterfaceProxyWithoutTarget<T>(d);
        }

        /// <summary>
        /// Arguments of the last call with that method name, or null if it was never called.
        /// </summary>
        public object[] Call(string name) { return Calls.FindLast(c => c.Item1 == name)?.Item2; }

        public void Intercept(IInvocation invocation)
        {
            string name = invocation.Method.Name;
            Calls.Add(Tuple.Create(name, invocation.Arguments));
            // Returns is looked up first and by method name only, so an entry for "get_X" wins
            // over a stored X and overloads sharing a name share one entry.
            if (Returns.TryGetValue(name, out var answer)) { invocation.ReturnValue = answer(invocation.Arguments); return; }
            // Setters store the value under the name after "set_", which later getters of the same
            // property read back.
            if (name.StartsWith("set_")) { properties[name.Substring(4)] = invocation.Arguments[0]; return; }
            if (name.StartsWith("get_") && properties.TryGetValue(name.Substring(4), out var value)) { invocation.ReturnValue = value; return; }
            Type type = invocation.Method.ReturnType;
            // Value types get a new default instance, reference types and void get null, so a
            // getter for a property never set returns its type's default.
            invocation.ReturnValue = type.IsValueType && type != typeof(void) ? Activator.CreateInstance(type) : null;
        }
    }
}
