/*
 * Holds data-contract types exchanged with clients. One is a set of player settings whose enum
 * travels as an integer. The other is a serializable copy of an exception chain that can be built
 * from a .NET Exception and turned back into one. WPException nests itself through InnerException,
 * and its conversion methods walk that chain by recursion or in loops.
 */
using System;
using System.Web;
using System.Runtime.Serialization;
using Renmevik.Library.Base;

namespace Renmevik.Library.Web
{
    [DataContract]
    public class VideoPlayerSettings
    {
        public VideoPlayerSettings() { }

        public enum PreviewVideoSourceEnum
        {
            PreviewStreaming,
            PreviewProgressive,
            HighQuality,
            VideoDurationThreshold,
            BandwidthThreshold,
            UserSetting,
            PlayerSetting
        };

        /// <summary>
        /// The default, PreviewStreaming, is also enum value 0, so an object whose integer member
        /// is missing from the data still reads as PreviewStreaming.
        /// </summary>
        private PreviewVideoSourceEnum m_previewVideoSource = PreviewVideoSourceEnum.PreviewStreaming;
        public PreviewVideoSourceEnum PreviewVideoSource
        {
            get { return m_previewVideoSource; }
            set { m_previewVideoSource = value; }
        }

        /// <summary>
        /// Only this integer member is serialized, because PreviewVideoSource carries no DataMember
        /// attribute. The setter stores any integer by cast, including values the enum does not
        /// name.
        /// </summary>
        [DataMember]
        internal int PreviewVideoSourceAsInt
        {
            get { return (int) m_previewVideoSource; }
            set { m_previewVideoSource = (PreviewVideoSourceEnum)value; }
        }

        [DataMember]
        public double Threshold { get; set; }
    }

    [DataContract]
    public class WPException
    {
        public WPException() { }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public WPException InnerException { get; set; }

        [DataMember]
        public string StackTrace { get; set; }

        [DataMember]
        public int ErrorCode { get; set; }

        /// <summary>
        /// Rebuilds the chain recursively as plain Exception objects that carry only the messages;
        /// StackTrace and ErrorCode are not carried over.
        /// </summary>
        public Exception ToException()
        {
            if (this.InnerException != null)
            {
                return new Exception(this.Message, this.InnerException.ToException());
            }
            else
            {
                return new Exception(this.Message);
            }
        }

        /// <summary>
        /// With message A and one inner exception B, the result is "A\nB\n\n\n", then the top stack
        /// trace, then B's stack trace and a newline. The top trace is written with no newline
        /// after it.
        /// </summary>
        public override string ToString()
        {
            string str = !string.IsNullOrEmpty(this.Message) ? this.Message + "\n" : string.Empty;

            WPException ex = this.InnerException;
            while (ex != null)
            {
                str += ex.Message + "\n";
                ex = ex.InnerException;
            }
            str += "\n\n" + this.StackTrace;
            ex = this.InnerException;
            while (ex != null)
            {
                str += ex.StackTrace + "\n";
                ex = ex.InnerException;
            }

            return str;

        }

        public static WPException CreateFromException(Exception ex)
        {
            return CreateFromException(ex, true, true);
        }

        public static WPException CreateFromException(Exception ex, bool includeStackTrace)
        {
            return CreateFromException(ex, includeStackTrace, true); ;
        }

        /// <summary>
        /// Both shorter overloads pass true for any flag they leave out. Inner exceptions are
        /// converted recursively with the same flags. ErrorCode is never set here, so it stays 0,
        /// which is WPEXCEPTION_UNSPECIFIED. A null ex gives an empty WPException.
        /// </summary>
        public static WPException CreateFromException(Exception ex, bool includeStackTrace, bool includeInnerException)
        {
            try
            {
                WPException wpException = new WPException();
                if (ex != null)
                {
                    wpException.Message = ex.Message;
                    if (includeStackTrace)
                    {
                        wpException.StackTrace = ex.StackTrace;
                    }

                    if (includeInnerException)
                    {
                        if (ex.InnerException != null)
                        {
                            wpException.InnerException = CreateFromException(ex.InnerException, includeStackTrace, includeInnerException);
                        }
                    }
                }
                return wpException;
            }
            catch (Exception)
            {
                // ignore exception so we don't have a chicken or egg situation here - just return empty exception
                return new WPException();

            }
        }
    }

    /// <summary>
    /// Zero is also the value of an ErrorCode that was never set, so unset and unspecified cannot
    /// be told apart.
    /// </summary>
    public class WPExceptionErrorCode
    {
        public const int WPEXCEPTION_UNSPECIFIED = 0;
        public const int WPEXCEPTION_INVALID_TOKEN = 1;
    }
}
