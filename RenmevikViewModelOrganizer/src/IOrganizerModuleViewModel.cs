using Renmevik.Library.Base;

namespace Renmevik.ViewModel.Organizer
{
	/// <summary>
	/// Base contract for an organizer module. It is activatable, is initialized from
	/// OrganizerInitParams, and shows one of two layouts, with Display and CanDisplay methods to
	/// switch and a bool shortcut for each layout.
	/// </summary>
	public interface IOrganizerModuleViewModel : IActivatableViewModel
	{
		OrganizerModuleLayoutEnum OrganizerModuleLayout { get; }
		bool IsOrganizerModuleLayoutLarge { get; }
		bool IsOrganizerModuleLayoutSmall { get; }
		void Init(OrganizerInitParams organizerInitParams);
		void DisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout);
		bool CanDisplayOrganizerModuleLayout(OrganizerModuleLayoutEnum organizerModuleLayout);

	}
}
