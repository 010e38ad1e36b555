/*
 * Extractor contract shaped like Android's MediaExtractor. A caller sets a source, inspects and
 * selects tracks, and seeks, then reads samples and calls Advance. It also reports video and audio
 * spans and durations and download progress. Hooks let a caller wait for media readiness,
 * interrupt that wait, and ask the extractor's thread to exit.
 */
namespace Renmevik.Component.MonoDroidMedia
{
    using Android.Media;
    using System;

    /// <summary>
    /// A flags enum, so Sync is tested with a bitwise AND; None is zero.
    /// </summary>
    [Flags]
    public enum MediaExtractorSampleFlags
    {
        None = 0,
        Sync = 1,
    }

    public enum SeekMode
    {
        AbsolutePrevSync = 0,
        AbsoluteNextSync = 1,
        OffsetFromProducer = 2,
        OffsetFromProducerAsElementCount = 3,
    }

    public interface IMediaExtractor
    {
        void Release();
        void SetSource(string url);
        MediaFormat GetTrackFormat(int trackIndex);
        void SelectTrack(int trackIndex);
        void SeekToRaw(long position, SeekMode seekMode);
        void SeekTo(long position, SeekMode seekMode);
        bool Advance();
        int ReadSampleData(Java.Nio.ByteBuffer byteBuffer, int offset);
        double GetDownloadProgress(long duration);
        void ResetDownloadProgress();
        long GetThresholdSteps(bool isRemoteVideo);
        bool WaitForMediaReady();
        void InterruptWaitForMediaReady();
        void OnStartThread();
        void BeforePrepareDecoders();
        void RequestExit();

        int TrackCount { get; }
        int SampleTrackIndex { get; }
        long NativeSampleTime { get; }
        long VideoSpanIn { get; }
        long VideoSpanOut { get; }
        long VideoSpanDuration { get; }
        long AudioSpanIn { get; }
        long AudioSpanOut { get; }
        long AudioSpanDuration { get; }
        long NativeVideoDuration { get; }
        long NativeAudioDuration { get; }
        bool HasVariableDuration { get; }
        MediaExtractorSampleFlags SampleFlags { get; }
    }

}
