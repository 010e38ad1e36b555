/*
 * Timeline object updated through the player's internal transport interface, ICorePlayerInternal.
 */
namespace Renmevik.Component.MediaCore
{
	public interface IGenericTimelineObject
	{
		void Update(ICorePlayerInternal corePlayerInternal);
	}
}
