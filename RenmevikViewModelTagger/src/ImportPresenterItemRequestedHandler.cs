using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Sent when the live view model wants to import a presenter item
	/// </summary>
	/// <param name="PresenterItem">Presenter item</param>
	public delegate void ImportPresenterItemRequestedHandler(IPresenterItem PresenterItem);
}
