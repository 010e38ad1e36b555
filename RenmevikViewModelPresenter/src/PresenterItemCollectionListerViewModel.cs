/*
 * Lists the collections of a presenter context. Init creates the retriever and subscribes to it.
 * DisplayContent sends a request with a new token, and the answer is kept only when it carries
 * that token; the device's own collection is then split off from the rest. Every change of the
 * list passes through SetLists, which drops deleted collections, sorts by the current order and
 * watches each listed collection. A rename, a deletion, a collection added to the local cache or a
 * new sort order runs SetLists again on the current list. Dispose removes the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Session;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Lists the collections of a presenter context through its collection list retriever; a
	/// retrieval's answer is taken only when it carries the token of the latest request.
	/// </summary>
	public class PresenterItemCollectionListerViewModel : ContentListerViewModel, IPresenterItemCollectionListerViewModel
	{
		enum SortOrder
		{
			AlphaAZ,
			AlphaZA,
			MostContent
		}

		#region Fields

		IPresenterContext m_presenterContext;
		IPresenterItemCollectionListDataRetriever m_dataRetriever;
		/// <summary>
		/// Token of the latest request; an answer to any earlier request is ignored.
		/// </summary>
		QueryToken m_queryToken;
		List<IPresenterItemCollection> m_presenterItemCollectionList;
		IPresenterItemCollection m_localPresenterItemCollection;
		IPresenterItemCollection m_selectedPICollection;
		/// <summary>
		/// A-Z until another sort is chosen, and kept across reloads.
		/// </summary>
		SortOrder m_sortOrder = SortOrder.AlphaAZ;

		#endregion Fields

		/// <summary>
		/// Binds the lister to the context whose collections it lists.
		/// </summary>
		public void Init(IPresenterContext presenterContext, IPresenterItemRetrieverFactory presenterItemRetrieverFactory)
		{
			m_presenterContext = presenterContext;
			m_dataRetriever = presenterItemRetrieverFactory.CreatePresenterItemCollectionListDataRetriever();
			m_dataRetriever.ManageablePresenterItemCollectionListRetrieved += DataRetriever_ListRetrieved;
			m_dataRetriever.PresenterItemCollectionListDataRetrieverError += DataRetriever_Error;
			if (!presenterContext.IsWeb)
			{
				// A collection made in the local library joins the list at once.
				presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded += Cache_PresenterItemAdded;
			}
		}

		#region Properties

		public IList<IPresenterItemCollection> PresenterItemCollectionList
		{
			get { return m_presenterItemCollectionList; }
		}

		public IPresenterItemCollection LocalPresenterItemCollection
		{
			get { return m_localPresenterItemCollection; }
		}

		public IPresenterItemCollection SelectedPICollection
		{
			get { return m_selectedPICollection; }
			set
			{
				if (m_selectedPICollection != value)
				{
					m_selectedPICollection = value;
					RaisePropertyChanged("SelectedPICollection");
				}
			}
		}

		public bool IsActive
		{
			get { return IsActivated; }
		}

		public override bool HasContentData
		{
			get { return m_presenterItemCollectionList != null; }
		}

		public override int ContentCount
		{
			get { return m_presenterItemCollectionList == null ? 0 : m_presenterItemCollectionList.Count; }
		}

		#endregion Properties

		#region Methods

		public override void DisplayContent()
		{
			// Before Init, and after Dispose clears the retriever, nothing is requested.
			if (m_dataRetriever == null)
			{
				return;
			}

			// A new token on every call makes the answer to an earlier call fail the comparison in
			// DataRetriever_ListRetrieved.
			m_queryToken = QueryTokenGenerator.GenerateNewQueryToken();
			// Cleared by the answer carrying this token or by an error.
			IsRetrievingData = true;
			m_dataRetriever.RetrieveManageablePresenterItemCollectionList(m_presenterContext.SessionManager, m_presenterContext.LocationManager, m_queryToken);
		}

		public override void ClearContent()
		{
			// With a null list HasContentData is false and ContentCount is 0.
			SetLists(null, null);
		}

		public override void Reset()
		{
			ClearContent();
		}

		public void SortAlphaAZ()
		{
			Sort(SortOrder.AlphaAZ);
		}

		public void SortAlphaZA()
		{
			Sort(SortOrder.AlphaZA);
		}

		public void SortMostContent()
		{
			Sort(SortOrder.MostContent);
		}

		public void Dispose()
		{
			if (m_dataRetriever != null)
			{
				m_dataRetriever.ManageablePresenterItemCollectionListRetrieved -= DataRetriever_ListRetrieved;
				m_dataRetriever.PresenterItemCollectionListDataRetrieverError -= DataRetriever_Error;
				// Clearing the retriever makes a second Dispose do nothing and stops
				// DisplayContent.
				m_dataRetriever = null;
				WatchCollections(false);
				if (!m_presenterContext.IsWeb)
				{
					m_presenterContext.GlobalCacheManager.PresenterDataGlobalCache.PresenterItemAdded -= Cache_PresenterItemAdded;
				}
			}
		}

		void Sort(SortOrder sortOrder)
		{
			m_sortOrder = sortOrder;
			// Without a list only the order is stored; SetLists applies it when the next answer
			// arrives.
			if (m_presenterItemCollectionList != null)
			{
				SetLists(m_presenterItemCollectionList, m_localPresenterItemCollection);
			}
		}

		List<IPresenterItemCollection> Sorted(IEnumerable<IPresenterItemCollection> collections)
		{
			switch (m_sortOrder)
			{
				case SortOrder.AlphaZA:
					// Null names sort as empty strings, compared by current culture ignoring case.
					return collections.OrderByDescending(c => c.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).ToList();
				case SortOrder.MostContent:
					// The most children come first, with ties in A-Z order. For example, b(5),
					// a(5), c(2) gives a, b, c.
					return collections.OrderByDescending(c => c.GetChildCount()).ThenBy(c => c.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).ToList();
				default:
					return collections.OrderBy(c => c.Name ?? string.Empty, StringComparer.CurrentCultureIgnoreCase).ToList();
			}
		}

		void SetLists(IEnumerable<IPresenterItemCollection> collections, IPresenterItemCollection localCollection)
		{
			// Handlers leave the old items before the list is replaced and join the new items
			// after, so a collection dropped from the list stops being watched.
			WatchCollections(false);
			// Passing the current list back, as Sort and the handlers do, sorts it again and drops
			// items that have become Deleted.
			m_presenterItemCollectionList = collections == null ? null : Sorted(collections.Where(c => c.State != PresenterItemStateEnum.Deleted));
			m_localPresenterItemCollection = localCollection;
			WatchCollections(true);
			RaisePropertyChanged("LocalPresenterItemCollection");
			RaisePropertyChanged("PresenterItemCollectionList");
			RaisePropertyChanged("ContentCount");
		}

		/// <summary>
		/// A listed collection renamed or deleted takes its place in the list, or leaves it, at once.
		/// </summary>
		void WatchCollections(bool watch)
		{
			// A null list is walked as empty. Removing before adding leaves at most one handler
			// per collection.
			foreach (IPresenterItemCollection collection in m_presenterItemCollectionList ?? new List<IPresenterItemCollection>())
			{
				collection.PropertyChanged -= Collection_PropertyChanged;
				if (watch)
				{
					collection.PropertyChanged += Collection_PropertyChanged;
				}
			}
		}

		#endregion Methods

		#region Event handlers

		void Collection_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Any rename sorts again. A state change counts only when the collection became
			// Deleted, which SetLists then drops.
			if (m_presenterItemCollectionList != null && (e.PropertyName == "Name" || (e.PropertyName == "State" && ((IPresenterItem)sender).State == PresenterItemStateEnum.Deleted)))
			{
				SetLists(m_presenterItemCollectionList, m_localPresenterItemCollection);
			}
		}

		void DataRetriever_ListRetrieved(IEnumerable<IPresenterItemCollection> presenterItemCollectionList, QueryToken queryToken)
		{
			if (queryToken != m_queryToken)
			{
				return;
			}

			// Listed once, so the search for the local collection and the filter below see the
			// same items.
			var all = presenterItemCollectionList.ToList();
			// Only the local library has the device's own collection; the server's are all listed.
			var local = m_presenterContext.IsWeb ? null : all.FirstOrDefault(c => c.Id == PICollection.DefaultLocalCollectionId);
			IsRetrievingData = false;
			// The local collection is excluded from the main list and kept in
			// LocalPresenterItemCollection.
			SetLists(all.Where(c => c != local), local);
		}

		void Cache_PresenterItemAdded(IPresenterItem presenterItem)
		{
			IPresenterItemCollection collection = presenterItem as IPresenterItemCollection;
			// A collection is added only once the list is loaded, only if it is not the local
			// collection and only if it is not already listed; SetLists then sorts it into place.
			if (collection != null && m_presenterItemCollectionList != null && collection != m_localPresenterItemCollection && !m_presenterItemCollectionList.Contains(collection))
			{
				SetLists(m_presenterItemCollectionList.Concat(new[] { collection }), m_localPresenterItemCollection);
			}
		}

		void DataRetriever_Error(Exception exception)
		{
			// The retrieval flag is cleared in every case, and the exception is reported only when
			// a SystemUIHandler is set.
			IsRetrievingData = false;
			if (SystemUIHandler != null)
			{
				SystemUIHandler.ReportException(exception);
			}
		}

		#endregion Event handlers
	}
}
