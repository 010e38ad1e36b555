namespace VAST.Codecs.Jpeg
{
	/// <summary>
	/// Supported JPEG image types
	/// </summary>
	public enum JpegType : byte
	{
		/// <summary>
		/// Yuv422 is 0 and Yuv420 is 1.
		/// </summary>
		Yuv422=0,
		Yuv420
	}
}
