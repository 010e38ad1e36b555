/*
 * Defines the view-model contract for a playlist section item, exposing its section model over the
 * shared presenter item members.
 */
using System.ComponentModel;

using Renmevik.Common;
using Renmevik.Model.Presenter;
using Renmevik.ViewModel.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	public interface IPresenterItemPlaylistSectionVievModel : IPresenterItemViewModel, INotifyPropertyChanged, IAggregatedObject, ISystemUIHandlerClient, IExpandable
	{
		#region Properties

		IPlaylistSection PlaylistSection { get; }

		#endregion Properties
	}
}
