/*
 * Turns the asynchronous uploader-settings request into a blocking call inside a publishing job.
 * DoWorkInternal runs GetUploaderSettings through the retry helper, and each attempt creates its
 * own client, waits for the reply, and then either returns the settings or throws. The session
 * manager must be set before the job runs, which the constructor does.
 */
using System;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Fetches from the back-end the uploader settings (encoding profiles, thumbnail settings) of
    /// a channel; network faults are retried.
    /// </summary>
    public class ConversionSettingsRetriever : PublishingJobImp, IConversionSettingsRetriever
    {
        public ConversionSettingsRetriever(long channelId, ISessionManager sessionManager)
        {
            ChannelId = channelId;
            SessionManager = sessionManager;
        }

        #region IConversionSettingsRetriever Members
        public long ChannelId { get; set; }

        public ISessionManager SessionManager
        {
            set { m_sessionManager = value; }
        }

        public UploaderSettings UploaderSettings { get; private set; }
        #endregion

        protected override void DoWorkInternal()
        {
            // Network exceptions are retried, with 3 passed as the limit; the property is assigned
            // only when an attempt returns.
            UploaderSettings = RetryOnExceptionType(GetUploaderSettings, IsNetworkException, IsNetworkException, 3);
        }

        private UploaderSettings GetUploaderSettings()
        {
            UploaderSettings settings = null;
            Exception asyncException = null;
            WebServiceClient client = WebServiceClient.Create();
            client.GetUploaderSettingsCompleted += (sender, e) =>
            {
                if (e.Error != null)
                    asyncException = WebServiceClientResultException.EnsureExceptionWithMessage(e.Error);
                else
                    settings = e.Result;
                AcknowledgeAsyncCallResponse();
            };
            // The wait is reset before the request goes out, so the callback's acknowledgement is
            // the one WaitAsyncCallResponse waits on.
            ResetAsyncCallResponse();
            client.GetUploaderSettingsAsync(ChannelId, m_sessionManager.SecurityToken);
            WaitAsyncCallResponse(true);
            if (asyncException != null)
                throw asyncException;
            // A reply with neither an error nor settings is turned into an exception rather than
            // storing null.
            if (settings == null)
                throw new Exception("ConversionSettingsRetriever: the service returned no uploader settings");
            return settings;
        }

        private ISessionManager m_sessionManager;
    }
}
