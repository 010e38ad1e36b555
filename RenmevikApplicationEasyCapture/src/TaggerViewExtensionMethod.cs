/*
 * Extension methods that give any View the tagger's palette colors. Each reads one color resource
 * through UIHelper.GetColor with the view's own Context.
 */
using Android.Graphics;
using Android.Views;

namespace Renmevik.Application.EasyCapture
{
	public static class TaggerViewExtensionMethod
	{
		public static Color DarkBackgroundColor (this View view)
		{
			return UIHelper.GetColor (view.Context, Resource.Color.tagger_background_primary);
		}

		public static Color BackgroundColor (this View view)
		{
			return UIHelper.GetColor (view.Context, Resource.Color.tagger_background);
		}

		public static Color SelectedForegroundColor (this View view)
		{
			return UIHelper.GetColor (view.Context, Resource.Color.tagger_player_section_selected);
		}

		public static Color HighlightColor (this View view)
		{
			return UIHelper.GetColor (view.Context, Resource.Color.tagger_background_light);
		}
	}
}
