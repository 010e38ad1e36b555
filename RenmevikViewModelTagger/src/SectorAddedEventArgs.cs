using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Names the sector that was added to a navigator list.
	/// </summary>
	public class SectorAddedEventArgs : SectorEventArgs
	{
		public SectorAddedEventArgs(IPresenterItemSector sector)
			: base(sector)
		{
		}
	}
}
