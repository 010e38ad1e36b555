/*
 * Turns the web service's event-based call for a channel's keyword templates into a Task. A new
 * client is created for each request, its completion handler is attached before the call starts,
 * and the handler finishes the task with either the result or a DataRetrieverException that wraps
 * the service error.
 */
using System;
using System.Threading.Tasks;
using Renmevik.LibraryCore.WebServices;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of <see cref="IChannelKeywordTemplateDataRetriever"/> using <see cref="WebServiceClient"/>.
	/// </summary>
	public class ChannelKeywordTemplateDataRetriever : IChannelKeywordTemplateDataRetriever
	{
		/// <summary>
		/// Completes with the channel's templates, or fails with a DataRetrieverException.
		/// </summary>
		public Task<KeywordTemplatesUploaderInfo> RetrieveKeywordTemplateAsync(long poolId, ISessionManager sessionManager)
		{
			// Continuations run asynchronously, so awaiting code never runs inline inside the
			// service's completion handler.
			var completion = new TaskCompletionSource<KeywordTemplatesUploaderInfo>(TaskCreationOptions.RunContinuationsAsynchronously);
			WebServiceClient webService = WebServiceClient.Create();
			webService.GetChannelKeywordTemplatesCompleted += (sender, e) =>
			{
				Exception ex = ErrorHelper.GetWCFClientResultException(e);
				if (ex != null)
				{
					// TrySetException and TrySetResult complete the task only once, even if the
					// handler is raised again.
					completion.TrySetException(new DataRetrieverException("Cannot get the channel's keyword templates", ex));
					return;
				}
				completion.TrySetResult(e.Result);
			};
			webService.GetChannelKeywordTemplatesAsync(poolId, sessionManager.SecurityToken);
			return completion.Task;
		}
	}
}
