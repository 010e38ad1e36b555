/*
 * Player settings contract that is both versionable and ISerializable and holds the selected
 * channel id.
 */
using System.Runtime.Serialization;

using Renmevik.ViewModel;
using Renmevik.Library;

namespace Renmevik.ViewModel.Session
{
	public interface IRenmevikPlayerSettings : IVersionableSettings, ISerializable
    {
        long ChannelId { get; set; }
    }
}
