namespace Renmevik.ViewModel
{
	/// <summary>
	/// The base abstraction of a settings object.
	/// </summary>
	public interface ISettings
	{
	}
}
