/*
 * Collects each video node reached during a group traversal, appending it in visit order to a list
 * the caller owns.
 */
using System.Collections.Generic;
using Renmevik.Model.Drawing;

namespace Renmevik.Component.MediaCore
{
	public class FindVideoNodesVisitor : GroupVisitor, IVisitor<IVideoNode>
	{
		private List<IVideoNode> m_videoNodes;

		public FindVideoNodesVisitor(List<IVideoNode> videoNodes)
		{
			m_videoNodes = videoNodes;
		}

		public void Visit(IVideoNode visitable)
		{
			m_videoNodes.Add(visitable);
		}
	}
}
