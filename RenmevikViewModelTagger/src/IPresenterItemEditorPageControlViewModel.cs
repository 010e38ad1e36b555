/*
 * Declares a paged item editor. It exposes the current and next item editor view models, a page
 * count, a multi-section flag and the selected item. It also provides a PageChanged event and a
 * lookup from a page index to an item.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	#region Interfaces

	public interface IPresenterItemEditorPageControlViewModel : IViewModelBase, System.IDisposable
	{
		#region Events

		event PageChangedEventHandler PageChanged;

		#endregion Events

		#region Properties

		IPresenterItemEditorViewModel CurrentPresenterItemEditorViewModel { get; }

		IPresenterItemEditorViewModel NextPresenterItemEditorViewModel { get; }

		int PageCount { get; }

		bool IsMultiSection { get; }

		IPresenterItem SelectedPresenterItem { get; }

		#endregion Properties

		#region Methods

		IPresenterItem GetPresenterItemForIndex(int index);

		#endregion Methods
	}

	#endregion Interfaces
}
