using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The sector whose image (thumbnail or drawing image) is being created.
	/// </summary>
	public class SegmentImageEventArgs : EventArgs
	{
		public SegmentImageEventArgs(IPresenterItemSector sector)
		{
			Sector = sector;
		}

		public IPresenterItemSector Sector { get; private set; }
	}
}
