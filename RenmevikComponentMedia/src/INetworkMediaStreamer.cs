using System;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Streams what a capture document captures to the network.
    /// </summary>
    public interface INetworkMediaStreamer : IDisposable
    {
        event NetworkStreamerReportErrorHandler ErrorReported;
        event NetworkStreamerStateChangedHandler StateChanged;
        string EndPoint { get; }
        IClock MasterClock { get; }
        void StartStreaming(VideoOrientationEnum orientation);
        void StopStreaming();
        NetworkStreamerState State { get; }
        long StreamDuration { get; }
    }
}
