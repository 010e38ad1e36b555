using Renmevik.Math;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The root group of a drawing.
	/// </summary>
	public class Document : Group, IDocument
	{
		#region IDocument Members

		public Rect2 ViewBox { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IDocument>(visitor, this))
				base.Accept(visitor);
		}
		#endregion
	}
}
