using Renmevik.Common;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// Creates the view model that a presenter item carries as its Extension: a match view model
	/// for a local match and for a server match, a segment view model for a segment, a sector view
	/// model for a playlist's sector, the common presenter item view model for the other kinds.
	/// </summary>
	public class PresenterItemViewModelFactory : IPresenterItemExtensionFactory
	{
		public IAggregatedObject CreateExtension(IPresenterItem presenterItem)
		{
			if (presenterItem == null)
				return null;
			if (presenterItem is Renmevik.Model.LocalPresenter.PIMatch)
				return new LocalPIMatchViewModel((IPresenterItemMatch)presenterItem);
			if (presenterItem is Renmevik.Model.PresenterCommon.PIMatch)
				return new RemotePIMatchViewModel((Renmevik.Model.PresenterCommon.PIMatch)presenterItem);
			if (presenterItem is IPresenterItemSegment)
				return new PresenterItemSegmentViewModel((IPresenterItemSegment)presenterItem);
			if (presenterItem is IPlaylistSector)
				return new PresenterItemPlaylistSectorViewModel((IPlaylistSector)presenterItem);
			return new PresenterItemViewModelBase(presenterItem);
		}
	}
}
