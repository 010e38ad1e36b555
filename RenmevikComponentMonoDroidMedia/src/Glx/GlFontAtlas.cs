/*
 * Rasterises single characters into one fixed-size bitmap, row by row, and uploads that bitmap as
 * a mipmapped GL texture. DrawCharsToBitmap places characters left to right from a running cursor,
 * wrapping to a new row when a character no longer fits, and fills each descriptor with its pixel,
 * layout and UV rectangles. Drawing only marks the texture dirty. UpdateTexture later does the
 * upload and stamps the texture id on every descriptor drawn so far.
 */
using Android.Graphics;
using Android.Opengl;
using Renmevik.Common;
using Renmevik.Component.MonoDroidMedia.Classic;
using Renmevik.Math;
using Java.Lang;
using System;
using System.Collections.Generic;


namespace Renmevik.Component.MonoDroidMedia.Glx
{	/// <summary>
	/// GlFontAtlas.
	/// </summary>
	public class GlFontAtlas : DisposableObject
	{
		public GlFontAtlas(FontAtlasType type, int id, int width, int height, double textSize, double canvasTextSize)
		{
			m_type			= type;
			m_id			= id;
			m_width			= width;
			m_height		= height;
			m_textSize		= textSize;
			m_canvasTextSize= canvasTextSize;
			// Glyphs are measured and drawn at the canvas text size, then scaled to the atlas text
			// size; for example, a textSize of 100 with a canvasTextSize of 50 gives a scale of 2.
			m_canvasScale	= m_textSize / m_canvasTextSize;
			m_textureId		= -1;
			// Every row has this height, and each glyph cell is padded on both sides by 5% of the
			// text size, which is 5 pixels at a text size of 100.
			m_lineHeight	= textSize * DrawingCanvas.RowHeightFactor;
			m_leftBorder	= 0.05 * m_textSize;
			m_rightBorder	= 0.05 * m_textSize;

			if (m_type == FontAtlasType.Alpha8)
			{	m_bitmap	= Bitmap.CreateBitmap(m_width, m_height, Bitmap.Config.Alpha8);
			}
			else
			{	m_bitmap	= Bitmap.CreateBitmap(m_width, m_height, Bitmap.Config.Argb8888);
			}

			m_canvas		= new Canvas(m_bitmap);
			m_paint			= new Paint();
			m_paint.TextSize= (float)m_canvasTextSize;
			m_paint.AntiAlias = true;
			m_paint.Color	= Color.White;
			m_paint.SetStyle(Android.Graphics.Paint.Style.Fill);
			m_paint.TextAlign= Android.Graphics.Paint.Align.Left;
			m_pos			= new Vector2(0.0, 0.0);
			m_charDescriptors	= new List<CharDescriptor>();
		}

		public int TextureId
		{
			get { return m_textureId; }
		}

		protected override void DisposeDerived()
		{
			m_paint.Dispose();
			m_paint = null;

			m_canvas.Dispose();
			m_canvas = null;

			m_bitmap.Dispose();
			m_bitmap = null;
		}

		/// <summary>
		/// Keeps the bitmap and marks the texture dirty, so the next UpdateTexture recreates the
		/// texture from the same pixels.
		/// </summary>
		public void ReleaseGlObjects()
		{
			if (m_textureId >= 0)
			{
				GlUtil.deleteTexture(m_textureId);
				m_textureId = -1;
				m_isTextureDirty = true;
			}
		}

		/// <summary>
		/// Draws the descriptors in order until one is rejected for a different atlas type or the
		/// bitmap is full. The count it returns includes zero-width characters, so a result below
		/// the list count means some characters remain unplaced.
		/// </summary>
		public int DrawCharsToBitmap(List<CharDescriptor> charDescriptors)
		{
			int drawnCharCount	= 0;
			int zeroWidthCount	= 0;

			for (int i = 0; i < charDescriptors.Count; i++)
			{
				CharDescriptor desc	= charDescriptors[i];
				DrawCharToBitmapResult res = DrawCharToBitmap(desc, m_pos, m_textSize);

				if (res == DrawCharToBitmapResult.CharHasZeroWidth)
				{	zeroWidthCount++;
				}
				else if (res == DrawCharToBitmapResult.Success)
				{	
					m_charDescriptors.Add(desc);
					m_pos	= desc.BitmapRect.P10;
					drawnCharCount++;
				}
				else
				{	break;
				}
			}

			if (drawnCharCount > 0)
				m_isTextureDirty	= true;

			return drawnCharCount + zeroWidthCount;
		}

