/*
 * Declares the editing surface for one presenter item: type flags, an editable name and
 * description, formatted read-only display strings, publish state, dirty tracking with save and
 * discard, and name lists with caps.
 */
using Renmevik.Model.Presenter;
using System.Collections.Generic;
using System.ComponentModel;

namespace Renmevik.ViewModel.Tagger
{
	public interface IPresenterItemEditorViewModel : IViewModelBase
	{
		#region Properties

		IPresenterItem PresenterItem { get; set; }

		bool IsDocument { get; }

		bool IsSegment { get; }

		bool IsScene { get; }

		string Name { get; set; }

		string Description { get; set; }

		string FormattedDuration { get; }

		string FormattedCreatedDate { get; }

		string FormattedMediaSize { get; }

		string FormattedMediaResolution { get; }

		string FormattedMediaSizeAndResolution { get; }

		string FormattedCueIn { get; }

		bool IsPublished { get; }

		string PublishedUrl { get; }

		/// <summary>
		/// Callers can check CanSaveEditedContent or CanDiscardEditedContent before calling
		/// SaveEditedContent or DiscardEditedContent. The interface itself does not enforce that
		/// order.
		/// </summary>
		bool IsDirty { get; }

		bool HasDefaultName { get; }

		bool IsPresenterItemDeleted { get; }

		bool CanSaveEditedContent { get; }

		bool CanDiscardEditedContent { get; }

		IEnumerable<string> Names { get; }

		/// <summary>
		/// Each name list comes with its own maximum count as a separate int property.
		/// </summary>
		int MaxNamesCount { get; }

		IEnumerable<string> StableNames { get; }

		int MaxStableNamesCount { get; }

		#endregion Properties

		#region Methods

		void SaveEditedContent();

		void DiscardEditedContent();

		#endregion Methods

		#region GetDocumentToPublish

		/// <summary>
		/// Return the document currently selected
		/// </summary>
		/// <returns>Document</returns>
		IPresenterItemMatch GetDocumentToPublish();

		#endregion GetDocumentToPublish
	}
}
