namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The local clock that the times given to and by a tagging session client are counted in
    /// </summary>
    public interface IClock
    {
        /// <summary> The current time, in clock units (0 while the clock has not started) </summary>
        long Time { get; }

        /// <summary> The number of clock units per second </summary>
        long Scale { get; }
    }
}
