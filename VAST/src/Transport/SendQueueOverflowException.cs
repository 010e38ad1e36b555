/*
 * Declares an exception type that only passes its message to the base Exception.
 */
using System;
using System.Net.Sockets;
using System.Net.Security;
using VAST.Common;

namespace VAST.Transport
{
    public class SendQueueOverflowException : Exception
    {
        public SendQueueOverflowException(string message) : base(message) { }
    }
}
