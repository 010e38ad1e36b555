namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Gives the node's own time, the second component of the time at which its data is read.
	/// </summary>
	public interface INodeTimeProvider
	{
		long GetNodeTime(INode node);
	}
}
