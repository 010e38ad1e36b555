using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// Turns the completion of a web service call into the error that ended it, and reports
    /// errors that nobody else handles.
    /// </summary>
    public static class ErrorHelper
    {
        /// <summary>
        /// The error of a finished call, or null when it succeeded. A cancelled call counts as
        /// failed.
        /// </summary>
        public static Exception GetWCFClientResultException(AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
                return e.Error;
            if (e.Cancelled)
                return new OperationCanceledException("The web service call was cancelled");
            return null;
        }

        /// <summary>
        /// Same as GetWCFClientResultException, for the calls of the data service.
        /// </summary>
        public static Exception ValidateDataServiceWCFClientResult(AsyncCompletedEventArgs e)
        {
            return GetWCFClientResultException(e);
        }

        public static Exception ValidateDataServiceWCFClientResult<T>(Renmevik.Model.WebSession.AsyncCompletedEventArgs<T> e)
        {
            return GetWCFClientResultException(e);
        }

        public static void ReportException(Exception ex)
        {
            ReportException(ex, null);
        }

        public static void ReportException(Exception ex, string message)
        {
            Trace.TraceError("{0}{1}", message == null ? string.Empty : message + ": ", ex);
        }
    }
}
