using Renmevik.Model.Session;

namespace Renmevik.Model.SessionCommon
{
    /// <summary>
    /// Holds the keyword manager of the session context it is made for.
    /// </summary>
    public class KeywordManagerHolder : IKeywordManagerHolder
    {
        private ISessionContext m_sessionContext;

        public KeywordManagerHolder(ISessionContext sessionContext)
        {
            m_sessionContext = sessionContext;
        }
    }
}
