using System;
using System.Threading.Tasks;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Model.WebSession;

namespace Renmevik.Model.WebPresenter
{
	/// <summary>
	/// Implementation of <see cref="IShareUrlDataRetriever"/> using <see cref="WebServiceClient"/>
	/// (the content's limited sharing link).
	/// </summary>
	public class ShareUrlDataRetriever : IShareUrlDataRetriever
	{
		/// <summary>
		/// Completes with the link, or fails with a DataRetrieverException.
		/// </summary>
		public Task<string> RetrieveShareUrlAsync(DCPReference contentReference, ISessionManager sessionManager)
		{
			var completion = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
			WebServiceClient webService = WebServiceClient.Create();
			webService.GetLimitedSharingUrlCompleted += (sender, e) =>
			{
				Exception ex = ErrorHelper.GetWCFClientResultException(e);
				if (ex != null)
				{
					completion.TrySetException(new DataRetrieverException("Cannot get the content's sharing link", ex));
					return;
				}
				completion.TrySetResult(e.Result);
			};
			webService.GetLimitedSharingUrlAsync(contentReference, sessionManager.SecurityToken);
			return completion.Task;
		}
	}
}
