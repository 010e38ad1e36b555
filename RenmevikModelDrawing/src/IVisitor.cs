namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A visitor of nodes of type T; a node's Accept calls the Visit of its most specific type
	/// that the visitor implements.
	/// </summary>
	public interface IVisitor<T>
	{
		void Visit(T node);
	}
}
