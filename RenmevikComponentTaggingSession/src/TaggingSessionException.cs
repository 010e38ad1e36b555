using System;
using Grpc.Core;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The exception the tagging session broker and client throw, with the cause of the failure
    /// </summary>
    public class TaggingSessionException : Exception
    {
        /// <summary>
        /// Wraps a failure; the cause is taken from a wrapped TaggingSessionException, from the
        /// status of a gRPC exception, or from a cancellation
        /// </summary>
        public TaggingSessionException(Exception innerException)
            : base(innerException.Message, innerException)
        {
            ErrorCode = innerException switch
            {
                TaggingSessionException tsEx => tsEx.ErrorCode,
                RpcException { StatusCode: StatusCode.Unavailable } => ErrorCode.ServiceUnreachable,
                RpcException { StatusCode: StatusCode.Cancelled } => ErrorCode.UserCancelled,
                RpcException { StatusCode: StatusCode.InvalidArgument } => ErrorCode.InvalidArgument,
                RpcException { StatusCode: StatusCode.FailedPrecondition } => ErrorCode.InvalidOperation,
                OperationCanceledException => ErrorCode.UserCancelled,
                _ => ErrorCode.Unknown
            };
        }

        public TaggingSessionException(string message, ErrorCode errorCode)
            : base(message)
        {
            ErrorCode = errorCode;
        }

        /// <summary> The cause of the failure </summary>
        public ErrorCode ErrorCode { get; }
    }
}
