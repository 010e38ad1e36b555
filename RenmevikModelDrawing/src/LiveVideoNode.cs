/*
 * Defines a node for a capture device's live picture: the device path, an orientation value and a
 * destination rect as Rect2 data.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The live picture of the capture device at CaptureDevicePath.
	/// </summary>
	public class LiveVideoNode : Node, ILiveVideoNode
	{
		#region ILiveVideoNode Members

		public string CaptureDevicePath { get; set; }
		public int VideoOrientation { get; set; }
		public IData<Rect2> DestRect { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<ILiveVideoNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Only DestRect is replaced with a CloneData result; the path and orientation are left as
		/// they are.
		/// </summary>
		protected override void CloneMembers()
		{
			base.CloneMembers();
			DestRect = CloneData(DestRect);
		}
		#endregion
	}
}
