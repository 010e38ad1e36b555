using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Library.Web;
using Renmevik.Model.Presenter;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of <see cref="IPresenterItemMatchListDataUpdater"/> using <see cref="WebServiceClient"/>:
	/// one call a match; once all have answered, one event with the matches the edit was done to
	/// (and those it was not), or the error event when it was done to none.
	/// </summary>
	public class PresenterItemMatchListDataUpdater : IPresenterItemMatchListDataUpdater
	{
		private readonly PresenterCommon.ICommonPresenterDataGlobalCache m_presenterDataGlobalCache;
		private WebServiceClient m_webService;

		internal PresenterItemMatchListDataUpdater(PresenterCommon.ICommonPresenterDataGlobalCache presenterDataGlobalCache)
		{
			if (presenterDataGlobalCache == null)
			{
				throw new ArgumentNullException("Cannot create a PresenterItemMatchListDataUpdater with null IpresenterDataGlobalCache");
			}
			m_presenterDataGlobalCache = presenterDataGlobalCache;
		}

		public event DataAccessorErrorHandler PresenterItemMatchListDataUpdaterError;
		public event PresenterItemMatchListDeletedHandler PresenterItemMatchListDeletedFromPool;
		public event PresenterItemMatchListRemovedHandler PresenterItemMatchListRemovedFromCollection;
		public event PresenterItemMatchListPromotedHandler PresenterItemMatchListPromotedInCollection;

		/// <summary>Deleted matches leave the cache.</summary>
		public async void DeleteMatchesFromPool(EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, QueryToken queryToken)
		{
			var answers = await EditAsync(matchList, (match, completion) => GetInnerWebServiceInstance().DeleteMatchFromPoolAsync(editionContext, match.Id, completion));
			if (answers == null)
			{
				return;
			}
			var deleted = answers.Where(a => a.Done).Select(a => a.Match).ToList();
			deleted.ForEach(match => m_presenterDataGlobalCache.RemovePresenterItem(match));
			PresenterItemMatchListDeletedFromPool?.Invoke(deleted, answers.Where(a => !a.Done).Select(a => a.Match).ToList(), queryToken);
		}

		/// <summary>The orphans are the removed matches that are now in no collection.</summary>
		public async void RemoveMatchesFromCollection(EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, QueryToken queryToken)
		{
			var answers = await EditAsync(matchList, (match, completion) => GetInnerWebServiceInstance().RemoveMatchFromCollectionAsync(editionContext, match.Id, completion));
			if (answers == null)
			{
				return;
			}
			PresenterItemMatchListRemovedFromCollection?.Invoke(answers.Where(a => a.Done).Select(a => a.Match).ToList(), answers.Where(a => a.Done && a.Orphan).Select(a => a.Match).ToList(), queryToken);
		}

		public async void PromoteMatchesInCollection(EditionContext editionContext, IEnumerable<IPresenterItemMatch> matchList, bool promoted, QueryToken queryToken)
		{
			var answers = await EditAsync(matchList, (match, completion) => GetInnerWebServiceInstance().PromoteMatchAsync(editionContext, match.Id, promoted, completion));
			if (answers == null)
			{
				return;
			}
			PresenterItemMatchListPromotedInCollection?.Invoke(answers.Where(a => a.Done).Select(a => a.Match).ToList(), promoted, queryToken);
		}

		private WebServiceClient GetInnerWebServiceInstance()
		{
			if (m_webService == null)
			{
				m_webService = WebServiceClient.Create();
				m_webService.DeleteMatchFromPoolCompleted += (sender, e) => Complete(e, e.Error == null && !e.Cancelled && e.Result);
				m_webService.RemoveMatchFromCollectionCompleted += (sender, e) => Complete(e, e.Error == null && !e.Cancelled && e.Result);
				m_webService.PromoteMatchCompleted += (sender, e) => Complete(e, false);
			}
			return m_webService;
		}

		/// <summary>The call's completion source is its user state; the answer is the failure or the flag.</summary>
		private static void Complete(System.ComponentModel.AsyncCompletedEventArgs e, bool flag)
		{
			var completion = (TaskCompletionSource<bool>)e.UserState;
			Exception ex = ErrorHelper.GetWCFClientResultException(e);
			if (ex != null)
			{
				completion.TrySetException(ex);
			}
			else
			{
				completion.TrySetResult(flag);
			}
		}

		/// <summary>
		/// Starts the call for each match and waits for all; null (after the error event) when none
		/// succeeded.
		/// </summary>
		private async Task<List<(IPresenterItemMatch Match, bool Done, bool Orphan)>> EditAsync(IEnumerable<IPresenterItemMatch> matchList, Action<IPresenterItemMatch, TaskCompletionSource<bool>> call)
		{
			var calls = (matchList ?? Enumerable.Empty<IPresenterItemMatch>()).Select(match =>
			{
				var completion = new TaskCompletionSource<bool>();
				call(match, completion);
				return (Match: match, Task: completion.Task);
			}).ToList();
			try
			{
				await Task.WhenAll(calls.Select(c => c.Task));
			}
			catch (Exception)
			{
				// Each call's own failure is read below.
			}
			var answers = calls.Select(c => (c.Match, c.Task.Status == TaskStatus.RanToCompletion, c.Task.Status == TaskStatus.RanToCompletion && c.Task.Result)).ToList();
			Task failed = calls.Select(c => c.Task).FirstOrDefault(t => t.IsFaulted);
			if (failed != null && !answers.Any(a => a.Item2))
			{
				PresenterItemMatchListDataUpdaterError?.Invoke(new DataRetrieverException("Cannot update the match list", failed.Exception.InnerException));
				return null;
			}
			return answers;
		}
	}
}
