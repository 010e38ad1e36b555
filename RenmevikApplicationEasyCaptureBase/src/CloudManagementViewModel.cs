using System;
using System.Collections.Generic;
using System.Linq;
using Renmevik.Library.Base;
using Renmevik.Model.LocalPresenter;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel;

namespace Renmevik.Application.EasyCaptureBase
{
	/// <summary>
	/// The figures of the local library against the cloud: its videos and their size, the
	/// collections bound to the server, the videos in them, and those of them whose media are on
	/// the device (available off line) with their size. They are read when the view model is
	/// activated.
	/// </summary>
	public class CloudManagementViewModel : ViewModelBase, IDisposable
	{
		#region Fields

		IPresenterContext m_presenterContext;
		IPresenterItemMatchListDataRetriever m_matchListDataRetriever;
		IPresenterItemCollectionListDataRetriever m_collectionListDataRetriever;
		ILocationManager m_wholeLibraryLocation;
		QueryToken m_queryToken;

		#endregion Fields

		/// <summary>
		/// Binds the view model to the local library's presenter context.
		/// </summary>
		public void Init(IPresenterContext localPresenterContext)
		{
			m_presenterContext = localPresenterContext;
			m_matchListDataRetriever = m_presenterContext.PresenterItemRetrieverFactory.CreatePresenterItemMatchListDataRetriever();
			m_collectionListDataRetriever = m_presenterContext.PresenterItemRetrieverFactory.CreatePresenterItemCollectionListDataRetriever();
			// The library's location (no collection): every match of the library.
			m_wholeLibraryLocation = new LocationManager(m_presenterContext.GlobalCacheManager);

			m_matchListDataRetriever.PresenterItemMatchListRetrieved += MatchListDataRetriever_ListRetrieved;
			m_matchListDataRetriever.PresenterItemMatchListDataRetrieverError += DataRetriever_Error;
			m_collectionListDataRetriever.ManageablePresenterItemCollectionListRetrieved += CollectionListDataRetriever_ListRetrieved;
			m_collectionListDataRetriever.PresenterItemCollectionListDataRetrieverError += DataRetriever_Error;
		}

		#region Properties

		/// <summary>True once the library's videos were read.</summary>
		public bool MatchListIsRetrieved { get; private set; }

		public int MatchesInLocalLibraryCount { get; private set; }

		/// <summary>The size in bytes of the media of the library's videos on the device.</summary>
		public float SizeOfMatchesInLocalLibrary { get; private set; }

		public int SynchronizedCollectionCount { get; private set; }

		/// <summary>The videos of the collections bound to the server.</summary>
		public int SynchronizedMatchesOnLineCount { get; private set; }

		/// <summary>The videos of the collections bound to the server whose media are on the device.</summary>
		public int SynchronizedMatchesOffLineCount { get; private set; }

		/// <summary>The size in bytes of the media of those videos.</summary>
		public float SizeOfSynchronizedMatchesOffLine { get; private set; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Activating reads the figures again.
		/// </summary>
		public void Activate(bool isActive)
		{
			if (isActive && m_presenterContext != null)
			{
				m_queryToken = QueryTokenGenerator.GenerateNewQueryToken();
				m_collectionListDataRetriever.RetrieveManageablePresenterItemCollectionList(m_presenterContext.SessionManager, m_wholeLibraryLocation, m_queryToken);
				m_matchListDataRetriever.RetrievePresenterItemMatchList(m_presenterContext.SessionManager, m_wholeLibraryLocation, null, 0, long.MaxValue - 1, m_queryToken, null);
			}
		}

		public void Dispose()
		{
			if (m_matchListDataRetriever != null)
			{
				m_matchListDataRetriever.PresenterItemMatchListRetrieved -= MatchListDataRetriever_ListRetrieved;
				m_matchListDataRetriever.PresenterItemMatchListDataRetrieverError -= DataRetriever_Error;
				m_collectionListDataRetriever.ManageablePresenterItemCollectionListRetrieved -= CollectionListDataRetriever_ListRetrieved;
				m_collectionListDataRetriever.PresenterItemCollectionListDataRetrieverError -= DataRetriever_Error;
				m_matchListDataRetriever = null;
				m_collectionListDataRetriever = null;
			}
		}

		void SetFigure<T>(T value, T current, Action<T> set, string propertyName)
		{
			if (!EqualityComparer<T>.Default.Equals(value, current))
			{
				set(value);
				RaisePropertyChanged(propertyName);
			}
		}

		#endregion Methods

		#region Event handlers

		void CollectionListDataRetriever_ListRetrieved(IEnumerable<IPresenterItemCollection> presenterItemCollectionList, QueryToken queryToken)
		{
			if (queryToken == m_queryToken)
			{
				SetFigure(presenterItemCollectionList.Count(c => c.IsSynchronized), SynchronizedCollectionCount, v => SynchronizedCollectionCount = v, "SynchronizedCollectionCount");
			}
		}

		void MatchListDataRetriever_ListRetrieved(IEnumerable<IPresenterItemMatch> presenterItemMatchList, QueryToken queryToken)
		{
			if (queryToken != m_queryToken)
			{
				return;
			}

			var matches = presenterItemMatchList.ToList();
			var synchronized = matches.Where(m => m is IPresenterItemSynchronization && ((IPresenterItemSynchronization)m).IsInSyncCollection).ToList();
			var offLine = synchronized.Where(m => m.MediaAreLocal).ToList();

			SetFigure(matches.Count, MatchesInLocalLibraryCount, v => MatchesInLocalLibraryCount = v, "MatchesInLocalLibraryCount");
			SetFigure((float)matches.Where(m => m.MediaAreLocal).Sum(m => m.OverallMediaSizeInBytes), SizeOfMatchesInLocalLibrary, v => SizeOfMatchesInLocalLibrary = v, "SizeOfMatchesInLocalLibrary");
			SetFigure(synchronized.Count, SynchronizedMatchesOnLineCount, v => SynchronizedMatchesOnLineCount = v, "SynchronizedMatchesOnLineCount");
			SetFigure(offLine.Count, SynchronizedMatchesOffLineCount, v => SynchronizedMatchesOffLineCount = v, "SynchronizedMatchesOffLineCount");
			SetFigure((float)offLine.Sum(m => m.OverallMediaSizeInBytes), SizeOfSynchronizedMatchesOffLine, v => SizeOfSynchronizedMatchesOffLine = v, "SizeOfSynchronizedMatchesOffLine");
			SetFigure(true, MatchListIsRetrieved, v => MatchListIsRetrieved = v, "MatchListIsRetrieved");
		}

		void DataRetriever_Error(Exception exception)
		{
			if (SystemUIHandler != null)
			{
				SystemUIHandler.ReportException(exception);
			}
		}

		#endregion Event handlers
	}
}
