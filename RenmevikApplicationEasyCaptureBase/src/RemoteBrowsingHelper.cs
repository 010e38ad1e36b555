/*
 * Wraps the event-driven loading of a remote organizer view model in tasks that callers can await.
 * LoadPlayerContextAsync checks that the context is a player context. If no content is referenced,
 * it returns the first listed presenter item at once. Otherwise it attaches success and error
 * handlers to the global cache manager, asks it to load the match, and completes from whichever
 * handler fires first. LoadBrowsingContext follows the same pattern with property-change listeners
 * on the browsing view model and its item lister. In both methods the handlers detach themselves
 * when they complete the task.
 */
namespace Renmevik.Application.EasyCaptureBase
{
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.Threading.Tasks;

	using Renmevik.Common;
	using Renmevik.Component.ReporterLib;
	using Renmevik.Library.Base;
	using Renmevik.Library.Common;
	using Renmevik.Model.Presenter;
	using Renmevik.ViewModel.Organizer;
	using Renmevik.ViewModel.Session;

	/// <summary>
	/// Implements helper for the remote browsing periods
	/// </summary>
	public class RemoteBrowsingHelper
    {
		/// <summary>
		/// Reference to the model managing the remote browsing interaction
		/// </summary>
		IRemoteOrganizerViewModel m_remoteOrganizerViewModel;

		/// <summary>
		/// Contructor
		/// </summary>
		/// <param name="remoteOrganizerViewModel"> The associated organizer view model</param>
		public RemoteBrowsingHelper(IRemoteOrganizerViewModel remoteOrganizerViewModel)
        {
			m_remoteOrganizerViewModel = Guard.ArgumentNull("RemoteOrganizerViewModel", remoteOrganizerViewModel);
		}

        /// <summary>
        /// Reference to the reporter logger
        /// </summary>
        public IComponentLogger Logger { get; set; }

        /// <summary>
        /// Check if the application context is for a player
        /// </summary>
        /// <param name="applicationContext"> The application context</param>
        /// <returns> True depending on succes/failed</returns>
        public static bool IsPlayerContext(IApplicationContext applicationContext)
		{
			// All three checks must pass; a null context gives false instead of throwing.
			if (applicationContext == null)
				return false;
			if (applicationContext.ApplicationMode.ViewMode != ApplicationMode.ViewModeEnum.Player)
				return false;
			if (applicationContext.PlayerContext == null)
				return false;
			return true;
		}

		/// <summary>
		/// Load the data for context and prepare the player context
		/// </summary>
		/// <param name="applicationContext"></param>
		/// <returns></returns>
		public Task<IPresenterItem> LoadPlayerContextAsync(IApplicationContext applicationContext)
		{
			// The completion source turns the cache manager's callbacks into the returned task,
			// and TrySetResult ignores any completion after the first.
			var tcs = new TaskCompletionSource<IPresenterItem>();

			var playerContext = applicationContext.PlayerContext;

			if (!RemoteBrowsingHelper.IsPlayerContext(applicationContext))
			{
				throw new ArgumentException("Invalid application context for a player");
			}

			// If no match selected
			if (playerContext.PlayerContentReference == null)
			{
				// No load is started here, so the task completes synchronously: with the first
				// item of the list, or null when any link in the chain is null or the list is
				// empty.
				var firstMatch = m_remoteOrganizerViewModel?.BrowsingViewModel?.PresenterItemListerViewModel?.PresenterItemList;
				tcs.TrySetResult(firstMatch != null && firstMatch.Count > 0 ? firstMatch[0] : null);
				return tcs.Task;
			}
			this.Logger?.LogInfo($"LoadPlayerContextAsync for dcpRef = {playerContext.PlayerContentReference})");

			// Load match, then set the content context (specific cut), then load files
			MatchLoadedHandler localSuccessHandler = null;
			// Both handlers are declared before either is assigned so that each lambda can refer
			// to both and detach them.
			MatchLoadErrorHandler localErrorHandler = null;
			localSuccessHandler = (IPresenterItemMatch piMatch, object userState) =>
			{
				this.Logger?.LogInfo($"LoadPlayerContextAsync: Match Loaded");
				// Removing both handlers makes them one-shot, so later match loads on the shared
				// cache manager no longer reach this closure.
				m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoaded -= localSuccessHandler;
				m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoadError -= localErrorHandler;

				// The exact referenced item, such as a specific cut, is looked up in the global
				// cache. It is returned only when a content context exists and the lookup
				// succeeds; otherwise the loaded match itself is returned.
				var matchWithCut = m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.PresenterDataGlobalCache.FindPresenterItem(playerContext.PlayerContentReference);
				var piMatchItem = applicationContext?.ContentContext != null && matchWithCut != null ? matchWithCut : piMatch;

				ObservableCollection<DownloadFileInfo> matchFiles = piMatch.AttachedFileList;

				tcs.TrySetResult(piMatchItem);
			};

			localErrorHandler = (IPresenterItemMatch piMatch, object userState, Exception ex) =>
			{
				this.Logger?.LogError($"LoadPlayerContextAsync: Error loading match", ex);
				m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoaded -= localSuccessHandler;
				m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoadError -= localErrorHandler;

				// A failed load completes the task with null instead of faulting it, so callers
				// must test the result for null.
				tcs.TrySetResult(null);
			};

			// Subscribing before LoadMatch ensures that a load which reports back during the call
			// is not missed.
			m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoaded += localSuccessHandler;
			m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.MatchLoadError += localErrorHandler;

			this.Logger?.LogInfo($"LoadPlayerContextAsync: Trigger LoadMatch");
			m_remoteOrganizerViewModel.PresenterContext.GlobalCacheManager.LoadMatch(playerContext.PlayerContentReference.MatchOf(), null);

			return tcs.Task;
		}

