using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// An error reported to an error manager.
    /// </summary>
    public class ErrorReportedEventArgs : EventArgs
    {
        public ErrorReportedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; private set; }
    }
}
