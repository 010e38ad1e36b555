namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A node standing for a sector of a presentation.
	/// </summary>
	public class SectorNode : Node, ISectorNode
	{
		#region ISectorNode Members

		public int ReferenceId { get; set; }
		/// <summary>
		/// A runtime link, not saved with the node.
		/// </summary>
		public IMultiViewDrawingDocumentOwner DrawingDocumentOwner { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<ISectorNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion
	}
}
