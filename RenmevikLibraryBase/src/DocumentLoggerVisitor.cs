/*
 * A visitor that logs one info line per visited element, with the ids, names and file paths it
 * holds, each line prefixed with the class name. It keeps no state beyond the logger, so a single
 * instance can be reused for several documents.
 */
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Writes a document's content to a log, one line per element (its ids and the local and
    /// server paths of its files), to trace a document before and after it is moved or synchronized.
    /// </summary>
    public class DocumentLoggerVisitor : ILocalVisitor
    {
        /// <summary>
        /// May be null, in which case every visit logs nothing.
        /// </summary>
        readonly IComponentLogger m_logger;

        public DocumentLoggerVisitor(IComponentLogger logger)
        {
            m_logger = logger;
        }

        void Log(string message)
        {
            if (m_logger != null)
            {
                m_logger.LogInfo("DocumentLoggerVisitor: " + message);
            }
        }

        public void VisitDocument(Document document)
        {
            // String concatenation turns null values into empty text, so an element with missing
            // fields still logs a line.
            Log("document " + document.Id + " \"" + document.Name + "\" thumbnail " + document.Thumbnail);
        }

        public void VisitMedia(Media media)
        {
            // The text after "remote" is media.LocalURLRemote.
            Log("media " + media.Id + " " + media.OriginalFilename + " local " + media.LocalURL + " remote " + media.LocalURLRemote);
        }

        public void VisitScene(Scene scene)
        {
            Log("scene " + scene.Id + " \"" + scene.Name + "\"");
        }

        public void VisitSegment(Segment segment)
        {
            Log("segment " + segment.Id + " \"" + segment.Name + "\"");
        }

        public void VisitDrawing(Drawing drawing)
        {
            Log("drawing " + drawing.ImageUri + " remote " + drawing.ImageUriRemote);
        }

        public void VisitAudioComment(AudioComment comment)
        {
            Log("audio comment " + comment.AudioURL);
        }

        public void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            Log("attached file " + fileDescItem.OriginalName + " " + fileDescItem.DownloadURL + " remote " + fileDescItem.DownloadURLRemote);
        }

        /// <summary>
        /// Only the track index and the local thumbnail are logged; the drawing is logged when it
        /// is visited on its own.
        /// </summary>
        public void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
            Log("device track " + dtp.DeviceTrackIndex + " thumbnail " + dtp.Thumbnail);
        }

        /// <summary>
        /// Logs only the kind of element, with no fields.
        /// </summary>
        public void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
            Log("graphic overlay");
        }
    }
}
