using System.Collections.Generic;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// The device tracks of a scene, in view order.
    /// </summary>
    public class DeviceTrackList : List<DeviceTrack>
    {
    }
}
