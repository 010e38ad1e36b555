using System;

namespace Renmevik.Model.Presenter
{
    /// <summary>
    /// Thrown when presenter items are not in the shape an operation needs.
    /// </summary>
    public class PresenterModelException : Exception
    {
        public PresenterModelException(string message)
            : base(message)
        {
        }
    }
}
