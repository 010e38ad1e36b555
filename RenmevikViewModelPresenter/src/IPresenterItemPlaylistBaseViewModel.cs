/*
 * Defines the view-model contract for a playlist base item, exposing its playlist model over the
 * shared presenter item members.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemPlaylistBaseViewModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPlaylistBase PlaylistBase { get; }

		#endregion Properties
	}
}
