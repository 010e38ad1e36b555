namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A sector node showing the video of a device track through its frame.
	/// </summary>
	public interface IVideoItemNode : ISectorNode, IFrame
	{
		int DeviceTrackReferenceId { get; set; }
	}
}
