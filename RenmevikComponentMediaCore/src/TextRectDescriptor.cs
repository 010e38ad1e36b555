/*
 * Holds the bounding box of a piece of text and an optional list of per-character boxes. The box
 * starts as Rect2.Invalid() and the list as null until a caller assigns them.
 */
using Renmevik.Math;
using System.Collections.Generic;

namespace Renmevik.Component.MediaCore
{
	public class TextRectDescriptor
	{
		private Rect2 m_boundingBox;
		private List<Rect2> m_charBoundingBoxes;

		public TextRectDescriptor()
		{
			m_boundingBox = Rect2.Invalid();
			m_charBoundingBoxes = null;
		}

		public Rect2 BoundingBox
		{
			get
			{
				return m_boundingBox;
			}
			set
			{
				m_boundingBox = value;
			}
		}

		public List<Rect2> CharBoundingBoxes
		{
			get
			{
				return m_charBoundingBoxes;
			}
			set
			{
				m_charBoundingBoxes = value;
			}
		}
	}
}
