/*
 * Holds two optional GL shapes, an outline and a filled one, behind the shape visual object
 * interface. Line and fill attributes are turned into colours read at time zero and pushed into
 * the matching shape. Invalidate forwards to whichever shapes exist, and ReleaseGlObjects destroys
 * and clears both, so new shapes must be assigned before attributes take effect again.
 */
using Renmevik.Component.MediaCore;
using Renmevik.Component.MonoDroidMedia.Glx;

using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MonoDroidMedia.Glx
{
	public class GlShapeVisualObject : GlVisualObjectBase, IShapeVisualObject
	{
		private GlShape2d m_shape2d = null;
		private GlShape2d m_filledShape2d = null;

		public GlShapeVisualObject(string id, IGlObjectManager glObjectManager)
				: base(id, glObjectManager)
		{
		}

		#region Properties
		/// <summary>
		/// The outline shape
		/// </summary>
		public GlShape2d Shape2d
		{
			get { return m_shape2d; }
			set { m_shape2d = value; }
		}


		/// <summary>
		/// The filled shape
		/// </summary>
		public GlShape2d FilledShape2d
		{
			get { return m_filledShape2d; }
			set { m_filledShape2d = value; }
		}
		#endregion

		#region Public Methods

		protected override void DisposeDerived()
		{
			base.DisposeDerived();
		}

		protected override void Invalidate()
		{
			if (m_shape2d != null)
			{
				m_shape2d.Invalidate();
			}

			if (m_filledShape2d != null)
			{
				m_filledShape2d.Invalidate();
			}
		}

		/// <summary>
		/// After this call both properties return null until they are reassigned.
		/// </summary>
		public override void ReleaseGlObjects()
		{
			if (m_shape2d != null)
			{
				m_shape2d.Destroy();
				m_shape2d = null;
			}

			if (m_filledShape2d != null)
			{
				m_filledShape2d.Destroy();
				m_filledShape2d = null;
			}
		}

		/// <summary>
		/// Returns the stroke's colour slot count, or 0 when there is no outline shape or the
		/// stroke has no slots, leaving the shape unchanged. For example, a two-slot stroke sets
		/// both colours and returns 2.
		/// </summary>
		public int SetLineAttribute(LineAttribute lineAttribute)
		{
			if (m_shape2d == null)
			{
				return 0;
			}

			int slotCount = ColorHelper.GetColorSlotCount(lineAttribute.Stroke);
			if (slotCount == 0)
			{
				return 0;
			}

			ColorDouble color1 = ColorHelper.GetColorDouble(lineAttribute.Stroke, 0/*index*/, DataTime.Zero);
			// Kept unless the stroke has more than one slot; only slots 0 and 1 are ever read.
			ColorDouble color2 = new ColorDouble(0.0, 0.0, 0.0, -1.0);

			if (slotCount > 1)
			{
				color2 = ColorHelper.GetColorDouble(lineAttribute.Stroke, 1/*index*/, DataTime.Zero);
			}

			double lineStyle = 0; //Solid Line
			// Any brush type other than this one is drawn with style 0.
			if (lineAttribute.Stroke is DashColorBrush)
			{
				lineStyle = 5; //Dashline
			}

			//Set values in the shape
			m_shape2d.SetAttributes(
					color1,
					color2,
					lineAttribute.StrokeThickness,
					lineStyle);

			//return the total number of slots
			return slotCount;
		}

		/// <summary>
		/// Returns nothing and always sends thickness 0 and style 0 with the same default second
		/// colour.
		/// </summary>
		public void SetFillAttribute(FillAttribute fillAttribute)
		{
			if (m_filledShape2d == null)
			{
				return;
			}

			ColorDouble color1 =
					ColorHelper.GetColorDouble(fillAttribute.FillBrush, DataTime.Zero);
			ColorDouble color2 = new ColorDouble(0.0, 0.0, 0.0, -1.0);

			m_filledShape2d.SetAttributes(
					color1,
					color2,
					0, //Line Thickness
					0 //LineStyle //Solid Line
					);
		}
		#endregion
	}
}
