/*
 * Removes the device copy of a synchronized document's media. BookSubContractors finds the match
 * and books a LocalMediaRemover for its document. Once the base work is done, DoWorkInternal marks
 * the match's media as not local and saves that single property. DoWorkInternal updates the match
 * found during booking, so booking must come first.
 */
using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.LocalMediaToDelete
{
    /// <summary>
    /// Makes a synchronized document no longer available off line: its downloaded media are
    /// removed from the device (LocalMediaRemover) and the match no longer has its media local.
    /// </summary>
    public class LocalMediaToDeleteSyncJob : SynchronizationJobContractor
    {
        public LocalMediaToDeleteSyncJob(DCPReference localReference, IPresenterContext localPresenterContext, ISessionContext remoteSessionContext)
        {
            m_localReference = localReference;
            m_localPresenterContext = localPresenterContext;
            this.State = BackgroundWorkerState.Enqueued;
        }

        public override SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.LocalMediaToDelete; }
        }

        public override long LocalId
        {
            get { return m_localReference.MatchId; }
        }

        public override DCPReference LocalReference
        {
            get { return m_localReference; }
        }

        protected override void BookSubContractors()
        {
            ReleaseSubContractors();
            // A missing match fails the booking with LocalDocumentHasBeenDeleted, and no remover
            // is booked.
            m_match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(m_localReference) as PIMatch;
            if (m_match == null)
            {
                throw new SynchronizationException(SynchronizationExceptionCode.LocalDocumentHasBeenDeleted);
            }
            AddSubContractor(new LocalMediaRemover(m_match.Match, m_localPresenterContext.MediaManager));
        }

        protected override void DoWorkInternal()
        {
            LogHelper.LogInfo(Logger, String.Format("Executing LocalMediaToDeleteSyncJob - LocalDocumentId is {0}", m_localReference.MatchId));
            base.DoWorkInternal();
            m_match.MediaAreLocal = false;
            // Only the Media property is written back. The field is cleared afterwards, so a later
            // run must book again to find the match.
            m_match.UpdateDB(PresenterItemPropertyEnum.Media);
            m_match = null;
        }

        private DCPReference m_localReference;
        private IPresenterContext m_localPresenterContext;
        private PIMatch m_match;
    }
}
