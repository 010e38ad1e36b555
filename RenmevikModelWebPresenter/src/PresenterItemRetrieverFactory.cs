using System;
using Renmevik.Model.Presenter;
using Renmevik.Library.Base;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implement <see cref="IPresenterItemRetrieverFactory"/>.
	/// Create PresenterItemRetriever instances on demande.
	/// </summary>
	public class PresenterItemRetrieverFactory : IPresenterItemRetrieverFactory
	{
		#region Private fields

		/// <summary>
		///		The source <see cref="PresenterCommon.ICommonPresenterDataGlobalCache "/>
		/// </summary>
		private PresenterCommon.ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="PresenterItemRetrieverFactory" /> class.
		/// </summary>
		/// <param name="presenterDataGlobalCache">The presenter data global cache.</param>
		internal PresenterItemRetrieverFactory( PresenterCommon.ICommonPresenterDataGlobalCache presenterDataGlobalCache )
		{
			// Every retriever this factory creates shares this cache, so it is checked once here
			// rather than in each retriever.
			if ( presenterDataGlobalCache == null)
			{
				throw new ArgumentNullException( "Cannot create a WebDataModel.DataRetrieverFactory with null IpresenterDataGlobalCache" );
			}
			this.m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		#region IDataRetrieverFactory Members

		/// <summary>
		///		Create an instance of IPresenterItemMatchListDataRetriever
		/// </summary>
		/// <returns>A new instance of IPresenterItemMatchListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemMatchListDataRetriever CreatePresenterItemMatchListDataRetriever()
		{
			// Each call returns a new retriever; none are pooled or reused, so callers own their
			// instances.
			return new MatchListDataRetriever( m_presenterDataGlobalCache);
		}

		/// <summary>
		///		Create an instance of IPresenterItemSegmentListDataRetriever
		/// </summary>
		/// <param name="withInternalCache">if set to <c>true</c> this instance will use an internal cache.</param>
		/// <returns>A new instance of IPresenterItemSegmentListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemSegmentListDataRetriever CreatePresenterItemSegmentListDataRetriever(bool withInternalCache)
		{
			// withInternalCache is passed straight through; what it changes is decided by
			// SegmentListDataRetriever.
			return new SegmentListDataRetriever(m_presenterDataGlobalCache, withInternalCache);
		}

		/// <summary>
		///		Create an instance of IPresenterItemCollectionListDataRetriever
		/// </summary>
		/// <returns>A new instance of IPresenterItemCollectionListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemCollectionListDataRetriever CreatePresenterItemCollectionListDataRetriever()
		{
			return new CollectionListDataRetriever( this.m_presenterDataGlobalCache);
		}
		
		/// <summary>
		///		Create an instance of IPresenterItemTaggingTemplateListDataRetriever
		/// </summary>
		/// <returns>A new instance of IPresenterItemTaggingTemplateListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemTaggingTemplateListDataRetriever CreatePresenterItemTaggingTemplateListDataRetriever()
		{
			return new TaggingTemplateListDataRetriever( m_presenterDataGlobalCache);
		}

		/// <summary>
		/// Creates a new instance of IPresenterItemMatchListDataRetriever for to retrieve favorite matches list.
		/// </summary>
		/// <returns>A new instance of IPresenterItemMatchListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemMatchListDataRetriever CreateFavoritePresenterItemMatchDataRetriever()
		{
			// Favorite matches get a type of their own but are exposed through the same match-list
			// interface as ordinary matches.
			return new FavoriteMatchListDataRetriever( m_presenterDataGlobalCache);
		}

		/// <summary>
		///		Create an instance of IPresenterItemPlaylistListDataRetriever
		/// </summary>
		/// <returns>A new instance of IPresenterItemPlaylistListDataRetriever / WebDataModel implementation</returns>
		public IPresenterItemPlaylistListDataRetriever CreatePresenterItemPlaylistListDataRetriever()
		{
			return new PlaylistListDataRetriever( m_presenterDataGlobalCache);
		}
		#endregion
	}
}