		private DrawCharToBitmapResult DrawCharToBitmap(CharDescriptor desc, Vector2 pos, double textSize)
		{
			double textWidth	= m_paint.MeasureText(desc.Char);

			if (textWidth == 0.0)
			{
				desc.HasZeroWidth		= true;
				desc.BitmapRect			= new Rect2(0.0, 0.0, 0.0, 0.0);
				desc.LayoutBitmapRect	= new Rect2(0.0, 0.0, 0.0, 0.0);
				desc.UVRect				= new Rect2(0.0, 0.0, 0.0, 0.0);
				return DrawCharToBitmapResult.CharHasZeroWidth;
			}

			if (desc.AtlasType != m_type)
				return DrawCharToBitmapResult.CharRejected;

			// Example: a width of 20 measured at the canvas size, scaled by 2, gives 40, so the
			// cell is 5 + 40 + 5 = 50 wide at a text size of 100.
			textWidth			*= m_canvasScale;

			double bitmapWidth	= m_leftBorder + textWidth + m_rightBorder;

			// A cell that would cross the right edge starts a new row at X 0. If that row would
			// cross the bottom edge, the atlas reports itself full and the character gets no atlas
			// id.
			if (pos.X + bitmapWidth > m_width)
			{
				pos.X			= 0.0;
				pos.Y			+= m_lineHeight;

				if (pos.Y + m_lineHeight > m_height)
					return DrawCharToBitmapResult.BitmapFull;
			}

			desc.AtlasId = m_id;

			double baselineOffsetY	= m_textSize * DrawingCanvas.BaselineOffsetFactor;
			float x				= (float)(pos.X + m_leftBorder);
			float y				= (float)(pos.Y + baselineOffsetY);
			// The scale is applied about the drawing origin, so the glyph grows from its baseline
			// start point without moving that point.
			m_canvas.Save();
			m_canvas.Translate(x, y);
			m_canvas.Scale((float)m_canvasScale, (float)m_canvasScale);
			m_canvas.Translate(-x, -y);
			m_canvas.DrawText(desc.Char, x, y, m_paint);
			m_canvas.Restore();

			// BitmapRect is the whole padded cell and LayoutBitmapRect is the glyph width without
			// the side padding. UVRect is derived from the cell against the full atlas size and
			// the unit rectangle.
			desc.BitmapRect			= new Rect2(pos.X, pos.Y, bitmapWidth, m_lineHeight);
			desc.LayoutBitmapRect	= new Rect2(pos.X + m_leftBorder, pos.Y, textWidth, m_lineHeight);
			desc.BitmapTextSize		= m_textSize;

			Rect2 atlasRect			= new Rect2(0.0, 0.0, m_width, m_height);
			Rect2 uvRect			= new Rect2(0.0, 0.0, 1.0, 1.0);
			Rect2 uvBitmapRect		= desc.BitmapRect.Transform(atlasRect, uvRect);
			desc.UVRect				= uvBitmapRect;
			return DrawCharToBitmapResult.Success;
		}

		/// <summary>
		/// Returns false without touching GL when nothing was drawn since the last upload;
		/// otherwise it creates or binds the texture and uploads the whole bitmap.
		/// </summary>
		public bool UpdateTexture()
		{
			if (!m_isTextureDirty)
				return false;

			if (m_textureId < 0)
			{	m_textureId	= GlUtil.createTexture(GLES20.GlTexture2d, GLES20.GlLinearMipmapNearest, GLES20.GlLinear);
			}
			else
			{
				GLES20.GlBindTexture(GLES20.GlTexture2d, m_textureId);
				GlUtil.checkGlError("GlBindTexture");
			}

			if (m_type == FontAtlasType.Alpha8)
				GLUtils.TexImage2D(GLES20.GlTexture2d, 0, GLES20.GlAlpha, m_bitmap, GLES20.GlUnsignedByte, 0);
			else
				GLUtils.TexImage2D(GLES20.GlTexture2d, 0, m_bitmap, 0);

			GlUtil.checkGlError("TexImage2D");

			// Mipmaps are regenerated after every upload because the texture was created with a
			// mipmapped minification filter.
			GLES20.GlGenerateMipmap(GLES20.GlTexture2d);

			// Setting TextureId is what lets the font manager treat these characters as ready.
			for (int i = 0; i < m_charDescriptors.Count; i++)
			{	
				CharDescriptor desc	= m_charDescriptors[i];
				desc.TextureId = m_textureId;
			}

			m_isTextureDirty	= false;
			return true;
		}

		//
		// Members
		//
		int						m_id;
		int						m_textureId;
		bool					m_isTextureDirty;
		int						m_width;
		int						m_height;
		double					m_textSize;
		double					m_canvasTextSize;
		double					m_canvasScale;
		double					m_lineHeight;
		double					m_leftBorder;
		double					m_rightBorder;
		Bitmap					m_bitmap;
		Canvas					m_canvas;
		Paint					m_paint;
		FontAtlasType			m_type;
		Vector2					m_pos;
		List<CharDescriptor>	m_charDescriptors;
	}
}
