/*
 * Reads a match's parent channel and the synchronization subscription's channel id.
 */
using Renmevik.Library.Synchronization;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.Application.EasyCapture
{
	public static class ViewModelHelpers
	{
		public static bool IsMatchInLocalLibrary(IPresenterItemMatchViewModel doc)
		{
			var channelName = string.Empty;
			var channelId = -1L;
			// Name stays empty and id stays -1 when the match has no parent collection or that
			// collection has no parent channel.
			if (doc.Match.ParentCollection != null && doc.Match.ParentCollection.ParentChannel != null)
			{
				channelName = doc.Match.ParentCollection.ParentChannel.Name;
				channelId = doc.Match.ParentCollection.ParentChannel.Id;
			}

			long localChannelId = SynchronizationScheduler.Instance.myRenmevikSubscription.ChannelId;

			return false;
		}
	}
}
