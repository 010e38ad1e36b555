/*
 * Defines an image node: the image is named by a path and a resource id, with a source rect and a
 * destination rect as Rect2 data. Visitors that handle IImageNode take it before Node's handling.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An image drawn from Path into DestRect.
	/// </summary>
	public class ImageNode : Node, IImageNode
	{
		#region IImageNode Members

		public string Path { get; set; }
		public string ResourceId { get; set; }
		public IData<Rect2> SourceRect { get; set; }
		public IData<Rect2> DestRect { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IImageNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Path and ResourceId are left as they are; only the two rect references are replaced with
		/// CloneData results.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			SourceRect = CloneData(SourceRect);
			DestRect = CloneData(DestRect);
		}
		#endregion
	}
}
