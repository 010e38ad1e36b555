/*
 * Per-track transcoder: Setup, StepPipeline until IsFinished, then Release; it also reports its
 * output format and written time.
 */
namespace Renmevik.Component.MonoDroidMedia.Implementations.Conversion
{
    using Android.Media;

    internal interface ITrackTranscoder
    {
        void Setup();
        MediaFormat GetDeterminedFormat();
        bool StepPipeline();
        long GetWrittenPresentationTimeUs();
        bool IsFinished();
        void Release();
    }
}
