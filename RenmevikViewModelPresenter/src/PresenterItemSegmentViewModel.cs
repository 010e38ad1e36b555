using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Presenter
{
	/// <summary>
	/// The view model hung on a segment (its Extension): the common item view model with the
	/// segment as its sector, as the tagger's timeline and navigator read it.
	/// </summary>
	public class PresenterItemSegmentViewModel : PresenterItemViewModelBase, IPresenterItemSegmentViewModel
	{
		#region Constructors

		public PresenterItemSegmentViewModel(IPresenterItemSegment segment)
			: base(segment)
		{
		}

		#endregion

		#region Properties

		public IPresenterItemSegment Segment
		{
			get { return (IPresenterItemSegment)PresenterItem; }
		}

		public IPresenterItemSector Sector
		{
			get { return Segment; }
		}

		public bool IsDurationNotZero
		{
			get { return Segment.IsDurationNotZero; }
		}

		/// <summary>
		/// A segment takes drawings and comments.
		/// </summary>
		public bool IsAnnotatable
		{
			get { return true; }
		}

		#endregion

		#region Methods

		public IPresenterItemMatch GetParentMatch()
		{
			return Segment.ParentScene == null ? null : Segment.ParentScene.ParentMatch;
		}

		#endregion
	}
}
