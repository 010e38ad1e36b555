using System;
using System.Collections.Generic;

namespace VAST.Common
{
    /// <summary>
    /// The library's licence check. No licence key is held, so every feature is unlicensed
    /// until Grant names it; Grant is internal and only the tests call it.
    /// </summary>
    internal static class License
    {
        /// <summary>
        /// Functions a feature may be licensed for; the default value asks for none in particular.
        /// </summary>
        public enum Functions
        {
            Client = 1,
            Playback,
            Capture
        }

        private static object syncObject = new object();
        private static Dictionary<string, HashSet<Functions>> granted = new Dictionary<string, HashSet<Functions>>();

        /// <summary>
        /// True when the feature is licensed for each of the functions asked for.
        /// </summary>
        public static bool Check(string feature, params Functions[] functions)
        {
            lock (syncObject)
            {
                HashSet<Functions> licensed;
                if (!granted.TryGetValue(feature, out licensed))
                {
                    return false;
                }
                foreach (Functions function in functions)
                {
                    if (function != 0 && !licensed.Contains(function))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal static void Grant(string feature, params Functions[] functions)
        {
            lock (syncObject)
            {
                HashSet<Functions> licensed;
                if (!granted.TryGetValue(feature, out licensed))
                {
                    licensed = new HashSet<Functions>();
                    granted.Add(feature, licensed);
                }
                licensed.UnionWith(functions);
            }
        }
    }
}
