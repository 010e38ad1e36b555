using System;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// A search filter; FilterSourceFlags says which content it searches in.
    /// </summary>
    public interface IFilter
    {
        [Flags]
        public enum FilterSourceFlags
        {
            None = 0x0,
            Title = 0x1,
            Match = 0x2,
            Segment = 0x4,
            Video = 0x8,
            IsSourceMatch = Match,
            IsSourceSegment = Segment,
            IsSourceVideo = Video
        }

        FilterSourceFlags FilterSource { get; }
    }
}
