using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Parameter of the OpenPresenterItemInfoEditor command: the item and which text of it to edit.
	/// </summary>
	public class OpenPresenterItemInfoEditorParams
	{
		public IPresenterItem PresenterItem { get; set; }

		public PropertyToEditEnum PropertyToEdit { get; set; }
	}
}
