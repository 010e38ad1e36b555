/*
 * Supplies the device orientation and the rectangles of the tagger and the navigation bar, for
 * layout.
 */
using Renmevik.Math;

namespace Renmevik.ViewModel.Tagger
{
	public interface ITaggerLayoutInfoProvider
	{
		#region Properties

		bool IsDeviceLandscape { get; }

		Rect2 TaggerRect { get; }

		Rect2 NavigationBarRect { get; }

		#endregion Properties
	}
}
