using System.Threading.Tasks;
using Renmevik.Library.Base;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Asks the back-end for a link that shares a content (a match or collection on the server)
    /// with people who have no access of their own to it.
    /// </summary>
    public interface IShareUrlDataRetriever
    {
        /// <summary>
        /// Completes with the link, or fails when the content cannot be shared by the signed-in user.
        /// </summary>
        Task<string> RetrieveShareUrlAsync(DCPReference contentReference, ISessionManager sessionManager);
    }
}
