using System;
using System.Collections.Generic;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The segments created together (e.g. by a notebook import).
	/// </summary>
	public class SegmentsCreatedEventArgs : EventArgs
	{
		public SegmentsCreatedEventArgs(List<IPresenterItemSegment> segments)
		{
			Segments = segments;
		}

		public List<IPresenterItemSegment> Segments { get; private set; }
	}
}
