using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;
using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// The anchors of the drawn shapes (the points the selection tool drags to reshape them) and
	/// the points that outline them (for selecting by rectangle):
	/// a line or measure: P0, P1; a rectangle: P0, P1, then the corners (P1.X, P0.Y) and
	/// (P0.X, P1.Y); an ellipse: the corner Center + Radius; an angle: P0 (vertex), P1, P2.
	/// A scribble or a text has no anchor: it is only moved.
	/// </summary>
	internal static class ShapeAnchors
	{
		#region Anchors

		/// <summary>
		/// The node's anchor positions at the time, in anchor index order.
		/// </summary>
		public static List<Vector2> GetAnchors(INode node, DataTime time)
		{
			var anchors = new List<Vector2>();
			if (node is ILine)
			{
				var line = (ILine)node;
				anchors.Add(line.P0.GetValue(time));
				anchors.Add(line.P1.GetValue(time));
			}
			else if (node is IRectangle)
			{
				var rectangle = (IRectangle)node;
				Vector2 p0 = rectangle.P0.GetValue(time);
				Vector2 p1 = rectangle.P1.GetValue(time);
				anchors.Add(p0);
				anchors.Add(p1);
				anchors.Add(new Vector2(p1.X, p0.Y));
				anchors.Add(new Vector2(p0.X, p1.Y));
			}
			else if (node is IEllipse)
			{
				var ellipse = (IEllipse)node;
				anchors.Add(ellipse.Center.GetValue(time) + ellipse.Radius.GetValue(time));
			}
			else if (node is IAngle)
			{
				var angle = (IAngle)node;
				anchors.Add(angle.P0.GetValue(time));
				anchors.Add(angle.P1.GetValue(time));
				anchors.Add(angle.P2.GetValue(time));
			}
			return anchors;
		}

		/// <summary>
		/// Moves the node's anchor to pos: a rectangle's corner takes its two sides along, the
		/// ellipse's corner sets its radius (the distance from the centre on each axis).
		/// </summary>
		public static void SetAnchor(INode node, int index, DataTime time, Vector2 pos)
		{
			if (node is ILine)
			{
				var line = (ILine)node;
				DataHelper.SetValue(index == 0 ? line.P0 : line.P1, time, pos);
			}
			else if (node is IRectangle)
			{
				var rectangle = (IRectangle)node;
				Vector2 p0 = rectangle.P0.GetValue(time);
				Vector2 p1 = rectangle.P1.GetValue(time);
				switch (index)
				{
					case 0: p0 = pos; break;
					case 1: p1 = pos; break;
					case 2: p1.X = pos.X; p0.Y = pos.Y; break;
					default: p0.X = pos.X; p1.Y = pos.Y; break;
				}
				DataHelper.SetValue(rectangle.P0, time, p0);
				DataHelper.SetValue(rectangle.P1, time, p1);
			}
			else if (node is IEllipse)
			{
				var ellipse = (IEllipse)node;
				Vector2 d = pos - ellipse.Center.GetValue(time);
				DataHelper.SetValue(ellipse.Radius, time, new Vector2(System.Math.Abs(d.X), System.Math.Abs(d.Y)));
			}
			else if (node is IAngle)
			{
				var angle = (IAngle)node;
				DataHelper.SetValue(index == 0 ? angle.P0 : (index == 1 ? angle.P1 : angle.P2), time, pos);
			}
			else
			{
				return;
			}
			node.Commit();
		}

		#endregion Anchors

		#region Outline

		/// <summary>
		/// Points the node lies within: its anchors, an ellipse's bounding corners, a scribble's
		/// points, a text's box (as last drawn, else from its position and text box size).
		/// </summary>
		public static List<Vector2> GetOutline(INode node, DataTime time)
		{
			var outline = new List<Vector2>();
			if (node is IEllipse)
			{
				var ellipse = (IEllipse)node;
				Vector2 center = ellipse.Center.GetValue(time);
				Vector2 radius = ellipse.Radius.GetValue(time);
				outline.Add(center - radius);
				outline.Add(center + radius);
			}
			else if (node is IPolyline)
			{
				foreach (IData<Vector2> point in ((IPolyline)node).Points)
					outline.Add(point.GetValue(time));
			}
			else if (node is ITextNode)
			{
				var textNode = (ITextNode)node;
				Rect2 box = textNode.RenderedBoundingBox;
				if (!box.IsValid)
				{
					Vector2 p = textNode.Position.GetValue(time);
					box = new Rect2(p, p + textNode.TextBoxSize.GetValue(time));
				}
				outline.Add(box.P00);
				outline.Add(box.P11);
			}
			else
			{
				outline.AddRange(GetAnchors(node, time));
			}
			return outline;
		}

		#endregion Outline
	}
}
