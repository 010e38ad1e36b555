namespace Renmevik.ViewModel
{
	/// <summary>
	/// The base abstraction of a view model which offers a service to other view models.
	/// </summary>
	public interface IServiceViewModel
	{
	}
}
