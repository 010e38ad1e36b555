using System.Threading.Tasks;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Retrieves the keyword templates of a channel (pool), for its documents, scenes and segments.
    /// </summary>
    public interface IChannelKeywordTemplateDataRetriever
    {
        Task<KeywordTemplatesUploaderInfo> RetrieveKeywordTemplateAsync(long poolId, ISessionManager sessionManager);
    }
}
