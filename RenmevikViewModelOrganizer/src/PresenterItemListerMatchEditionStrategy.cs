/*
 * Adds editing commands to the match list: removing selected matches from the current collection,
 * deleting matches from the pool after the user confirms, and promoting or unpromoting them. Each
 * command freezes the edition state, stores a fresh query token and starts an asynchronous request
 * on the data updater created in the constructor. The updater's completion events come back to
 * handlers that unfreeze first. They then ignore any result whose token is not the one stored for
 * that command, so only the latest request of each kind shows alerts, refreshes the page or
 * updates promotion ids. Errors from the updater unfreeze and report the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Organizer.Resources;


namespace Renmevik.ViewModel.Organizer
{
    public class PresenterItemListerMatchEditionStrategy : PresenterItemListerMatchStrategy
    {
        /// <summary>
        /// Created once per strategy from the context's factory, with its four events wired in the
        /// constructor; every editing request goes through it.
        /// </summary>
        private IPresenterItemMatchListDataUpdater m_presenterItemMatchListDataUpdater;
        /// <summary>
        /// Token of the latest remove request; the removed handler drops any result carrying a
        /// different token.
        /// </summary>
        private QueryToken m_currentRemoveFromCollectionToken;
        /// <summary>
        /// Token of the latest pool deletion; a new DeleteFromPool call overwrites it, so a result
        /// for an earlier pending deletion is ignored when it arrives.
        /// </summary>
        private QueryToken m_currentDeleteMatchesFromPoolToken;
        /// <summary>
        /// Promote and unpromote keep separate tokens because both go through
        /// PromoteMatchesInCollection and one handler, which picks the token to compare by the
        /// promoted flag.
        /// </summary>
        private QueryToken m_currentPromoteToken;
        private QueryToken m_currentUnpromoteToken;

        /// <summary>
        /// Cap on the accumulated length of a name list before GetMatchNameList cuts it off with an
        /// ellipsis; that method can overshoot it by one name.
        /// </summary>
        private const int MAX_MATCH_LIST_NAME_LENGTH = 500;

        public PresenterItemListerMatchEditionStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext) : base(itemLister, presenterContext)
        {
            m_presenterItemMatchListDataUpdater = presenterContext.DataUpdaterFactory.CreatePresenterItemMatchListDataUpdater();

            // Handlers are subscribed for errors, pool deletion, collection removal and promotion;
            // promote and unpromote results both arrive through the single promotion event.
            m_presenterItemMatchListDataUpdater.PresenterItemMatchListDataUpdaterError += new DataAccessorErrorHandler(PresenterItemMatchListDataUpdater_PresenterItemMatchListDataUpdaterError);
            m_presenterItemMatchListDataUpdater.PresenterItemMatchListDeletedFromPool += new PresenterItemMatchListDeletedHandler(PresenterItemMatchListDataUpdater_PresenterItemMatchListDeletedFromPool);
            m_presenterItemMatchListDataUpdater.PresenterItemMatchListRemovedFromCollection += new PresenterItemMatchListRemovedHandler(PresenterItemMatchListDataUpdater_PresenterItemMatchListRemovedFromCollection);
            m_presenterItemMatchListDataUpdater.PresenterItemMatchListPromotedInCollection += new PresenterItemMatchListPromotedHandler(PresenterItemMatchListDataUpdater_PresenterItemMatchListPromotedInCollection);
        }

        public void RemoveFromCollection()
        {
            // The freeze is set before the request starts; the matching completion handler or the
            // error handler releases the same context.
            m_presenterContext.FreezeManager.Freeze(FreezeContext.FROZEN_EDITION_STATE);

            m_currentRemoveFromCollectionToken = QueryTokenGenerator.GenerateNewQueryToken();
            // The selection is passed as a lazy Cast, so when the updater enumerates it, any
            // selected item that is not an IPresenterItemMatch throws InvalidCastException.
            m_presenterItemMatchListDataUpdater.RemoveMatchesFromCollection(m_presenterContext.EditionContextFactory.CreateSessionEditionContext(), m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>(), m_currentRemoveFromCollectionToken);
        }

        public bool CanRemoveFromCollection()
        {
            // Enabled only when at least one item is selected.
            return m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>().Count() > 0;
        }

        public void DeleteFromPool()
        {
            DeleteFromPool(m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>());
        }

        public bool CanDeleteFromPool()
        {
            return CanDeleteFromPool(m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>());
        }

        /// <summary>
        /// Asks the user to confirm and, if accepted, starts deleting the given matches from the
        /// pool; null or empty input does nothing and shows no prompt. The sequence is enumerated
        /// several times, so a lazily built one is re-evaluated each time.
        /// </summary>
        public void DeleteFromPool(IEnumerable<IPresenterItemMatch> presenterItemMatchList)
        {
            if (presenterItemMatchList != null && presenterItemMatchList.Count() > 0)
            {
                string message = string.Empty;

                // A single match is named in the prompt; for several only the count is shown, e.g.
                // three matches give the plural text formatted with 3.
                if (presenterItemMatchList.Count() == 1)
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_CONFIRM_DELETE_VIDEO, GetMatchNameList(presenterItemMatchList));
                }
                else
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_CONFIRM_DELETE_VIDEOS, presenterItemMatchList.Count());
                }

                // Declining the confirmation returns without freezing or issuing a token, so
                // nothing needs undoing.
                if (m_itemLister.SystemUIHandler.LocalShellHandler.Confirm(message))
                {
                    m_presenterContext.FreezeManager.Freeze(FreezeContext.FROZEN_EDITION_STATE);

                    m_currentDeleteMatchesFromPoolToken = QueryTokenGenerator.GenerateNewQueryToken();
                    m_presenterItemMatchListDataUpdater.DeleteMatchesFromPool(m_presenterContext.EditionContextFactory.CreateSessionEditionContext(), presenterItemMatchList, m_currentDeleteMatchesFromPoolToken);
                }
            }
        }

        public bool CanDeleteFromPool(IEnumerable<IPresenterItemMatch> presenterItemMatchList)
        {
            return presenterItemMatchList != null && presenterItemMatchList.Count() > 0;
        }

        /// <summary>
        /// Promote and Unpromote differ only in the flag passed to PromoteMatchesInCollection (true
        /// here) and the token field they set.
        /// </summary>
        public void Promote()
        {
            m_presenterContext.FreezeManager.Freeze(FreezeContext.FROZEN_EDITION_STATE);

            m_currentPromoteToken = QueryTokenGenerator.GenerateNewQueryToken();
            m_presenterItemMatchListDataUpdater.PromoteMatchesInCollection(m_presenterContext.EditionContextFactory.CreateSessionEditionContext(), m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>(), true, m_currentPromoteToken);
        }

        public bool CanPromote()
        {
            return true;
        }

        public void Unpromote()
        {
            m_presenterContext.FreezeManager.Freeze(FreezeContext.FROZEN_EDITION_STATE);

            m_currentUnpromoteToken = QueryTokenGenerator.GenerateNewQueryToken();
            m_presenterItemMatchListDataUpdater.PromoteMatchesInCollection(m_presenterContext.EditionContextFactory.CreateSessionEditionContext(), m_itemLister.SelectedPresenterItems.Cast<IPresenterItemMatch>(), false, m_currentUnpromoteToken);
        }

        public bool CanUnpromote()
        {
            return true;
        }

        /// <summary>
        /// Shared error path for every updater request; it carries no token, so it unfreezes
        /// unconditionally and reports the exception only when one is given.
        /// </summary>
        private void PresenterItemMatchListDataUpdater_PresenterItemMatchListDataUpdaterError(Exception exception)
        {
            m_presenterContext.FreezeManager.Unfreeze(FreezeContext.FROZEN_EDITION_STATE);

            if (exception != null)
            {
                m_itemLister.SystemUIHandler.ReportException(exception);
            }
        }

        private void PresenterItemMatchListDataUpdater_PresenterItemMatchListDeletedFromPool(IEnumerable<IPresenterItemMatch> deletedMatchlist, IEnumerable<IPresenterItemMatch> notDeletedMatchlist, QueryToken queryToken)
        {
            // Unfreeze runs before the token check, so a result from a superseded request still
            // releases its freeze.
            m_presenterContext.FreezeManager.Unfreeze(FreezeContext.FROZEN_EDITION_STATE);

            if (m_currentDeleteMatchesFromPoolToken != queryToken)
            {
                return;
            }

            // Matches that could not be deleted are reported in one alert: a single one by name,
            // several by count plus the name list.
            if (notDeletedMatchlist != null && notDeletedMatchlist.Count() > 0)
            {
                string message = string.Empty;

                if (notDeletedMatchlist.Count() == 1)
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_ERROR_DELETE_VIDEO, GetMatchNameList(notDeletedMatchlist));
                }
                else
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_ERROR_DELETE_VIDEOS, notDeletedMatchlist.Count(), GetMatchNameList(notDeletedMatchlist));
                }

                m_itemLister.SystemUIHandler.LocalShellHandler.Alert(message);
            }

            // The page is refreshed only if something was deleted; a deletion that failed for
            // every match leaves the list as it is.
            if (deletedMatchlist != null && deletedMatchlist.Count() > 0)
            {
                m_itemLister.RefreshCurrentPage();
            }
        }

        private void PresenterItemMatchListDataUpdater_PresenterItemMatchListRemovedFromCollection(IEnumerable<IPresenterItemMatch> removedMatchlist, IEnumerable<IPresenterItemMatch> orphanMatchlist, QueryToken queryToken)
        {
            m_presenterContext.FreezeManager.Unfreeze(FreezeContext.FROZEN_EDITION_STATE);

            if (m_currentRemoveFromCollectionToken != queryToken)
            {
                return;
            }

            // Orphaned matches are reported as a warning in the same singular or plural form;
            // removed matches then trigger a page refresh.
            if (orphanMatchlist != null && orphanMatchlist.Count() > 0)
            {
                string message = string.Empty;

                if (orphanMatchlist.Count() == 1)
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_WARNING_ORPHAN_VIDEO, GetMatchNameList(orphanMatchlist));
                }
                else
                {
                    message = string.Format(OrganizerViewModelStrings.IDS_WARNING_ORPHAN_VIDEOS, orphanMatchlist.Count(), GetMatchNameList(orphanMatchlist));
                }

                m_itemLister.SystemUIHandler.LocalShellHandler.Alert(message);
            }

            if (removedMatchlist != null && removedMatchlist.Count() > 0)
            {
                m_itemLister.RefreshCurrentPage();
            }
        }

        private void PresenterItemMatchListDataUpdater_PresenterItemMatchListPromotedInCollection(IEnumerable<IPresenterItemMatch> promotedMatchlist, bool promoted, QueryToken queryToken)
        {
            m_presenterContext.FreezeManager.Unfreeze(FreezeContext.FROZEN_EDITION_STATE);

            // && binds tighter than ||, so the flag picks the token: a promote result is checked
            // against m_currentPromoteToken, an unpromote result against m_currentUnpromoteToken.
            if (promoted && m_currentPromoteToken != queryToken ||
                !promoted && m_currentUnpromoteToken != queryToken)
            {
                return;
            }

            // The ids go to the current collection with the promoted flag; with no current
            // collection the result is dropped after unfreezing.
            IPresenterItemCollection presenterItemCollection = m_presenterContext.LocationManager.GetCurrentCollection();
            if (presenterItemCollection != null)
            {
                presenterItemCollection.UpdatePromotionalMatchIdList(GetMatchIdList(promotedMatchlist), promoted);
            }
        }

        /// <summary>
        /// Collects ids in enumeration order; an empty list gives an empty array.
        /// </summary>
        private long[] GetMatchIdList(IEnumerable<IPresenterItemMatch> matchlist)
        {
            List<long> matchIdList = new List<long>();

            foreach (IPresenterItemMatch match in matchlist)
            {
                matchIdList.Add(match.Id);
            }

            return matchIdList.ToArray();
        }

        /// <summary>
        /// Joins names with commas, checking the length before each name is added, so the result
        /// can exceed MAX_MATCH_LIST_NAME_LENGTH by one name. With 300-character names: after the
        /// first the length is 300, not over 500, so a comma and the second name make 601; at the
        /// third the check sees 601 and returns those 601 characters plus " ...". An empty list
        /// returns an empty string.
        /// </summary>
        private string GetMatchNameList(IEnumerable<IPresenterItemMatch> matchlist)
        {
            string matchNameList = string.Empty;

            foreach (IPresenterItemMatch match in matchlist)
            {
                if (matchNameList.Length > MAX_MATCH_LIST_NAME_LENGTH)
                {
                    return matchNameList + " ...";
                }

                if (matchNameList.Length > 0)
                {
                    matchNameList += ",";
                }

                matchNameList += match.Name;
            }

            return matchNameList;
        }
    }
}
