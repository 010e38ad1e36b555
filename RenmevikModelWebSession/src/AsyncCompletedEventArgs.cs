using System;

namespace Renmevik.Model.WebSession
{
    /// <summary>
    /// The completion of a web service call: its result, or the error that ended it.
    /// </summary>
    public class AsyncCompletedEventArgs<T> : System.ComponentModel.AsyncCompletedEventArgs
    {
        public AsyncCompletedEventArgs(T result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            m_result = result;
        }

        /// <summary>The call's result; throws the call's error when it failed.</summary>
        public T Result
        {
            get
            {
                RaiseExceptionIfNecessary();
                return m_result;
            }
        }

        private readonly T m_result;
    }
}
