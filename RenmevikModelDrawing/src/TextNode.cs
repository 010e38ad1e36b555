/*
 * Defines a text shape whose text, position, box size and opacity are time data, together with a
 * text attribute and editing state: whether it is being edited, the selection, and the boxes from
 * the last rendering.
 */
using System.Collections.Generic;
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Text drawn at Position.
	/// </summary>
	public class TextNode : Shape, ITextNode
	{
		#region Constructors

		public TextNode()
			: this(string.Empty, new Vector2(0, 0))
		{
		}

		public TextNode(string text, Vector2 position)
		{
			Text = new StringConstData(text);
			Position = new Vector2ConstData(position);
			// The box size starts at zero and the rendered box is invalid, while Opacity,
			// TextAttribute and CharBoundingBoxes start null.
			TextBoxSize = new Vector2ConstData(new Vector2(0, 0));
			RenderedBoundingBox = Rect2.Invalid();
		}
		#endregion

		#region ITextNode Members

		public IData<string> Text { get; set; }
		public IData<Vector2> Position { get; set; }
		public IData<Vector2> TextBoxSize { get; set; }
		/// <summary>
		/// Null means opaque.
		/// </summary>
		public IData<double> Opacity { get; set; }
		public TextAttribute TextAttribute { get; set; }
		public IData<TextAttribute> TextAttributeData { get; set; }

		public bool IsEditing { get; set; }
		public int SelectionStart { get; set; }
		public int SelectionLength { get; set; }
		public Rect2 RenderedBoundingBox { get; set; }
		public List<Rect2> CharBoundingBoxes { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<ITextNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Time data go through CloneData and TextAttribute is cloned when present.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			Text = CloneData(Text);
			Position = CloneData(Position);
			TextBoxSize = CloneData(TextBoxSize);
			Opacity = CloneData(Opacity);
			TextAttribute = TextAttribute != null ? TextAttribute.Clone() : null;
			// The clone gets its own list object, so adding boxes to one node's list leaves the
			// other's unchanged; TextAttributeData and the editing state are not touched here.
			CharBoundingBoxes = CharBoundingBoxes != null ? new List<Rect2>(CharBoundingBoxes) : null;
		}
		#endregion
	}
}
