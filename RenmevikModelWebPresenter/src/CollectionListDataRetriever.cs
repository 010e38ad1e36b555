using System;
using System.ComponentModel;
using Renmevik.Library.Base;
using Renmevik.Common.ErrorHandling;
using Renmevik.Model.Session;
using Renmevik.Model.Presenter;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of <see cref="IPresenterItemCollectionListDataRetriever"/> using <see cref="WebServiceClient"/>.
	/// </summary>
	public class CollectionListDataRetriever : IPresenterItemCollectionListDataRetriever
	{
		#region Private Fields

		/// <summary>
		///		The presenter data global cache
		/// </summary>
		private PresenterCommon.ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;

		/// <summary>
		///		The wrapped web service instance
		/// </summary>
		private WebServiceClient m_webService = null;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionListDataRetriever" /> class.
		/// </summary>
		/// <param name="presenterDataGlobalCache">The presenter data global cache.</param>
		internal CollectionListDataRetriever( PresenterCommon.ICommonPresenterDataGlobalCache presenterDataGlobalCache )
		{
			if ( presenterDataGlobalCache == null)
			{
				throw new ArgumentNullException( "Cannot create a CollectionListDataRetriever with null IpresenterDataGlobalCache" );
			}
			this.m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		#region IPresenterItemCollectionListDataRetriever Members

		/// <summary>
		///		Return (or create one if needed) the inner <see cref="WebServiceClient"/> instance
		/// </summary>
		/// <returns>A <see cref="WebServiceClient"/> instance</returns>
		private WebServiceClient GetInnerWebServiceInstance()
		{
			if ( m_webService == null)
			{
				// The client is created lazily on first use and the completion handler is attached
				// only here, so it is attached exactly once however many retrievals are started.
				this.m_webService = WebServiceClient.Create();
				this.m_webService.GetManageableCollectionListCompleted += new EventHandler<AsyncCompletedEventArgs<CollectionBasic[]>>(OnGetManageableCollectionListCompleted);
			}
			return this.m_webService;
		}

		/// <summary>
		/// Occurs when manageable PresenterItemCollections list is retrieved.
		/// </summary>
		public event PresenterItemCollectionListRetrievedHandler ManageablePresenterItemCollectionListRetrieved;

		/// <summary>
		/// Occurs when distant database access cause error. 
		/// </summary>
		public event DataAccessorErrorHandler PresenterItemCollectionListDataRetrieverError;

		/// <summary>
		///	Retrieves the manageable presenter item collection list.
		/// </summary>
		/// <param name="sessionManager">the source <see cref="ISessionManager"/></param>
		/// <param name="locationManager">the source <see cref="Presenter.ILocationManager"/></param>
		/// <param name="queryToken">Can be used to associate behavior with response later on.</param>
		public void RetrieveManageablePresenterItemCollectionList(ISessionManager sessionManager, Presenter.ILocationManager locationManager, QueryToken queryToken)
		{
			if ( locationManager == null)
			{
				throw new ArgumentNullException("Cannot RetrieveCollectionList with null locationManager in CollectionListDataRetriever");
			}
			// sessionManager is not null-checked, so a null session fails here with a
			// NullReferenceException rather than an ArgumentNullException.
			GetInnerWebServiceInstance().GetManageableCollectionListAsync(locationManager.LocationContext.ChannelId, sessionManager.SecurityToken, queryToken);
		}

		/// <summary>
		///		Called when collection list is completed
		/// </summary>
		/// <param name="sender">Web service</param>
		/// <param name="e">The result</param>
		private void OnGetManageableCollectionListCompleted(object sender, AsyncCompletedEventArgs<CollectionBasic[]> e)
		{
			// Transport and service failures are turned into a single DataRetrieverException and
			// reported through the error event; the list event is then not raised.
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if ( ex != null)
			{
				this.NotifyPresenterItemCollectionListDataRetrieverError(
					new DataRetrieverException(
					"Cannot get manageable collections list",
					ex));
				return;
			}
			
			// A call that succeeds but returns no array is also treated as an error, so listeners
			// never receive a null list.
			if (e.Result == null)
			{ 
				NotifyPresenterItemCollectionListDataRetrieverError(
					new DataRetrieverException(
					"GetManageableCollectionListCompleted() : result is null"
					));
				return;
			}
			if( ManageablePresenterItemCollectionListRetrieved != null)
			{			
				// The raw result is merged into the shared cache first, and listeners get the
				// cached list, not the array from the service.
				ManageablePresenterItemCollectionListRetrieved(
					m_presenterDataGlobalCache.UpdateOrCreatePresenterItemCollectionList( e.Result),
					e.UserState as QueryToken);
			}			
		}

		#endregion

		/// <summary>
		///		Notify the retriever error
		/// </summary>
		/// <param name="ex">The source exception</param>
		private void NotifyPresenterItemCollectionListDataRetrieverError(Exception ex)
		{
			// With no subscriber, errors are dropped without a trace.
			if( this.PresenterItemCollectionListDataRetrieverError != null)
			{
				this.PresenterItemCollectionListDataRetrieverError(ex);
			}
		}
	}
}