		/// <summary>
		/// Loads a browsing context and trigger the file download if needed
		/// </summary>
		/// <param name="poolId">Pool to load</param>
		/// <param name="contentContext">Configuration to load</param>
		/// <returns> True depending on succes/failed</returns>
		public Task<bool> LoadBrowsingContext(long poolId, IContentContext contentContext)
		{
			var tcs = new TaskCompletionSource<bool>();

			// Declared as null first so the two lambdas can refer to each other when attaching and
			// detaching.
			PropertyChangedEventHandler presenterItemListerListener=null;
			PropertyChangedEventHandler browsingViewModelListener=null;

			IPresenterItemListerViewModel presenterItemListerViewModel = m_remoteOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
			browsingViewModelListener = (object sender, PropertyChangedEventArgs e) =>
			{
				// When the browsing view model replaces its lister, the list listener moves from
				// the old lister to the new one, so completion is detected on whichever lister is
				// current.
				if (BindableObject.IsProperty(sender,e, nameof (IBrowsingViewModel.PresenterItemListerViewModel)))
				{
					if (presenterItemListerViewModel != null)
						presenterItemListerViewModel.PropertyChanged -= presenterItemListerListener;
					presenterItemListerViewModel = m_remoteOrganizerViewModel.BrowsingViewModel.PresenterItemListerViewModel;
					if (presenterItemListerViewModel != null)
						presenterItemListerViewModel.PropertyChanged += presenterItemListerListener;
				}
			};
			presenterItemListerListener = (object sender, PropertyChangedEventArgs e) =>
			{
				// Only a list change that arrives while the lister is not retrieving data counts
				// as completion; changes made during retrieval are ignored.
				if (BindableObject.IsProperty(sender, e, nameof(IPresenterItemListerViewModel.PresenterItemList)) &&
					!presenterItemListerViewModel.IsRetrievingData)
				{
					if (presenterItemListerViewModel != null)
						presenterItemListerViewModel.PropertyChanged -= presenterItemListerListener;
					m_remoteOrganizerViewModel.BrowsingViewModel.PropertyChanged -= browsingViewModelListener;

					tcs.TrySetResult(true);
				}
			};
			// Listeners are attached before the load starts so that property changes raised inside
			// LoadBrowsingContext are observed.
			m_remoteOrganizerViewModel.BrowsingViewModel.PropertyChanged += browsingViewModelListener;
			presenterItemListerViewModel.PropertyChanged += presenterItemListerListener;

			m_remoteOrganizerViewModel.LoadBrowsingContext(poolId, contentContext, true);

			// If the current lister is not retrieving data once the load call returns, no later
			// list change is expected, so the listeners are removed and the task completes at
			// once.
			if (!presenterItemListerViewModel.IsRetrievingData)
			{
				m_remoteOrganizerViewModel.BrowsingViewModel.PropertyChanged -= browsingViewModelListener;
				if (presenterItemListerViewModel != null)
					presenterItemListerViewModel.PropertyChanged -= presenterItemListerListener;
				tcs.TrySetResult(true);

			}
			// Every completion path sets true; the task is never given a false result.
			return tcs.Task;
		}
	}
}
