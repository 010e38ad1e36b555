using System.Windows.Input;
using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Browsing of the session library with its layouts and its managing/defining sub-modes.
	/// </summary>
	public interface IBrowsingViewModel : IRemoteBrowsingViewModel, IOrganizerModuleViewModel, IManageDefineViewModel
	{
		ICommand EnterManagingModeCommand { get; }
		ICommand EnterDefiningModeCommand { get; }
		FilterContext FilterContext { get; }
		NavigationContext NavigationContext { get; }
		bool HasFilter { get; }
		bool CanEnterManagingModeCommand { get; }
		bool CanEnterDefiningModeCommand { get; }
	}
}
