using Renmevik.Model.Drawing;

namespace Renmevik.ViewModel.Tagger
{
	/// <summary>
	/// What a hit test found: the most prioritized node (null if none), the index of its anchor
	/// under the point (-1 if none), and every node hit (for a rectangle).
	/// </summary>
	public class HitTestResult
	{
		public HitTestResult(INode node, int anchorIndex, NodeList nodes)
		{
			Node = node;
			AnchorIndex = anchorIndex;
			Nodes = nodes;
		}

		public INode Node { get; private set; }

		public int AnchorIndex { get; private set; }

		public NodeList Nodes { get; private set; }
	}
}
