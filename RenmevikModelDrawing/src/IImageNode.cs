using Renmevik.Math;
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An image drawn from Path; with a ResourceId, ImageResourceVisitor sets Path from the
	/// image resource.
	/// </summary>
	public interface IImageNode : INode
	{
		string Path { get; set; }
		string ResourceId { get; set; }
		IData<Rect2> SourceRect { get; set; }
		IData<Rect2> DestRect { get; set; }
	}
}
