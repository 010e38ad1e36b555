using System;

namespace Renmevik.Component.Media
{
    public delegate void ErrorReportedHandler(object sender, Exception error);
    /// <summary>
    /// The buffer stopped storing the stream.
    /// </summary>
    public delegate void StreamingErrorHandler(IMediaBufferSink sender, Exception error);
    /// <summary>
    /// The buffer's stream composer lost (or could not make) its connection.
    /// </summary>
    public delegate void MediaStreamComposerConnectionErrorHandler(IMediaBufferSink sender, Exception error);
}
