using System;

namespace Renmevik.Model.Session
{
    /// <summary>
    /// Raised when a data retrieval failed.
    /// </summary>
    public delegate void DataAccessorErrorHandler(Exception exception);
}
