using System;

namespace Renmevik.Model.WebPresenter
{
    /// <summary>
    /// A retriever could not get its data from the web service.
    /// </summary>
    public class DataRetrieverException : Exception
    {
        public DataRetrieverException(string message)
            : base(message)
        {
        }

        public DataRetrieverException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
