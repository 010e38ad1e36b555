using System.Collections.Generic;

namespace Renmevik.Application.EasyCapture
{
    /// <summary>
    /// This class is needed to bypass the limitation of Android.Runtime.JavaDictionary
    /// It allows to transfer local .net object between
    /// intents.
    /// </summary>
    /// <typeparam name="T">The type of the stored objects</typeparam>
    public class ObjectStore<T>
    {
        /// <summary>
        /// The id counter is static, so it is shared by every store with the same T and ids are not
        /// reused. It is not thread safe.
        /// </summary>
        private static int g_nextId= 0;

        private Dictionary<int,T> m_objectMap = new Dictionary<int, T>();

        public int Push(T item)
        {
            int id = g_nextId++;
            m_objectMap[id] = item;
            return id;
        }

        public T Pull(int id)
        {
            T retVal;
            if(m_objectMap.TryGetValue(id,out retVal))
            {
                // An entry is removed on its first Pull, so each object can be retrieved only
                // once. An unknown id gives default(T).
                m_objectMap.Remove(id);
                return retVal;
            }
            return default(T);
        }
    }

}
