using System;
using System.Threading.Tasks;
using Renmevik.DCPSecurity.Base;
using Renmevik.Library.Base;
using Renmevik.Library.Common;
using Renmevik.Library.Web;
using Renmevik.Model.Session;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// Turns a shared link into the application context it points to (channel, organizer or
    /// player state) and asks the back-end whether the signed-in user may read that content.
    /// </summary>
    public class ApplicationContextRetriever
    {
        readonly ISessionManager m_sessionManager;
        readonly string m_url;
        WebLinkParser m_parser;
        IApplicationContext m_applicationContext;

        public ApplicationContextRetriever(ISessionManager sessionManager, string url)
        {
            m_sessionManager = sessionManager;
            m_url = url;
        }

        /// <summary>The link's context, once TryRetrieveApplicationContextAsync found it.</summary>
        public IApplicationContext ApplicationContext
        {
            get { return m_applicationContext; }
        }

        /// <summary>
        /// Whether the link points to a page the app shows itself (videos, the player, a limited
        /// access invitation); false until a context was retrieved.
        /// </summary>
        public bool IsSupportedByApps
        {
            get { return m_applicationContext != null && m_parser.MustBeHandledByApps; }
        }

        /// <summary>Whether the link carries an invitation (an access id) to a collection.</summary>
        public bool HasLimitedAccess
        {
            get { return m_applicationContext != null && m_parser.GetLimitedAccessRequest() != null; }
        }

        /// <summary>
        /// Reads the context from the link. Null when the link is no http(s) link, carries no
        /// context, or is a short link: short links are looked up on the back-end, which serves
        /// no such lookup.
        /// </summary>
        public Task<IApplicationContext> TryRetrieveApplicationContextAsync()
        {
            try
            {
                m_parser = new WebLinkParser(m_url);
                if (!m_parser.IsRenmevikShortUrl)
                    m_applicationContext = m_parser.GetApplicationContext();
            }
            catch (ArgumentException)
            {
                m_applicationContext = null;
            }
            return Task.FromResult(m_applicationContext);
        }

        /// <summary>The signed-in user's access to the retrieved context.</summary>
        public Task<ContentAccessFlags> RetrieveContextAccesRightsAsync()
        {
            return RetrieveContextAccesRightsAsync(m_sessionManager, m_applicationContext);
        }

        /// <summary>
        /// The token upgrade for an invitation is a back-end call that is not served: the access
        /// stays as it is, so the invitation's content opens only to users who may read it.
        /// </summary>
        public Task<bool> UpgradeSecurityTokenForLimitedAccess()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Asks the back-end whether the content the context shows (the player's content, else
        /// the content collection of the channel, else the channel) exists and whether the
        /// signed-in user may read it. NONE when there is no context or the call fails.
        /// </summary>
        public static Task<ContentAccessFlags> RetrieveContextAccesRightsAsync(ISessionManager sessionManager, IApplicationContext applicationContext)
        {
            var completion = new TaskCompletionSource<ContentAccessFlags>();
            if (applicationContext == null || sessionManager == null)
            {
                completion.SetResult(ContentAccessFlags.NONE);
                return completion.Task;
            }

            DCPReference reference = applicationContext.PlayerContext?.PlayerContentReference;
            if (reference == null)
            {
                long? collectionId = applicationContext.ContentContext?.ContentCollectionId;
                reference = collectionId.HasValue ? new DCPReference(applicationContext.ChannelId, collectionId.Value) : new DCPReference(applicationContext.ChannelId);
            }

            var service = string.IsNullOrEmpty(sessionManager.Server) ? WebServiceClient.Create() : new WebServiceClient(sessionManager.Server);
            service.CheckContentAccessCompleted += (sender, e) =>
                completion.TrySetResult(e.Error == null && !e.Cancelled ? e.Result : ContentAccessFlags.NONE);
            service.CheckContentAccessAsync(reference, sessionManager.SecurityToken);
            return completion.Task;
        }
    }
}
