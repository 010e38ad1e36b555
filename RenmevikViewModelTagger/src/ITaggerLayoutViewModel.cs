/*
 * Declares the tagger layout. Given a tagger view model and a layout info provider, it exposes the
 * video aspect ratio and orientation, plus one read-only rectangle for each panel.
 */
using Renmevik.Common;
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggerLayoutViewModel
	{
		#region Properties

		ITaggerViewModel TaggerViewModel { get; set; }

		ITaggerLayoutInfoProvider TaggerLayoutInfoProvider { get; set; }

		double VideoAspectRatio { get; }

		bool IsVideoLandscape { get; }

		bool MatchNavigatorSlideOver { get; set; }

		bool DisplayMatchNavigatorToolbar { get; }

		Rect2 TaggerViewRect { get; }

		Rect2 PlaybackViewRect { get; }

		Rect2 PlaybackControlRect { get; }

		Rect2 CompositionViewRect { get; }

		Rect2 MatchNavigatorViewRect { get; }

		Rect2 MatchNavigatorToolbarRect { get; }

		Rect2 SearchViewRect { get; }

		Rect2 DocumentEditorRect { get; }

		Rect2 EditKeyPositionViewRect { get; }

		Rect2 TextPropertyEditorRect { get; }

		Rect2 NavigationBarRect { get; }

		Rect2 DrawingToolbarRect { get; }

		Rect2 PresenterItemInfoViewRect { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// This is the only method declared. The rectangles have no setters, so changes to them can
		/// come only from the implementation.
		/// </summary>
		void Update();

		#endregion Methods
	}
}
