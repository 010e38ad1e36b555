namespace Renmevik.Model.Drawing
{
	/// <summary>
	/// An object of a drawing document, known by its Id.
	/// </summary>
	public interface IObjectBase
	{
		string Id { get; }
	}
}
