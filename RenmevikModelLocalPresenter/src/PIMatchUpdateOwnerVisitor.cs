/*
 * Walks presenter items and, for each PIMatch, turns link synchronisation data into a list of
 * owner actions. Matches whose id appears in LocalToCreate yield Add actions, and those in
 * LocalToDelete yield Remove actions. Items that are not matches are ignored, and each match is
 * processed only once per visitor. Collections that cannot be found in the global cache are
 * skipped silently. Callers read Result once the walk is done.
 */
using System.Collections.Generic;

namespace Renmevik.Model.LocalPresenter
{
    public class PIMatchUpdateOwnerVisitor : Presenter.IPresenterItemVisitor
    {
        public PIMatchUpdateOwnerVisitor(Library.CollDocLinkSynchInfoSet linkSynchronizationData)
        {
            m_linkSynchronizationData = linkSynchronizationData;
            m_alreadyVisited = new System.Collections.Generic.List<PIMatch>();
            m_result = new List<PIMatchUpdateOwnerAction>();
        }

        public System.Collections.Generic.List<PIMatchUpdateOwnerAction> Result
        {
            get
            {
                return m_result;
            }
        }

        public void Visit(Presenter.IPresenterItem presenterItem)
        {
            var piMatch = presenterItem as PIMatch;

            if (piMatch != null)
            {
                // List.Contains is a linear reference check; it stops a revisited match from
                // adding duplicate actions.
                if (m_alreadyVisited.Contains(piMatch))
                {
                    return;
                }

                if (m_linkSynchronizationData.LocalToCreate.ContainsKey((int)piMatch.Id))
                {
                    // LocalToCreate entries are first mapped from remote to local collection ids,
                    // and only the local values are looked up.
                    var createdCollIndices = PICollection.GetRemoteCollIdsToLocalMap(m_linkSynchronizationData.LocalToCreate[(int)piMatch.Id]);
                    foreach (var createdCollIndex in createdCollIndices.Values)
                    {
                        var piCollection = (piMatch.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new Library.Base.DCPReference(-1, createdCollIndex)) as PICollection);
                        if (piCollection != null)
                        {
                            m_result.Add(new PIMatchUpdateOwnerAction() { PIMatch = piMatch, OwnerAction = OwnerAction.Add, PICollection = piCollection });
                        }
                    }
                }

                if (m_linkSynchronizationData.LocalToDelete.ContainsKey((int)piMatch.Id))
                {
                    // LocalToDelete already holds collection ids, so they are looked up directly
                    // without the remote-to-local mapping.
                    var deletedCollIndices = m_linkSynchronizationData.LocalToDelete[(int)piMatch.Id];

                    foreach (var deletedCollIndex in deletedCollIndices)
                    {
                        var piCollection = (piMatch.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(new Library.Base.DCPReference(-1, deletedCollIndex)) as PICollection);
                        if (piCollection != null)
                        {
                            m_result.Add(new PIMatchUpdateOwnerAction() { PIMatch = piMatch, OwnerAction = OwnerAction.Remove, PICollection = piCollection });
                        }
                    }
                }

                m_alreadyVisited.Add(piMatch);
            }
        }

        Library.CollDocLinkSynchInfoSet m_linkSynchronizationData;
        System.Collections.Generic.List<PIMatch> m_alreadyVisited;
        System.Collections.Generic.List<PIMatchUpdateOwnerAction> m_result;

    }
}
