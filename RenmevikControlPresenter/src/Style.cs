using Renmevik.Model.Presenter;
using System.Collections.Generic;

namespace Renmevik.Control.Presenter
{
	/// <summary>
	/// The presenter's look: the standard colour drawn for each colour tag of events and buttons.
	/// </summary>
	public class Style
	{
		static readonly Style g_defaultStyle = new Style(new Dictionary<ColorTag, Color>
		{
			{ ColorTag.Red, new Color(255, 0, 0) },
			{ ColorTag.Orange, new Color(255, 165, 0) },
			{ ColorTag.Yellow, new Color(255, 255, 0) },
			{ ColorTag.Green, new Color(0, 128, 0) },
			{ ColorTag.Blue, new Color(0, 0, 255) },
			{ ColorTag.Purple, new Color(128, 0, 128) },
			{ ColorTag.Pink, new Color(255, 192, 203) },
			{ ColorTag.BlackAndWhite, new Color(0, 0, 0) },
			{ ColorTag.White, new Color(255, 255, 255) },
		}, new Color(128, 128, 128));

		readonly Dictionary<ColorTag, Color> m_standardColors;
		readonly Color m_otherColor;

		Style(Dictionary<ColorTag, Color> standardColors, Color otherColor)
		{
			m_standardColors = standardColors;
			m_otherColor = otherColor;
		}

		/// <summary>The style the app draws with.</summary>
		public static Style DefaultStyle
		{
			get { return g_defaultStyle; }
		}

		/// <summary>The colour of a tag; tags without a colour of their own (default, unknown, ...) are grey.</summary>
		public Color GetStyleStandardColor(ColorTag colorTag)
		{
			Color color;
			return m_standardColors.TryGetValue(colorTag, out color) ? color : m_otherColor;
		}
	}
}
