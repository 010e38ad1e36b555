using System;
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The presenter item that is now the context of the view.
	/// </summary>
	public class PresenterItemContextChangedEventArgs : EventArgs
	{
		public PresenterItemContextChangedEventArgs(IPresenterItem presenterItemContext)
		{
			PresentertItemContext = presenterItemContext;
		}

		public IPresenterItem PresentertItemContext { get; private set; }
	}
}
