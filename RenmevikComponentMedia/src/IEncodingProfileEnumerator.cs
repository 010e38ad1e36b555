using System.Collections.Generic;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The encoding profiles a platform offers for capture or conversion.
    /// </summary>
    public interface IEncodingProfileEnumerator
    {
        List<IEncodingProfile> EncodingProfiles { get; }
    }
}
