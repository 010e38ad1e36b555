/*
 * Defines a video clip node: cue points into the media, the media and preview paths, source and
 * destination rects, the frame rate as numerator and denominator, the frame type, the pixel aspect
 * ratio and the orientation.
 */
using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A video clip: the media between CueIn and CueOut, played from the node's Start.
	/// </summary>
	public class VideoNode : Node, IVideoNode
	{
		#region Constructors

		public VideoNode()
		{
			// A new clip is enabled, and every other flag and number starts at its default.
			IsEnabled = true;
		}
		#endregion

		#region IVideoNode Members

		public long CueIn { get; set; }
		public long CueOut { get; set; }
		public long MediaDuration { get; set; }

		/// <summary>
		/// Computed from the node's Start and End, not from the cues; for example, Start 100 and
		/// End 400 give 300.
		/// </summary>
		public long Duration
		{
			get { return End - Start; }
		}

		public bool IsEnabled { get; set; }
		public bool IsMedialess { get; set; }
		public string MediaPath { get; set; }
		public string PreviewPath { get; set; }
		public string PDPreviewPath { get; set; }
		public string PreviewImagePath { get; set; }
		public IData<Rect2> SourceRect { get; set; }
		public IData<Rect2> DestRect { get; set; }
		public int FrameRateNumerator { get; set; }
		public int FrameRateDenominator { get; set; }
		public int FrameType { get; set; }
		public double PixelAspectRatio { get; set; }
		public int VideoOrientation { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IVideoNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion

		#region Protected methods

		/// <summary>
		/// Only the two rect references are replaced with CloneData results; paths and numbers are
		/// left as they are.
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
