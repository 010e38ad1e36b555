using System;

namespace Renmevik.Component.Media
{
    public delegate void ErrorReportedHandler(object sender, Exception error);
    public delegate void StreamingErrorHandler(object sender, Exception error);
    public delegate void MediaStreamComposerConnectionErrorHandler(object sender, MediaRecorderException error);
}
