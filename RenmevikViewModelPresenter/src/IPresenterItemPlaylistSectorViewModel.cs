using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Defines the playlist sector view-model, a sector view-model that also exposes its playlist
	/// sector model.
	/// </summary>
	public interface IPresenterItemPlaylistSectorViewModel : IPresenterItemSectorViewModel, IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPlaylistSector PlaylistSector { get; }

		#endregion Properties
	}
}
