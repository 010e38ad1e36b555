/*
 * Declares a storyboard editor over a container document. It activates when allowed and opens,
 * loads, saves or clears documents. Storyboard items are edited by index, and stillshots by
 * composer position or sector.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.ViewModel.Tagger
{
	public interface IStoryboardViewModel
	{
		#region Properties

		IPresenterItemMatch Container { get; }

		IStoryboard Storyboard { get; }

		#endregion Properties

		#region Methods

		void Activate(bool activate);

		bool CanActivate { get; }

		void OpenDocument(IPresenterItemMatch container);

		void LoadDocument(string filename); void SaveDocument(string filename); void ClearDocument();

		void AddStoryboardItem(IPresenterItem presenterItem);
		void RemoveStoryboardItem(int index);
		void MoveStoryboardItem(int oldIndex, int newIndex);

		void AddStillshot(long composerPosition);
		void RemoveStillshot(IPresenterItemSector sector);

		#endregion Methods
	}
}
