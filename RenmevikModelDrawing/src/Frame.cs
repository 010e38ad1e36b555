/*
 * Frame maps between child and parent coordinates using two rectangles read at a given time.
 * GetRects checks both rectangles before either matrix is built, and CloneMembers gives a clone
 * its own copies of the rectangle data.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A group showing its ViewBox (child coordinates) in its ViewPort (parent coordinates),
	/// optionally clipped to ClipViewPort.
	/// </summary>
	public class Frame : Group, IFrame
	{
		#region IFrame Members

		public IData<Rect2> ViewPort { get; set; }
		public IData<Rect2> ViewBox { get; set; }
		public IData<Rect2> ClipViewPort { get; set; }

		/// <summary>
		/// Scales and moves ViewBox onto ViewPort; the identity while either is missing.
		/// </summary>
		public override Matrix3 GetTransformMatrix(DataTime time)
		{
			Rect2 viewPort, viewBox;
			// Unlike a plain group, which returns an invalid matrix, a frame with missing or
			// degenerate rectangles returns the identity.
			if (!GetRects(time, out viewPort, out viewBox))
				return Matrix3.Identity();

			// The scale factors are size ratios: a ViewBox of 100x50 on a ViewPort of 200x100
			// scales by 2 and 2.
			return Matrix3.Translate(-viewBox.P00)
				* Matrix3.Scale(viewPort.Size.X / viewBox.Size.X, viewPort.Size.Y / viewBox.Size.Y)
				* Matrix3.Translate(viewPort.P00);
		}

		public override Matrix3 GetInverseTransformMatrix(DataTime time)
		{
			Rect2 viewPort, viewBox;
			if (!GetRects(time, out viewPort, out viewBox))
				return Matrix3.Identity();

			// This uses the reciprocal ratios of GetTransformMatrix, so the same rectangles give
			// 0.5 and 0.5.
			return Matrix3.Translate(-viewPort.P00)
				* Matrix3.Scale(viewBox.Size.X / viewPort.Size.X, viewBox.Size.Y / viewPort.Size.Y)
				* Matrix3.Translate(viewBox.P00);
		}

		public override void Accept(object visitor)
		{
			if (!Visit<IFrame>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Without these copies, changing constant rectangle data on the clone would also change it
		/// on the original.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			ViewPort = CloneData(ViewPort);
			ViewBox = CloneData(ViewBox);
			ClipViewPort = CloneData(ClipViewPort);
		}
		#endregion

		#region Private methods

		private bool GetRects(DataTime time, out Rect2 viewPort, out Rect2 viewBox)
		{
			viewPort = ViewPort != null ? ViewPort.GetValue(time) : Rect2.Invalid();
			viewBox = ViewBox != null ? ViewBox.GetValue(time) : Rect2.Invalid();
			// The zero-area checks keep both scale ratios from dividing by zero.
			return viewPort.IsValid && viewBox.IsValid && !viewBox.HasZeroArea && !viewPort.HasZeroArea;
		}
		#endregion
	}
}
