using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// An audio comment's recording, locally and on the server.
    /// </summary>
    public interface IAudioComment
    {
        Uri AudioURL { get; set; }
        Uri AudioURLRemote { get; set; }
    }
}
