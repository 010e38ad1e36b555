using System;

namespace Renmevik.Publishing.BackgroundTransferService
{
    /// <summary>
    /// A transfer that cannot be made, with the reason as Code.
    /// </summary>
    public class BackgroundTransferException : Exception
    {
        public BackgroundTransferException(BackgroundTransferExceptionCode code, string message)
            : base(message)
        {
            Code = code;
        }

        public BackgroundTransferExceptionCode Code { get; private set; }
    }
}
