namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// A group whose children are sections, kept in order of Start.
	/// </summary>
	public interface ISectionGroup : IGroup
	{
	}
}
