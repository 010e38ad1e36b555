/*
 * An internal class with no members other than an empty parameterless constructor.
 */
using Renmevik.Model.Data;

namespace Renmevik.Model.Drawing.Implementations.Nodes
{
	class TrimmedMediaNode
	{
		public TrimmedMediaNode()
		{
		}
	}
}
