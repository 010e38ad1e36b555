using System.Collections.Generic;
using Renmevik.Library.Base;

namespace Renmevik.Library
{
    /// <summary>
    /// A device track as the library session creates it: the media recorded on it and, for a
    /// track of another kind than video, the extension object that gives it its content.
    /// </summary>
    public interface IDeviceTrack
    {
        IDeviceTrackExtension Extension { get; }
        List<TrimmedMedia> MediaList { get; }
    }
}
