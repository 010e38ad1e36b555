using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model hung on a playlist's sector (its Extension): the common item view model with
	/// the sector, as the tagger's timeline and navigator read it.
	/// </summary>
	public class PresenterItemPlaylistSectorViewModel : PresenterItemViewModelBase, IPresenterItemPlaylistSectorViewModel
	{
		#region Constructors

		public PresenterItemPlaylistSectorViewModel(IPlaylistSector playlistSector)
			: base(playlistSector)
		{
		}

		#endregion

		#region Properties

		public IPlaylistSector PlaylistSector
		{
			get { return (IPlaylistSector)PresenterItem; }
		}

		public IPresenterItemSector Sector
		{
			get { return PlaylistSector; }
		}

		public bool IsDurationNotZero
		{
			get { return PlaylistSector.IsDurationNotZero; }
		}

		/// <summary>
		/// A sector takes drawings and comments when it plays a segment.
		/// </summary>
		public bool IsAnnotatable
		{
			get { return PlaylistSector.PresenterItem != null; }
		}

		#endregion
	}
}
