using System.Collections.Generic;
using Renmevik.Library.Base;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// The states of the requests still waiting for their answer, by internal token. An answer
    /// takes its state out; states of answers that never come (failed calls) are dropped oldest
    /// first once MaxPendingCount requests wait.
    /// </summary>
    public class QueryTokenStateQueue
    {
        public const int MaxPendingCount = 64;

        LinkedList<KeyValuePair<QueryToken, QueryTokenState>> m_pending = new LinkedList<KeyValuePair<QueryToken, QueryTokenState>>();

        public void AddQueryTokenState(QueryToken queryToken, QueryTokenState queryTokenState)
        {
            lock (m_pending)
            {
                m_pending.AddLast(new KeyValuePair<QueryToken, QueryTokenState>(queryToken, queryTokenState));
                if (m_pending.Count > MaxPendingCount)
                {
                    m_pending.RemoveFirst();
                }
            }
        }

        /// <summary>
        /// Takes out and returns the state of the token, or null if none waits under it.
        /// </summary>
        public QueryTokenState GetQueryTokenState(QueryToken queryToken)
        {
            lock (m_pending)
            {
                for (var node = m_pending.First; node != null; node = node.Next)
                {
                    if (node.Value.Key == queryToken)
                    {
                        m_pending.Remove(node);
                        return node.Value.Value;
                    }
                }
                return null;
            }
        }
    }
}
