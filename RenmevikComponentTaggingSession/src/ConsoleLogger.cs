/*
 * Writes each log call as one console line made of the local time to the millisecond, a level word
 * and the message.
 */
using System;

namespace Renmevik.Component.TaggingSession
{
    /// <summary>
    /// The default logger: writes each message on a line of the console, with its time and level
    /// </summary>
    public class ConsoleLogger : ILogger
    {
        public void LogError(string message, Exception exception)
        {
            // Exception.ToString adds the exception's type, message and stack trace after the
            // message, separated by a space.
            Write("ERROR", $"{message} {exception}");
        }

        public void LogError(Exception exception)
        {
            Write("ERROR", exception.ToString());
        }

        public void LogError(string message)
        {
            Write("ERROR", message);
        }

        public void LogWarning(string message)
        {
            Write("WARNING", message);
        }

        public void LogVerbose(string message)
        {
            Write("VERBOSE", message);
        }

        public void LogInfo(string message)
        {
            Write("INFO", message);
        }

        private static void Write(string level, string message)
        {
            // For example, a warning with the message "disk low" prints as "09:05:02.041 WARNING
            // disk low".
            Console.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {level} {message}");
        }
    }
}
