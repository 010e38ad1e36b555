namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A frame showing the video of a device track for a sector.
	/// </summary>
	public class VideoItemNode : Frame, IVideoItemNode
	{
		#region IVideoItemNode Members

		public int ReferenceId { get; set; }
		public int DeviceTrackReferenceId { get; set; }
		/// <summary>
		/// A runtime link, not saved with the node.
		/// </summary>
		public IMultiViewDrawingDocumentOwner DrawingDocumentOwner { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IVideoItemNode>(visitor, this) && !Visit<ISectorNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion
	}
}
