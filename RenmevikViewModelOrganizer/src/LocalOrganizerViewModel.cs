/*
 * Builds the local organizer and keeps its list in step with the global cache. Init takes the
 * presenter context, makes sure the item factory has an extension factory, then creates one query
 * manager that the search view model, the browsing view model and its lister all share. The
 * browsing view model builds its lister with paging, sorting and a local match strategy, and
 * subscribes to the global cache's match added, removed and moved events to push changes into that
 * lister. Dispose undoes those subscriptions and the lister's static event subscription before the
 * base disposal.
 */
using System;

using Renmevik.Common.Presenter;
using Renmevik.Model.Data;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.ViewModel.Edit.Presenter;
using Renmevik.ViewModel.Organizer.Edit;
using Renmevik.ViewModel.Organizer.Navigation;
using Renmevik.ViewModel.Presenter;
using Renmevik.ViewModel.Session;
using Renmevik.ViewModel.Session.Presenter;

namespace Renmevik.ViewModel.Organizer
{
    /// <summary>
    /// Local Organizer Viewmodel class
    /// </summary>
    public class LocalOrganizerViewModel : OrganizerViewModelBase
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public LocalOrganizerViewModel() { }

        /// <summary>
        /// Initalizes the specified organizer init params.
        /// </summary>
        public override void Init(OrganizerInitParams organizerInitParams)
        {
            // There is no guard here: a null organizerInitParams fails on this line, and a null
            // PresenterContext fails on the next.
            m_presenterContext = organizerInitParams.PresenterContext;

            // The extension factory is set only when the shared factory has none, so one already
            // set is kept.
            if (m_presenterContext.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory == null)
                m_presenterContext.GlobalCacheManager.PresenterItemFactory.PresenterItemExtensionFactory = new PresenterItemViewModelFactory();
            
            // The query manager is owned by this organizer, so its queries refresh
            // BrowsingViewModel.PresenterItemListerViewModel; until m_browsingViewModel is
            // assigned below, a query refreshes nothing.
            m_queryManager = new QueryManagerBase(this);
            
            m_searchViewModel = new SearchViewModel(m_queryManager);

            // This is created last because it needs m_queryManager; the search view model, the
            // browsing view model and its lister then share one query manager and so one
            // SearchContext.
            m_browsingViewModel = new LocalBrowsingViewModel(m_presenterContext, m_queryManager);
        }

        #endregion Constructors

        #region Dispose

        /// <summary>
        /// Detaching runs whatever the value of disposing; the ?. cast skips it when the browsing
        /// view model is null or is not a LocalBrowsingViewModel.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The global cache outlives this view model, so the browsing view model's handlers leave it.
            (m_browsingViewModel as LocalBrowsingViewModel)?.DetachFromGlobalCache();
            base.Dispose(disposing);
        }

        #endregion Dispose
    }

    public class LocalBrowsingViewModel : BrowsingViewModelBase
    {
        #region Constructors
       

        public LocalBrowsingViewModel(IPresenterContext presenterContext, IQueryManager queryManager) : base(presenterContext, queryManager)
        {
            CreateSubViewModels(presenterContext);
        }

        #endregion

        #region public

        /// <summary>
        /// Detaches the handlers from the global cache, which outlives this view model, and the
        /// lister's from the current local match.
        /// </summary>
        public void DetachFromGlobalCache()
        {
            // Each removal names the same method as its subscription in CreateSubViewModels, and
            // the cast below expects PresenterItemListerViewModel to still be the local lister
            // built there.
            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchAdded -= HandlePresenterItemMatchAdded;
            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchRemoved -= HandlePresenterItemMatchRemoved;
            m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchMovedTo -= HandlePresenterItemMatchMovedTo;
            ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).DetachFromCurrentMatch();
        }

        #endregion

        #region private

        private void CreateSubViewModels(IPresenterContext presenterContext)
        {
            LocalPresenterItemListerViewModel presenterItemListerViewModel = new LocalPresenterItemListerViewModel(m_queryManager);
            presenterItemListerViewModel.PagingViewModel = new PagingViewModel(presenterItemListerViewModel, int.MaxValue);
            presenterItemListerViewModel.SortingViewModel = new SortingViewModel(m_queryManager);
            presenterItemListerViewModel.ApplyStrategy(
                new LocalPresenterItemListerMatchStrategy(presenterItemListerViewModel, m_presenterContext));
            // Assigning through the property hooks the lister's GetNextPresenterItemCompleted
            // event for forwarding and raises the change notification.
            PresenterItemListerViewModel = presenterItemListerViewModel;

            // set the binding action of the collection change
            presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchAdded += HandlePresenterItemMatchAdded;
            // These handlers are detached by DetachFromGlobalCache, when the organizer is disposed.
            presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchRemoved += HandlePresenterItemMatchRemoved;
            presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemMatchMovedTo += HandlePresenterItemMatchMovedTo;

        }

        /// <summary>
        /// With a current collection, a new match is added only if its OwnerCollectionList contains
        /// that collection; with none, every added match is listed. For example, a match owned by
        /// collections A and B shows up while browsing A but not while browsing C.
        /// </summary>
        private void HandlePresenterItemMatchAdded(IPresenterItemMatch presenterItemMatch)
        {
            if (PresenterItemCollection != null)
            {
                if (presenterItemMatch.OwnerCollectionList.Contains(PresenterItemCollection))
                    ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).AddPresenterItemMatch(presenterItemMatch);
            }
            else
            {
                ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).AddPresenterItemMatch(presenterItemMatch);
            }
        }

        /// <summary>
        /// Removal is forwarded whatever the current collection, with the index the cache reports.
        /// </summary>
        private void HandlePresenterItemMatchRemoved(IPresenterItemMatch presenterItemMatch, int index)
        {
            ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).RemovePresenterItemMatch(presenterItemMatch, index);
        }

        /// <summary>
        /// With no current collection a move changes nothing. Otherwise ids decide: while browsing
        /// collection 5, a move from 5 to 8 removes the match (passing index 0), a move from 3 to 5
        /// adds it, and a move between two other collections is ignored.
        /// </summary>
        private void HandlePresenterItemMatchMovedTo(IPresenterItemMatch presenterItemMatch, IPresenterItemCollection fromCollection, IPresenterItemCollection toCollection)
        {
            if (PresenterItemCollection != null)
            {
                if (PresenterItemCollection.Id == fromCollection.Id)
                {
                    ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).RemovePresenterItemMatch(presenterItemMatch, 0);
                }
                else if (PresenterItemCollection.Id == toCollection.Id)
                {
                    ((LocalPresenterItemListerViewModel)PresenterItemListerViewModel).AddPresenterItemMatch(presenterItemMatch);
                }
            }
        }

        #endregion
    }
}
