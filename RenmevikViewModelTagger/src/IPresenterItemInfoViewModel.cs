/*
 * Declares an item info panel: a settable availability flag and static title size, plus read-only
 * expansion state and dynamic width and height.
 */
using Renmevik.Model.Presenter;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	#region Interfaces

	public interface IPresenterItemInfoViewModel : INotifyPropertyChanged
	{
		#region Properties

		IPresenterItem PresenterItem { get; set; }

		bool IsAvailable { get; set; }

		bool IsExpanded { get; }

		float StaticTitleWidth { get; set; }

		float StaticTitleHeight { get; set; }

		float DynamicWidth { get; }

		float DynamicHeight { get; }

		#endregion Properties
	}

	#endregion Interfaces
}
