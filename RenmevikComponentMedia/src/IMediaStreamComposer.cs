using System;
using System.Threading.Tasks;

namespace Renmevik.Component.Media
{
    /// <summary>
    /// Connects to a capture device's stream and passes on its samples.
    /// </summary>
    public interface IMediaStreamComposer : IDisposable
    {
        ICaptureDevice CaptureDevice { get; }
        bool AutomaticReconnect { get; set; }
        event ErrorReportedHandler ErrorReported;
        Task ConnectAsync();
        void Start();
        void Stop();
    }
}
