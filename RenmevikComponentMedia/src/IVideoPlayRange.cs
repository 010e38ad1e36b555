
namespace Renmevik.Component.Media
{
    /// <summary>
    /// The play range and stepping range of a player's timeline.
    /// </summary>
    public interface IVideoPlayRange
    {
        void SetPlayRange(long start, long end, bool checkPosition);
        void GetPlayRange(ref long start, ref long end);
        bool IsPlayRangeValid { get; }
        void ResetPlayRange();
        void SetSteppingRange(long start, long end);
        void GetSteppingRange(ref long start, ref long end);
        bool IsSteppingRangeValid { get; }
        void ResetSteppingRange();
        long SpecialPosition { get; set; }
    }
}
