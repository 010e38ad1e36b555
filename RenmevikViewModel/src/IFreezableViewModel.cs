/*
 * Holds a settable frozen flag; ViewModelBase implements it as virtual with change notification.
 */
namespace Renmevik.ViewModel
{
	public interface IFreezableViewModel
	{
		bool IsFrozen { get; set; }
	}
}
