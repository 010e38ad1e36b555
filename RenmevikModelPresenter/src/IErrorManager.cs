using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Collects the errors of the background work of a presenter context (uploads, retrieves)
    /// that no caller waits for, and tells the screens about them.
    /// </summary>
    public interface IErrorManager
    {
        event EventHandler<ErrorReportedEventArgs> ErrorReported;

        void RaiseError(object sender, Exception exception);
    }
}
