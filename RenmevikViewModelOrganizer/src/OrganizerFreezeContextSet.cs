/*
 * Two int constants. Because they are const, their values are compiled into callers, which must be
 * rebuilt after a change.
 */
namespace Renmevik.ViewModel.Organizer
{
	static public class OrganizerFreezeContextSet
	{
		public const int PRESENTERITEMMATCH_FREEZECONTEXTSET = 2104847;
		public const int ORGANIZER_FREEZECONTEXTSET = 2137615;
	}
}
