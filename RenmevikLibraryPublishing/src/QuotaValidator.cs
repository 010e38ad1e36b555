/*
 * Background job that fails a publish when a document's media would not fit in the destination
 * channel's remaining quota. DoWorkInternal first builds a ChannelManager and waits on its status.
 * The wait is acknowledged directly when the status is already there, or later from the completed
 * or failed handler. It then compares the document's total media size with the free quota
 * converted from MB to bytes, and throws when the size is larger.
 */
using System;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing.Resources;
using Renmevik.Model.Session;
using Renmevik.DCPSecurity.Base;
using Renmevik.LibraryCore.Platform;

using ReporterLib = Renmevik.Component.ReporterLib;
using Renmevik.Model.WebSession;

namespace Renmevik.Library.Publishing
{
    public class QuotaValidator : PublishingJobImp
    {
        public QuotaValidator(Document document, long channelId, ISessionManager sessionManager)
        {
            m_document = document;
            m_destinationChannelId = channelId;
            m_sessionManager = sessionManager;
            State = BackgroundWorkerState.Idle;
            this.Description = Name = String.Empty;
        }

        public override double Progress 
        {
            get
            {
                // Progress has two values: 0 while Idle and 1 in any other state, running
                // included.
                return (State == BackgroundWorkerState.Idle) ? 0 : 1;
            }
        }

        public override void Clear(bool nuke)
        {
             base.Clear(nuke);
        }
     
        protected override void DoWorkInternal()
        {
            RetrieveChannelQuota();
            // Waits for one of the AcknowledgeAsyncCallResponse calls in RetrieveChannelQuota or
            // in the two handlers.
            WaitAsyncCallResponse(true);
            CheckUserRequest();

            ValidateQuota();
            CheckUserRequest();
        }

        private void RetrieveChannelQuota()
        {
            m_channelManager = new ChannelManager(m_destinationChannelId, m_sessionManager);
            // The handlers are attached before ChannelStatus is read, so a result that arrives in
            // between still acknowledges the wait. When the status is already present they are
            // detached and the wait is acknowledged here.
            m_channelManager.ChannelStatusRetrieveCompleted += OnChannelStatusRetrieveCompleted;
            m_channelManager.ChannelStatusRetrieveFailed += OnChannelStatusRetrieveFailed;

            if (m_channelManager.ChannelStatus != null)
            {
                m_channelManager.ChannelStatusRetrieveCompleted -= OnChannelStatusRetrieveCompleted;
                m_channelManager.ChannelStatusRetrieveFailed -= OnChannelStatusRetrieveFailed;
                AcknowledgeAsyncCallResponse();
            }
        }

        void OnChannelStatusRetrieveFailed(object sender, Exception exception)
        {
            ReporterLib.LogHelper.LogException(Logger, 
                "QuotaValidator job has failed retrieving channel status. Error is", exception);
            // A failure is logged and acknowledged without throwing. ValidateQuota still runs, and
            // without a status it logs an error and returns instead of throwing.
            AcknowledgeAsyncCallResponse();
        }

        void OnChannelStatusRetrieveCompleted(object sender, ChannelStatus status)
        {
            AcknowledgeAsyncCallResponse();
        }

        void ValidateQuota()
        {
            if (m_channelManager == null || m_channelManager.ChannelStatus == null)
            {
                // this shouldn't happen, but we check here just in case
                ReporterLib.LogHelper.LogError(
                    Logger, "QuotaValidator job has failed but will do it silently.");
                return;
            }

            // 'Quota' is stored in Channel status and stored in MB
            long quotaMax = (m_channelManager.ChannelStatus.MaximalQuotaInMB - m_channelManager.ChannelStatus.CurrentQuotaInMB)* 1024L*1024L;
            long documentSize = m_document.OveralMediaSizeInBytes;

            // The test is strict, so a document that exactly fills the remaining quota passes.
            if (documentSize > quotaMax)
            {
                // The free quota comes first and the document size second, so 62,914,560 is shown
                // as "60.00MB".
                string msg = string.Format(
                    LibraryPublishingStrings.IDS_ERROR_QUOTAWILLEXCEED, quotaMax.ToFileSize(), documentSize.ToFileSize());

                ReporterLib.LogHelper.LogError(Logger, msg);
                throw new Exception(msg);
            }
        }

        private Document m_document;
        private ISessionManager m_sessionManager;
        private long m_destinationChannelId;
        private IChannelManager m_channelManager;
    }
}
