/*
 * Background publishing job contract: callers set a channel id and a write-only session manager,
 * then read UploaderSettings back.
 */
using Renmevik.Model.Session;
using Renmevik.Common;
using Renmevik.LibraryCore.WebServices;

namespace Renmevik.Library.Publishing
{
    public interface IConversionSettingsRetriever : IPublishingJob, IBackgroundWorker
    {
        long ChannelId { get; set; }
        ISessionManager SessionManager { set; }
        UploaderSettings UploaderSettings { get; }
    }
}
