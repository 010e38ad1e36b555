/*
 * Aligns local collection membership with the server snapshot in two phases. EvalLinks compares
 * every local document that has a live snapshot entry with the stored collection records. It
 * produces, per local document id, the remote collection ids to join and the local collection ids
 * to leave, and it also loads every collection into the presenter cache. DoWorkInternal then lets
 * PIMatchUpdateOwnerVisitor turn those links into actions on cached items, and it applies each
 * action to both sides of the link before saving the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Base;
using Renmevik.Library.Publishing;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;

namespace Renmevik.Library.Synchronization.DocumentOwnershipToUpdate
{
    /// <summary>
    /// Puts the local documents into the collections the server's document snapshot has them in:
    /// a document is added to the local collections bound to its server collections, and leaves
    /// the synchronized local collections the server no longer has it in.
    /// </summary>
    public class DocumentOwnershipToUpdateSyncJob : PublishingJobImp, ISynchronizationJob
    {
        private SynchSnapshot m_remoteSnapshot;
        private IPresenterContext m_localPresenterContext;

        public DocumentOwnershipToUpdateSyncJob(SynchSnapshot remoteSnapshot, IPresenterContext localPresenterContext)
        {
            m_remoteSnapshot = remoteSnapshot;
            m_localPresenterContext = localPresenterContext;
            this.State = BackgroundWorkerState.Preparing;
        }

        #region ISynchronizationJob Members

        public SynchronizationJobType JobType
        {
            get { return SynchronizationJobType.DocumentOwnershipToUpdate; }
        }

        /// <summary>
        /// The job covers all documents at once, so it reports no single local or remote item: -1
        /// ids and empty references.
        /// </summary>
        public long LocalId
        {
            get { return -1; }
        }

        public long RemoteId
        {
            get { return -1; }
        }

        public DCPReference LocalReference
        {
            get { return new DCPReference(); }
        }

        public DCPReference RemoteReference
        {
            get { return new DCPReference(); }
        }

        #endregion

        protected override void DoWorkInternal()
        {
            LogHelper.LogInfo(Logger, "Executing DocumentOwnershipToUpdateSyncJob");
            CollDocLinkSynchInfoSet links = EvalLinks();
            CheckUserRequest();

            PIMatchUpdateOwnerVisitor visitor = new PIMatchUpdateOwnerVisitor(links);
            // A document listed in both dictionaries is visited once.
            foreach (int matchId in links.LocalToCreate.Keys.Concat(links.LocalToDelete.Keys).Distinct())
            {
                IPresenterItem match = m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, 0, matchId));
                // A document the cache cannot supply is skipped.
                if (match != null)
                {
                    visitor.Visit(match);
                }
            }

            foreach (PIMatchUpdateOwnerAction action in visitor.Result)
            {
                // Checked before each action, so a cancellation leaves the actions before it
                // applied.
                CheckUserRequest();
                // An add is skipped when the collection already lists the document, which keeps
                // the ids unique; the collection is still saved.
                if (action.OwnerAction == OwnerAction.Add && !action.PICollection.MatchIds.Contains(action.PIMatch.Id))
                {
                    action.PICollection.MatchIds.Add(action.PIMatch.Id);
                    action.PIMatch.OwnerCollectionList.Add(action.PICollection);
                }
                else if (action.OwnerAction == OwnerAction.Remove)
                {
                    action.PICollection.MatchIds.Remove(action.PIMatch.Id);
                    action.PIMatch.OwnerCollectionList.Remove(action.PICollection);
                }
                // Saved after every action, with no property flag.
                action.PICollection.UpdateDB(PresenterItemPropertyEnum.None);
            }
        }

        /// <summary>
        /// For each local document the snapshot has, the server collections to add it to and the
        /// local collections to take it out of.
        /// </summary>
        private CollDocLinkSynchInfoSet EvalLinks()
        {
            CollDocLinkSynchInfoSet links = new CollDocLinkSynchInfoSet();
            List<LocalCollectionRecord> collections = TxManager.Instance.LoadCollections();
            foreach (long matchId in TxManager.Instance.GetMatchIds())
            {
                bool mediaAreLocal;
                Document document = TxManager.Instance.LoadMatch(matchId, out mediaAreLocal);
                // Documents left as they are: those never stored on the server (RemoteDBId 0 or
                // less), those missing from the snapshot or deleted there, and those whose
                // snapshot entry has no collection ids.
                SynchItemInfo remote = m_remoteSnapshot.Items.FirstOrDefault(i => i.RemoteDBId == document.RemoteDBId && document.RemoteDBId > 0 && !i.IsDeleted);
                if (remote == null || remote.CollectionIds == null)
                {
                    continue;
                }
                List<LocalCollectionRecord> owners = collections.Where(c => c.MatchIds.Contains(matchId)).ToList();
                // toCreate holds remote collection ids that some local collection is bound to.
                // toDelete holds the local ids of bound collections (RemoteDBId above 0) the
                // server no longer lists, so local-only collections are never left. Example:
                // document 12 is in local collection 3 (remote 40) and local collection 4 (remote
                // 0); the snapshot lists 50, and local collection 5 is bound to 50. The result is
                // toCreate [50] and toDelete [3].
                List<long> toCreate = remote.CollectionIds.Where(id => !owners.Any(c => c.RemoteDBId == id) && collections.Any(c => c.RemoteDBId == id)).ToList();
                List<long> toDelete = owners.Where(c => c.RemoteDBId > 0 && !remote.CollectionIds.Contains(c.RemoteDBId)).Select(c => c.Id).ToList();
                if (toCreate.Count > 0)
                {
                    // Dictionary keys are int, so the long document id is cast.
                    links.LocalToCreate[(int)matchId] = toCreate;
                }
                if (toDelete.Count > 0)
                {
                    links.LocalToDelete[(int)matchId] = toDelete;
                }
            }
            // The visitor finds the collections in the cache.
            foreach (LocalCollectionRecord collection in collections)
            {
                // The reference is built from the local pool id and the collection's local id.
                m_localPresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindOrCreatePresenterItem(new DCPReference(PIMatch.LocalPoolId, collection.Id));
            }
            return links;
        }
    }
}
