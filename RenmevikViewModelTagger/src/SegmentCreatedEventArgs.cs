using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The segment just created, and whether it came from the shared tagging session.
	/// </summary>
	public class SegmentCreatedEventArgs : EventArgs
	{
		public SegmentCreatedEventArgs(IPresenterItemSegment segment, bool isTaggingSessionRemoteEvent)
		{
			Segment = segment;
			IsTaggingSessionRemoteEvent = isTaggingSessionRemoteEvent;
		}

		public IPresenterItemSegment Segment { get; private set; }

		public bool IsTaggingSessionRemoteEvent { get; private set; }
	}
}
