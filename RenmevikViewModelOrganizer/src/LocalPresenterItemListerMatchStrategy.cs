/*
 * Keeps the lister's list of presenter items in step with local matches. Single matches are
 * inserted at the position the current sort implies, or removed, and a completed retrieval
 * replaces the whole list. AddPresenterItemMatch and RemovePresenterItemMatch each raise the
 * list-changed notification and adjust TotalItemCount. RetrievePresenterItemList sets
 * m_isRetrieveing, and the RaisePresenterItemListChanged override drops every notification while
 * it is set. The flag is cleared only when the retrieved handler applies a result carrying the
 * current query token.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Organizer
{
    public class LocalPresenterItemListerMatchStrategy : PresenterItemListerMatchStrategy
    {
        public LocalPresenterItemListerMatchStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext)
            : base(itemLister, presenterContext)
        {
        }

        public LocalPresenterItemListerMatchStrategy(PresenterItemListerViewModelBase itemLister, IPresenterContext presenterContext, IPresenterItemMatchListDataRetriever presenterItemMatchListDataRetriever)
            : base(itemLister, presenterContext, presenterItemMatchListDataRetriever)
        {
        }

        #region properties

        /// <summary>
        /// While true, adds and removes still change m_presenterItemList but raise no notification.
        /// A stale result leaves it set, so notifications stay suppressed until a current result
        /// arrives.
        /// </summary>
        bool m_isRetrieveing = false;

        #endregion properties


        #region methods

        /// <summary>
        /// A match already in the list is ignored, with no notification and no count change.
        /// Without a sorting view model or sorting context the match is appended.
        /// </summary>
        public void AddPresenterItemMatch(IPresenterItemMatch piMatch)
        {
            if (!m_presenterItemList.Contains(piMatch))
            {
                if (m_itemLister.SortingViewModel != null && m_itemLister.SortingViewModel.SortingContext != null)
                {
                    SortingContext sortingContext = m_itemLister.SortingViewModel.SortingContext;

                    // Each sorted case finds the first existing item the new one must precede and
                    // inserts at that item's position. When no such item is found, the new item is
                    // appended.
                    switch (sortingContext.SortOrder)
                    {
                        // The new item goes before the first item whose CreatedDate is earlier, so
                        // the list runs newest first whatever IsAscending says. With dates 10, 8,
                        // 5, a new 7 lands before 5 and gives 10, 8, 7, 5. Local matches are never promoted,
                        // so PublishMatchesFirst (My Videos' default) is by creation date too.
                        case SortingContext.SortOrderEnum.Date:
                        case SortingContext.SortOrderEnum.PublishMatchesFirst:
                        case SortingContext.SortOrderEnum.CreationDateTime:
                        case SortingContext.SortOrderEnum.SortByCreationDate:
                        {
                            IPresenterItem piFoundItemAfter = null;
                            bool found = false;
                            if (m_presenterItemList.Count > 0)
                            {
                                // Equal dates compare as 0 and don't stop the loop, so a new item
                                // goes after existing items with the same date: with 10, 7, 5 a
                                // new 7 lands between the old 7 and 5.
                                foreach (IPresenterItem pi in m_presenterItemList)
                                {
                                    int result = DateTime.Compare(pi.CreatedDate, piMatch.CreatedDate);

                                    if (result < 0)
                                    {
                                        piFoundItemAfter = pi;
                                        break;
                                    }
                                }
                            }
                            if (piFoundItemAfter != null)
                            {
                                // The loop keeps no index, so the found item's position is looked
                                // up again.
                                int indexOfItemAfter = m_presenterItemList.IndexOf(piFoundItemAfter);
                                m_presenterItemList.Insert(indexOfItemAfter, piMatch);
                                found = true;
                            }

                            if (!found)
                            {
                                m_presenterItemList.Add(piMatch);
                            }
                        }
                        break;

                        // Same walk as the creation-date case but on ModifiedDate, and likewise
                        // newest first regardless of IsAscending.
                        case SortingContext.SortOrderEnum.ModificationDateTime:
                        case SortingContext.SortOrderEnum.SortByLastModificationDate:
                        {
                            IPresenterItem piFoundItemAfter = null;
                            bool found = false;
                            if (m_presenterItemList.Count > 0)
                            {
                                foreach (IPresenterItem pi in m_presenterItemList)
                                {
                                    int result = DateTime.Compare(pi.ModifiedDate, piMatch.ModifiedDate);

                                    if (result < 0)
                                    {
                                        piFoundItemAfter = pi;
                                        break;
                                    }
                                }
                            }
                            if (piFoundItemAfter != null)
                            {
                                int indexOfItemAfter = m_presenterItemList.IndexOf(piFoundItemAfter);
                                m_presenterItemList.Insert(indexOfItemAfter, piMatch);
                                found = true;
                            }

                            if (!found)
                            {
                                m_presenterItemList.Add(piMatch);
                            }
                        }
                        break;

                        case SortingContext.SortOrderEnum.Name:
                        case SortingContext.SortOrderEnum.SortByName:
                        {
                            IPresenterItem piFoundItemAfter = null;
                            // Names are compared with diacritics removed, using String.Compare's
                            // culture-sensitive, case-sensitive ordering.
                            string piMatchTitle = DataFormatter.RemoveDiacritics(piMatch.Name);
                            bool found = false;
                            if (m_presenterItemList.Count > 0)
                            {
                                foreach (IPresenterItem pi in m_presenterItemList)
                                {

                                    string piTitle = DataFormatter.RemoveDiacritics(pi.Name);

                                    int result = String.Compare(piTitle, piMatchTitle);

                                    // Ascending stops at the first name that sorts after the new
                                    // one: with Apple, Cherry, a new Banana goes before Cherry.
                                    // Descending stops at the first name that sorts before it:
                                    // with Cherry, Apple, it goes before Apple. Equal names never
                                    // stop the loop, so the new item follows them.
                                    if (m_itemLister.SortingViewModel.SortingContext.IsAscending && result >= 1)
                                    {
                                        piFoundItemAfter = pi;
                                        break;
                                    }
                                    else if (!m_itemLister.SortingViewModel.SortingContext.IsAscending && result < 0)
                                    {
                                        piFoundItemAfter = pi;
                                        break;
                                    }
                                }
                            }
                            if (piFoundItemAfter != null)
                            {
                                int indexOfItemAfter = m_presenterItemList.IndexOf(piFoundItemAfter);
                                m_presenterItemList.Insert(indexOfItemAfter, piMatch);
                                found = true;
                            }

                            if (!found)
                            {
                                m_presenterItemList.Add(piMatch);
                            }
                        }
                        break;

                        // Any other sort order just appends.
                        default:
                            m_presenterItemList.Add(piMatch);
                            break;
                    }
                }
                else
                {
                    m_presenterItemList.Add(piMatch);
                }

                // Listeners notified here still see the count from before the increment below.
                RaisePresenterItemListChanged();

                ++TotalItemCount;
            }
        }

        /// <summary>
        /// Removal is by equality, not by the index argument. A match that is not in the list
        /// changes nothing.
        /// </summary>
        public void RemovePresenterItemMatch(IPresenterItemMatch piMatch, int index)
        {
            if (m_presenterItemList.Contains(piMatch))
            {
                m_presenterItemList.Remove(piMatch);

                RaisePresenterItemListChanged();

                --TotalItemCount;
            }
        }

        /// <summary>
        /// The flag is set before the base starts the request, so notifications are suppressed for
        /// the whole time the request is outstanding.
        /// </summary>
        protected override void RetrievePresenterItemList(SearchContext searchContext)
        {
            m_isRetrieveing = true;
            base.RetrievePresenterItemList(searchContext);
        }

        protected override void PresenterItemMatchListDataRetriever_PresenterItemMatchListRetrieved(IEnumerable<IPresenterItemMatch> presenterItemMatchList, QueryToken queryToken)
        {
            // The lister's retrieving state is cleared even for a stale result.
            m_itemLister.SetRetrievingData(false, FreezeContext.PresenterItemList);

            if (!IsCurrentRetrieveToken(queryToken))
            {
                return;
            }


            // The retrieved matches replace the list in the order delivered, discarding any adds
            // or removes made meanwhile. They are not re-sorted, and TotalItemCount is left as it
            // is.
            this.m_presenterItemList = new List<IPresenterItem>(presenterItemMatchList);

            // Cleared before raising, otherwise the override would swallow this notification.
            m_isRetrieveing = false;

            RaisePresenterItemListChanged();
        }

        protected override void RaisePresenterItemListChanged()
        {
            if (!m_isRetrieveing)
            {
                base.RaisePresenterItemListChanged();
            }
        }

        #endregion methods
    }
}
