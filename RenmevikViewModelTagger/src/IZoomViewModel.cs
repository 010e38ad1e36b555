using System;
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// Provides functionality to realize an interactive zoom inside a time based view like the directors view.
	/// </summary>
	/// <remarks>
	/// This view model provides the functionality to realize an interactive zoom inside a view like the directors view.
	/// 
	/// The interactive zoom has 2 components:
	/// <list type="number">
	/// <item>A client pans or scrolls the view. Therefore panning gestures or mouse drags with the right button are used.</item>
	/// <item>The client can zoom into the view by using the mouse whell in the timeline views (like in acrobat reader).</item>
	/// </list>
	/// 
	/// The client can use this view model to realize a zooming GUI using the following two components
	/// <list type="number">
	/// <item>This view model implements the zoom factor which can be changed by the client to realize the zooming of the gui in its directors view.</item>
	/// <item>This view model takes care of any constraints that could break down the user experience.</item>
	/// </list>
	/// 
	/// 
	/// This service is provided by the presenter application in the directors view and in the time split API.
	/// 
	/// This is how the interactive zoom works:
	/// <list type="">
	/// <item>The client controls the <see cref="BeginZoom"/> / <see cref="EndZoom"/> events. It calls an unspecified amount of <see cref="Zoom"/> events in between.</item>
	/// <item>The client controls the <see cref="BeginShift"/> / <see cref="EndShift"/> events. It calls an unspecified amount of <see cref="Shift"/> events in between.</item>
	/// </list>
	/// </remarks>
	public interface IZoomViewModel
	{
		/// <summary>
		/// Indicates that a zooming gesture starts at the specified position in view space.
		/// 
		/// Calls to <see cref="Zoom"/> are expected to follow in order to change the zoom factor of this view model.
		/// </summary>
		/// <param name="posInViewSpace">Position in view space in 2D pixel coordinates</param>
		void BeginZoom(Vector2 posInViewSpace);

		/// <summary>
		/// Indicates that the zooming gesture stopped. This indicates the end of the zooming and shifting actions of this time period and the sequence will be normalized.
		/// Calls to <see cref="Zoom"/> are also not possible anymore.
		/// </summary>
		void EndZoom();

		/// <summary>
		/// Indicates that a panning gesture starts at the specified position in view space.
		/// 
		/// Calls to <see cref="Shift(Vector2)"/> are expected to follow in order to change the ZoomPlayheadOffset of this view model.
		/// </summary>
		/// <param name="posInViewSpace">Position in view space in 2D pixel coordinates</param>
		void BeginShift(Vector2 posInViewSpace);

		/// <summary>
		/// Indicates that the zooming gesture stopped. Calling <see cref="Shift(Vector2)"/> is also not possible anymore.
		/// </summary>
		void EndShift();

		/// <summary>
		/// Changes the zoom factor according to the specified position in view space and zoom factor.
		/// 
		/// If the gesture is already normalized (<see cref="IZoomViewModel.EndZoom"/> was called before), nothing will happen.
		/// </summary>
		/// <param name="centerInViewSpace">Position in view space in 2D pixel coordinates of the zoom center.</param>
		/// <param name="relativeZoomFactor">Relative zoom factor. 1.0 does nothing, 2.0 zooms in to * 2, 0.5 zooms out to / 2</param>
		void Zoom(Vector2 centerInViewSpace, double relativeZoomFactor);

		/// <summary>
		/// Changes the <see cref="ZoomPlayheadOffset"/> according to the specified panning translation in view space.
		/// 
		/// If the gesture is already normalized (<see cref="EndShift"/> was called before), nothing will happen.
		/// </summary>
		/// <param name="deltaInViewSpace">Shift vector in view space in 2D pixel coordinates</param>
		void Shift(Vector2 deltaInViewSpace);

		/// <summary>
		/// Toggles the zoom between 100% and 200% centered at the specified directorspane
		/// position.
		/// If the current zoom scale is near 100%, zoom to 200%, if the current zoom is near 200%, zoom to 100%.
		/// Otherweise, don't zoom. The zooming will also be normalized by calling <see cref="EndZoom"/>.
		/// </summary>
		/// <param name="centerInViewSpace">The position in view space in 2D pixel coordinates for the new center</param>
		void ToggleZoom100And200(Vector2 centerInViewSpace);

		/// <summary>
		/// Enables/disables a special shift mode that can be used to realize smarter mousewheel handling.
		/// 
		/// The shift multiplier allows to multiply the shift distance made with the mouse to enable a faster navigation in time when shifting.
		/// </summary>
		double ShiftMultiplier { get; set; }

		/// <summary>
		/// Zooms the timeline so that it is as wide as its viewport (no zoom) and shifts the directors content so that the given track is aligned to the top of the directors view.
		/// <para>
		/// If the alignment causes an empty space at the bottom of the directors view, the directors pane will be shifted up so that the content is aligned to the
		/// bottom of the directors view instead. ZoomPlayheadOffset will also be reset.
		/// </para>
		/// </summary>
		/// <param name="trackIndex">Index of the track. Indices start from 0 to N-1 from top to bottom.</param>
		void MaximizeHeight(int trackIndex);

		/// <summary>
		/// Zooms the timeline so that it is as high as its directors pane (no zoom) and shifts the directors content so that the given track is aligned to the left of the directors view.
		/// <para>
		/// If the alignment causes an empty space at the right of the directors view, the directors pane will be shifted to the left so that the directors is aligned to the
		/// right of the directors view instead. ZoomPlayheadOffset will also be reset.
		/// </para>
		/// </summary>
		/// <param name="trackIndex">Index of the track. Indices start from 0 to N-1 from top to bottom.</param>
		void MaximizeWidth(int trackIndex);
	}
}
