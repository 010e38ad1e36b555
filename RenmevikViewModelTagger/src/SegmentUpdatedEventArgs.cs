using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The segment whose content changed.
	/// </summary>
	public class SegmentUpdatedEventArgs : EventArgs
	{
		public SegmentUpdatedEventArgs(IPresenterItemSegment segment)
		{
			Segment = segment;
		}

		public IPresenterItemSegment Segment { get; private set; }
	}
}
