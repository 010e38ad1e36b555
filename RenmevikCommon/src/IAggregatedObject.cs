namespace Renmevik.Common
{
	/// <summary>
	/// An object attached to another as its extension (a presenter item's view model).
	/// </summary>
	public interface IAggregatedObject
	{
	}
}
