namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Shows another node, typically a document, within its own time span; the shown node keeps
	/// its own parent.
	/// </summary>
	public interface IProxyNode : INode
	{
		INode Node { get; set; }
	}
}
