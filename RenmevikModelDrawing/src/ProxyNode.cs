namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// Shows another node within its own time span; the shown node keeps its own parent.
	/// </summary>
	public class ProxyNode : Node, IProxyNode
	{
		#region Constructors

		public ProxyNode(INode node)
		{
			Node = node;
		}
		#endregion

		#region IProxyNode Members

		public INode Node { get; set; }

		public override void Accept(object visitor)
		{
			if (!Visit<IProxyNode>(visitor, this))
				base.Accept(visitor);
		}
		#endregion
	}
}
