using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Names the sector that a navigator event is about.
	/// </summary>
	public class SectorEventArgs : EventArgs
	{
		public SectorEventArgs(IPresenterItemSector sector)
		{
			Sector = sector;
		}

		public IPresenterItemSector Sector { get; private set; }
	}
}
