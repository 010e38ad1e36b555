using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Content of the server that cannot be shown, and why.
    /// </summary>
    public class PresenterDataErrorException : Exception
    {
        public PresenterDataErrorException(PresenterDataErrorExceptionDetail detail)
            : base("Presenter data error: " + detail)
        {
            Detail = detail;
        }

        public PresenterDataErrorExceptionDetail Detail { get; private set; }
    }
}
