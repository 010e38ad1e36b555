/*
 * Session-level state for the organizer. It holds permission flags for managing, deleting,
 * defining keywords, sharing, browsing, removing and promoting. It also holds the current
 * collection and channel names and web URLs, each name paired with a flag saying whether it has
 * been retrieved. InitPresenterContext supplies the presenter context.
 */
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;
using System.ComponentModel;

namespace Renmevik.ViewModel.Organizer
{
	public interface IOrganizerSessionViewModel : INotifyPropertyChanged
	{
		bool CanManageContent { get; }
		bool CanDeleteMatchFromPool { get; }
		bool CanDefineKeywordInPool { get; }
		bool CanShareContentContext { get; }
		bool CanBrowseCollection { get; }
		bool CanRemoveMatchFromCollection { get; }
		bool CanPromoteMatchInCollection { get; }
		bool IsInCollectionContext { get; }
		bool IsCollectionNameRetrieved { get; }
		string CurrentCollectionName { get; }
		string CurrentCollectionWebUrl { get; }
		bool IsChannelNameRetrieved { get; }
		string CurrentChannelName { get; }
		string CurrentChannelWebUrl { get; }
		bool IsEditionContextReady { get; }
		void InitPresenterContext(IPresenterContext presenterContext);
	}
}
