using Renmevik.Library.Base;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// What a retriever remembers of a request while the web service call runs: the caller's
    /// token, under an internal token that travels as the call's user state.
    /// </summary>
    public class QueryTokenState
    {
        QueryToken m_clientQueryToken;

        /// <summary>
        /// Keeps the caller's token and returns the new internal token to send with the call.
        /// </summary>
        public QueryToken InitWithClientQueryToken(QueryToken clientQueryToken)
        {
            m_clientQueryToken = clientQueryToken;
            return new QueryToken();
        }

        /// <summary>
        /// The caller's token for the answer that came back under the internal token.
        /// </summary>
        public QueryToken BuildClientQueryToken(QueryToken internalQueryToken)
        {
            return m_clientQueryToken;
        }
    }
}
