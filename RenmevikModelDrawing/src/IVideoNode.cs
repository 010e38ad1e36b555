using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A video clip: media between CueIn and CueOut, played from the node's Start.
	/// </summary>
	public interface IVideoNode : INode
	{
		long CueIn { get; set; }
		long CueOut { get; set; }
		long MediaDuration { get; set; }
		/// <summary>
		/// End - Start.
		/// </summary>
		long Duration { get; }

		bool IsEnabled { get; set; }
		bool IsMedialess { get; set; }
		string MediaPath { get; set; }
		string PreviewPath { get; set; }
		string PDPreviewPath { get; set; }
		string PreviewImagePath { get; set; }

		IData<Rect2> SourceRect { get; set; }
		IData<Rect2> DestRect { get; set; }

		int FrameRateNumerator { get; set; }
		int FrameRateDenominator { get; set; }
		int FrameType { get; set; }
		double PixelAspectRatio { get; set; }
		int VideoOrientation { get; set; }
	}
}
