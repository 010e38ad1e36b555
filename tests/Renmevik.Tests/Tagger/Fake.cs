using System;
using System.Collections.Generic;
using System.Reflection;

namespace Renmevik.Tests.Tagger
{
    /// <summary>
    /// An interface answered by the members a test gives (by name, with the call's arguments;
    /// ref arguments are written back); any other member answers its type's default, an interface
    /// a fake of its own (the same one on every call).
    /// </summary>
    public class Fake : DispatchProxy
    {
        Dictionary<string, Func<object[], object>> m_members;
        readonly Dictionary<string, object> m_defaults = new Dictionary<string, object>();

        public static T Of<T>(Dictionary<string, Func<object[], object>> members = null) where T : class
        {
            return (T)Of(typeof(T), members);
        }

        static object Of(Type type, Dictionary<string, Func<object[], object>> members)
        {
            object proxy = Create(type, typeof(Fake));
            ((Fake)proxy).m_members = members ?? new Dictionary<string, Func<object[], object>>();
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            Func<object[], object> member;
            if (m_members.TryGetValue(method.Name, out member))
            {
                return member(args);
            }
            Type type = method.ReturnType;
            if (type == typeof(void))
            {
                return null;
            }
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }
            if (type.IsInterface && !m_defaults.ContainsKey(method.Name))
            {
                m_defaults[method.Name] = Of(type, null);
            }
            object value;
            m_defaults.TryGetValue(method.Name, out value);
            return value;
        }
    }
}
