using System.Collections.Generic;

namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A list of nodes, such as a selection or the nodes a hit test found.
	/// </summary>
	public class NodeList : List<INode>
	{
	}
}
