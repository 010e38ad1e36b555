/*
 * The two module layouts. Large, value 0, is the default.
 */
namespace Renmevik.ViewModel.Organizer
{
	public enum OrganizerModuleLayoutEnum
	{
		Large,
		Small
	}
}
