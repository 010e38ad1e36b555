using Renmevik.Component.Media;

namespace Renmevik.Component.MediaCore;

public interface IInternalVideoElementEvents
{
    /// <summary>
    /// Raised whenever the playback position moves.
    /// </summary>
    event VideoEventHandler VideoPositionChanged;
    /// <summary>
    /// Corrspond to stop playback event. This does not indicate the end of dowload or
    /// is the media is completed downloaded but merely that playback (native time cue/out)-
    /// may have stopped at end of stream
    /// </summary>
    event VideoEventHandler EndOfStreamReached;
}
