using System.Threading;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Identifies one query, so that an answer can be matched to the latest request and late
    /// answers of older requests can be dropped. Each new token gets the next id.
    /// </summary>
    public class QueryToken
    {
        private static long s_lastId;

        public QueryToken()
        {
            Id = Interlocked.Increment(ref s_lastId);
        }

        public long Id { get; private set; }
    }
}
