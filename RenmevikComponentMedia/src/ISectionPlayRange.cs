/*
 * Keeps two ranges per section as cue-in and cue-out pairs: a play range and a separate stepping
 * range. Each can be set, read through ref parameters, and reset for one section or for all. Only
 * the play range has a validity check and a checkPosition flag on set. A minimum offset from the
 * section end is set per section.
 */
using Renmevik.Model.Presenter;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// The play and stepping ranges of each section.
    /// </summary>
    public interface ISectionPlayRange
    {
        void SetPlayRange(IPresenterItemSection section, long cueIn, long cueOut, bool checkPosition);
        void GetPlayRange(IPresenterItemSection section, ref long cueIn, ref long cueOut);
        bool IsPlayRangeValid(IPresenterItemSection section);
        void ResetPlayRange(IPresenterItemSection section);
        void ResetPlayRangeOnAllSections();
        void SetSteppingRange(IPresenterItemSection section, long cueIn, long cueOut);
        void GetSteppingRange(IPresenterItemSection section, ref long cueIn, ref long cueOut);
        void ResetSteppingRange(IPresenterItemSection section);
        void ResetSteppingRangeOnAllSections();
        void SetMinOffsetFromSectionEnd(IPresenterItemSection section, long minOffsetFromSectionEnd);
    }
}
