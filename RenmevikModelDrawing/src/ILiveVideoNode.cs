using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// The live picture of a capture device.
	/// </summary>
	public interface ILiveVideoNode : INode
	{
		string CaptureDevicePath { get; set; }
		int VideoOrientation { get; set; }
		IData<Rect2> DestRect { get; set; }
	}
}
