namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An image resource held in memory until it is written to a file, which sets its Url.
	/// </summary>
	public interface IMemoryImageResource : IImageResource
	{
		bool IsInMemory { get; }
		bool IsInFile { get; }
		bool PushToJPEGFile(string url, double quality);
		bool PushToPNGFile(string url);
	}
}
