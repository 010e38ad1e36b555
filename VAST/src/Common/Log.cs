/*
 * Keeps a process-wide static log. Each call is filtered against LogLevel and then either
 * forwarded to an attached IComponentLogger, or written as a line with a timestamp, thread id,
 * level and calling method into a shared buffer. Consecutive identical lines are collapsed into
 * one "repeated N times" note. The buffer is flushed to the log file once it grows past a size
 * that depends on the level, and the file is cut back to its newest part when it passes
 * MaxLogFileSize. Each flushed chunk is passed to the Added event. One lock guards the buffer, the
 * file and the repeat state, and setting LogFileName is what opens the file.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Renmevik.Component.ReporterLib;
using VAST.Platform;

namespace VAST.Common
{
    public sealed class Log
    {
        #region Constants

        /// <summary>
        /// 2 * 1024 * 1024 = 2,097,152 bytes, the default trimming threshold used by outputBuffer.
        /// </summary>
        private static readonly long DefaultMaxLogFileSize = 2 * 1024 * 1024;

        #endregion

        #region Variables

        /// <summary>
        /// Guards buffer, logFile, logFileName and the repeat counters. append, Close and the
        /// LogFileName setter all take it, so their work never interleaves.
        /// </summary>
        private static object syncObject = new object();
        /// <summary>
        /// Volatile because append reads it before taking the lock, to drop filtered messages
        /// cheaply.
        /// </summary>
        private static volatile Level logLevel = Level.Info;
        private static FileStream logFile = null;
        private static string logFileName = null;
        /// <summary>
        /// Holds formatted lines until outputBuffer writes them. outputBuffer replaces it with a
        /// fresh builder on every flush.
        /// </summary>
        private static StringBuilder buffer = new StringBuilder();
        /// <summary>
        /// Flush threshold in characters: buffer is written out once its length exceeds this. With
        /// 0 (any level other than Debug or Trace) every new line is written immediately.
        /// </summary>
        private static int bufferSize = 0;
        /// <summary>
        /// Text of the most recent distinct line, compared case-insensitively with the next one to
        /// detect repeats.
        /// </summary>
        private static string lastLogLine = null;
        /// <summary>
        /// How many times lastLogLine has occurred in a row, counting its first occurrence. It is
        /// reset to 1 whenever a new distinct line is written.
        /// </summary>
        private static int lastLogLineCount = 0;
        private static IComponentLogger m_componentLogger = null;

        #endregion

        /// <summary>
        /// Once the file passes this size after a flush, outputBuffer keeps only about its last 90
        /// percent.
        /// </summary>
        static public long MaxLogFileSize { get; set; } = DefaultMaxLogFileSize;

        #region Types

        /// <summary>
        /// Receives exactly the text of one flushed buffer chunk, which may hold several lines.
        /// </summary>
        public delegate void AddedEventHandler(string logChunk);

        /// <summary>
        /// Ordered by verbosity: a message is kept when its level is numerically no greater than
        /// LogLevel. With Info (3), for example, Error, Warning and Info pass while Debug and Trace
        /// are dropped.
        /// </summary>
        public enum Level
        {
            None = 0,
            Error,
            Warning, 
            Info,
            Debug,
            Trace
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from outputBuffer while syncObject is held, after the chunk has been written to
        /// the file when one is open.
        /// </summary>
        public static event AddedEventHandler Added;

        #endregion

        #region Properties

        public static Level LogLevel
        {
            get { return logLevel; }
            // The setter also picks the buffering threshold: Debug batches about 1 KB of
            // characters and Trace about 10 KB, while every other level flushes line by line.
            set {
                logLevel = value;

                switch (logLevel)
                {
                    case Level.Debug:
                        bufferSize = 1024;
                        break;
                    case Level.Trace:
                        bufferSize = 10240;
                        break;
                    default:
                        bufferSize = 0;
                        break;
                }
            }
        }

        public static IComponentLogger ComponentLogger
        {
            get { return m_componentLogger; }

            // Attaching a logger sets LogLevel from the logger's InternalLoggingLevel, with
            // Verbose mapped to Trace. A level not listed leaves LogLevel unchanged, and assigning
            // null only detaches the logger.
            set
            {
                m_componentLogger = value;

                if (m_componentLogger == null)
                    return;

                switch (m_componentLogger.InternalLoggingLevel)
                {
                    case LoggingLevel.None:
                        LogLevel = Level.None;
                        break;
                    case LoggingLevel.Error:
                        LogLevel = Level.Error;
                        break;
                    case LoggingLevel.Warning:
                        LogLevel = Level.Warning;
                        break;
                    case LoggingLevel.Info:
                        LogLevel = Level.Info;
                        break;
                    case LoggingLevel.Verbose:
                        LogLevel = Level.Trace;
                        break;
                }
            }
        }

        public static string LogFileName
        {
            get { return Log.logFileName; }
            // Close flushes and closes any open file and clears the name before the new value is
            // stored. Initialize then opens it, so a null or empty value falls back to the default
            // app.log path.
            set {
                lock (syncObject) {
                    // close previous log file
                    Close();
                    // set new filename 
                    Log.logFileName = value;
                    // (re)initialize
                    Initialize();
                }
            }
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Every public entry point passes a stack depth of 3. That is how many frames separate the
        /// caller from getCallingMethod along the path caller, wrapper, append, getCallingMethod.
        /// </summary>
        public static void Append(Level logLevel, string format, params object[] args)
        {
            append(logLevel, 3, Guid.Empty, format, args);
        }

        /// <summary>
        /// The plain-message overloads pass the message as an argument to "{0}", so braces inside
        /// the message are written literally instead of being parsed as format items.
        /// </summary>
        public static void Debug(string message)
        {
            append(Level.Debug, 3, Guid.Empty, "{0}", message);
        }

        public static void Debug(Guid objectId, string message)
        {
            append(Level.Debug, 3, objectId, "{0}", message);
        }

        public static void DebugFormat(string format, params object[] args)
        {
            append(Level.Debug, 3, Guid.Empty, format, args);
        }

        public static void DebugFormat(Guid objectId, string format, params object[] args)
        {
            append(Level.Debug, 3, objectId, format, args);
        }

        public static void Error(string message)
        {
            append(Level.Error, 3, Guid.Empty, "{0}", message);
        }

        public static void Error(Guid objectId, string message)
        {
            append(Level.Error, 3, objectId, "{0}", message);
        }

        public static void ErrorFormat(string format, params object[] args)
        {
            append(Level.Error, 3, Guid.Empty, format, args);
        }

        public static void ErrorFormat(Guid objectId, string format, params object[] args)
        {
            append(Level.Error, 3, objectId, format, args);
        }

        public static void Info(string message)
        {
            append(Level.Info, 3, Guid.Empty, "{0}", message);
        }

        public static void Info(Guid objectId, string message)
        {
            append(Level.Info, 3, objectId, "{0}", message);
        }

        public static void InfoFormat(string format, params object[] args)
        {
            append(Level.Info, 3, Guid.Empty, format, args);
        }

        public static void InfoFormat(Guid objectId, string format, params object[] args)
        {
            append(Level.Info, 3, objectId, format, args);
        }

        public static void Warn(string message)
        {
            append(Level.Warning, 3, Guid.Empty, "{0}", message);
        }

        public static void Warn(Guid objectId, string message)
        {
            append(Level.Warning, 3, objectId, "{0}", message);
        }

        public static void WarnFormat(string format, params object[] args)
        {
            append(Level.Warning, 3, Guid.Empty, format, args);
        }

        public static void WarnFormat(Guid objectId, string format, params object[] args)
        {
            append(Level.Warning, 3, objectId, format, args);
        }

        public static void Trace(string message)
        {
            append(Level.Trace, 3, Guid.Empty, "{0}", message);
        }

        public static void Trace(Guid objectId, string message)
        {
            append(Level.Trace, 3, objectId, "{0}", message);
        }

        public static void TraceFormat(string format, params object[] args)
        {
            append(Level.Trace, 3, Guid.Empty, format, args);
        }

        public static void TraceFormat(Guid objectId, string format, params object[] args)
        {
            append(Level.Trace, 3, objectId, format, args);
        }

        /// <summary>
        /// Writes out any buffered lines before disposing the file. The file name is cleared even
        /// when no file was open, so a later Initialize would fall back to the default path.
        /// </summary>
        public static void Close()
        {
            lock (syncObject) {
                if (Log.logFile != null) {
                    if (Log.buffer.Length > 0) {
                        outputBuffer();
                    }
                    Log.logFile.Dispose();
                    Log.logFile = null;
                }
                Log.logFileName = null;
            }
        }
        #endregion

        #region Private static methods
        /// <summary>
        /// Does nothing once a file is open. Otherwise it opens or creates the file with read and
        /// write sharing and seeks to its end so new text is appended, defaulting to app.log in the
        /// user-specific application data folder. Any failure is swallowed, and the result only
        /// tells whether a file is now open.
        /// </summary>
        private static bool Initialize()
        {
            if (Log.logFile != null)
                return true;

            try {
                if (string.IsNullOrEmpty(Log.logFileName)) {
                    Log.logFileName = Path.Combine(SpecialFolderHelper.GetPath(SpecialFolder.UserSpecificApplicationData), "app.log");
                }

                Log.logFile = new FileStream(Log.logFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                Log.logFile.Seek(0, SeekOrigin.End);
            } catch {
                // Can't open log file
            }

            return Log.logFile != null;
        }

        /// <summary>
        /// Any exception inside the lock, including a malformed format string, is swallowed, so a
        /// failed log call never reaches the caller.
        /// </summary>
        public static void append(Level logLevel, int stackDepth, Guid objectId, string format, params object[] args)
        {
            // filter out log messages of higher verbosity than LogLevel
            if (logLevel > Log.logLevel)
                return;

            lock (syncObject) {
                try {
                    // With a component logger attached, nothing is buffered or deduplicated. The
                    // text goes out at the logger's own configured InternalLoggingLevel rather
                    // than at the message's level, and no case matches when that level is None.
                    if (ComponentLogger != null)
                    {
                        switch (m_componentLogger.InternalLoggingLevel) {
                            case LoggingLevel.Error: 
                                ComponentLogger.LogError(string.Format(format, args), stackDepth);
                                break;
                            case LoggingLevel.Warning:
                                ComponentLogger.LogWarning(string.Format(format, args), stackDepth);
                                break;
                            case LoggingLevel.Info: 
                                ComponentLogger.LogInfo(string.Format(format, args), stackDepth);
                                break;
                            case LoggingLevel.Verbose: 
                                ComponentLogger.LogVerbose(string.Format(format, args), stackDepth);
                                break;
                        } 
                    }
                    else 
                    {
                        // Deduplication runs on the formatted text alone, before the timestamp and
                        // caller are added, so the same message sent from different methods still
                        // counts as a repeat.
                        string logLine = string.Format(format, args);

                        if (!String.IsNullOrEmpty(lastLogLine) && lastLogLine.Equals(logLine, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A repeated line only bumps the counter: nothing is buffered, flushed
                            // or sent to Resolver for it.
                            ++lastLogLineCount;
                        }
                        else
                        {
                            // Example: three identical lines followed by a different fourth one
                            // give one written line, then "previous message repeated 3 times" (the
                            // count includes the original), then the fourth line.
                            if (lastLogLineCount > 1)
                            {
                                buffer.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} previous message repeated {1} times", DateTime.Now, lastLogLineCount);
                                buffer.AppendLine();
                            }

                            // Walking the stack is relatively costly, so it is done only for lines
                            // that are actually written.
                            string callingClass = getCallingMethod(stackDepth, objectId);

                            // The prefix looks like "<yyyy-MM-dd HH:mm:ss.fff> [threadId] Level
                            // [Class.Method]", and the message text follows it.
                            buffer.AppendFormat("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2} [{3}] ", DateTime.Now, Environment.CurrentManagedThreadId, logLevel, callingClass);
                            buffer.AppendLine(logLine);
                            lastLogLine = logLine;
                            lastLogLineCount = 1;

                            // The flush check runs only when a new distinct line is buffered.
                            // After that, the line's raw format and arguments are passed to
                            // Resolver.Current.WriteLog once.
                            if (buffer.Length > bufferSize)
                            {
                                outputBuffer();
                            }

                            // Report fine-grained error/debug/info to the host.
                            Resolver.Current.WriteLog(logLevel, callingClass, format, args);
                        }
                    }
                } catch {
                    //NotSupportedException is thrown if stack depth is too large
                }
            }
        }

        //We need NoInlining here at it will otherwise be too expansive to attempt
        //to get the calling method (because of the JIT optimization)
        [MethodImpl(MethodImplOptions.NoInlining)]
        static string getCallingMethod(int stackDepth, Guid objectId)
        {
            // Skips frames that belong to a class named Log and returns "Type.Method" for the
            // first other frame, looking at frame indices stackDepth-1 through 9. It returns
            // "Unknown" when none qualifies or the stack is too shallow, because a missing frame
            // throws inside the try.
            try
            {
                StackTrace stackTrace = new StackTrace();

                string objectIdString = string.Empty;
                if (objectId != Guid.Empty)
                {
                    // A non-empty Guid is appended as "/" plus its 16 bytes in Base64 with the
                    // padding removed, which is 22 characters.
                    objectIdString = "/" + Convert.ToBase64String(objectId.ToByteArray()).Replace("=", "");
                }

                for (int i = stackDepth-1; i < 10; ++i)
                {
                    StackFrame callingMethod = stackTrace.GetFrame(i);

                    MethodBase method = callingMethod.GetMethod();

                    if (method.DeclaringType.Name != "Log")
                    {
                        return method.DeclaringType.Name + "." + method.Name + objectIdString;
                    }
                }

                return "Unknown";
            }
            catch
            {
                return "Unknown";
            }
        }

        /// <summary>
        /// Runs only while syncObject is held. Every caller is either append or Close.
        /// </summary>
        private static void outputBuffer()
        {
            string s = buffer.ToString();
            // The builder is replaced before any I/O, so the chunk counts as consumed even when no
            // file is open or the write throws.
            buffer = new StringBuilder();

            byte[] bytes = Encoding.UTF8.GetBytes(s);

            // Report diagnostics messages.
            Resolver.Current.WriteDiagnostics();

            // With no open file, the chunk is still passed to Resolver diagnostics and to the
            // Added event, but nothing is stored.
            if (Log.logFile != null) {
                logFile.Write(bytes, 0, bytes.Length);
                logFile.Flush();



                // if log file size exceeds MaxLogFileSize, truncate log file
                if (logFile.Length > MaxLogFileSize)
                {
                    // Tail size to keep, 90 percent of the limit. With the default 2,097,152-byte
                    // limit this is 1,887,436 bytes (the integer division drops .8).
                    long c = (Log.MaxLogFileSize * 9) / 10;
                    using (MemoryStream rest = new MemoryStream((int)c)) {
                        // copy most recent part of log file to memory stream
                        Log.logFile.Seek(-c, SeekOrigin.End);
                        // Copies the last c bytes of the file into memory, so the file can then be
                        // rewritten from its start.
                        Log.logFile.CopyTo(rest);

                        // seek to beginning of most recent part of the log file
                        rest.Position = 0;

                        // seek forward to the beginning of a log line
                        while (rest.ReadByte() != '\n');

                        // truncate log file
                        Log.logFile.SetLength(rest.Length - rest.Position);
                        // The length has just been cut to the size of the kept text, which starts
                        // right after the first newline in the tail, so the file never begins with
                        // a partial line. Writing starts again at offset 0.
                        Log.logFile.Position = 0;

                        // write most recent part of log file to log file
                        if (rest.Position < rest.Length) {
                            rest.CopyTo(Log.logFile);
                            // Leaves the position at the end so the next flush appends after the
                            // kept text.
                            Log.logFile.Position = Log.logFile.Length;
                        }
                    }
                }
            }

            // Subscribers get the same text that was written to the file.
            Added?.Invoke(s);
        }

        #endregion
    }
}
