/*
 * Rewrites the media references held by a document's nodes (audio comments, the document itself,
 * drawings, attached files, media, segments and device track properties) by passing each stored
 * path to the inherited Remap and storing the result. Two settings steer the visits: SourcePath
 * picks whether the plain field or its Remote twin is read, and PathToMap picks which of the pair
 * receives the mapped value. So one instance can copy remapped local paths into the remote fields,
 * or remap either set in place. The Remote twins are reached through interface views obtained via
 * Guard, while the plain fields are set directly on the concrete objects. Set both properties
 * before visiting, since the Visit methods read them on each call rather than caching them.
 */
namespace Renmevik.Library.Synchronization.RemoteDocumentToUpdate
{
    using System;

    using Renmevik.Component.Media;
    using Renmevik.Component.ReporterLib;
    using Renmevik.Common;
    using Renmevik.Library.Base;
    using Renmevik.Library.Publishing;
    using Renmevik.Model.Session;
    using Renmevik.Publishing.BackgroundTransferService;

    /// <summary>
    /// Visitor that rewrites media paths on a document tree, reading from either the local or
    /// remote field set (SourcePath) and writing into either set (PathToMap).
    /// </summary>
    public class UploadRemapVisitor :
        UploadRemapVisitorBase
    {
        /// <summary>
        /// Passes the transfer manager, media manager and session id unchanged to
        /// UploadRemapVisitorBase, which supplies the Remap method every path-bearing visit relies
        /// on.
        /// </summary>
        public UploadRemapVisitor(
            IBackgroundTransferManager transferManager, IMediaManager mediaManager, Guid sessionId)
            : base(transferManager, mediaManager, sessionId)
        {
            // Both default to local, so without configuration each visit reads and writes the same
            // local fields.
            SourcePath = PathType.LocalPath;
            PathToMap = PathType.LocalPath;
        }

        /// <summary>
        /// Selects which of a paired field (e.g. Thumbnail or ThumbnailRemote) is read or written.
        /// </summary>
        public enum PathType
        {
            /// <summary>
            /// The plain field on the concrete node, such as Thumbnail or AudioURL, set without any
            /// Guard view.
            /// </summary>
            LocalPath,
            /// <summary>
            /// The field whose name ends in Remote, read and written only through the node's
            /// interface view.
            /// </summary>
            RemotePath
        }

        /// <summary>
        /// Read side: each path-bearing Visit method uses this to pick its input field before
        /// calling Remap; the scene and overlay visits ignore it.
        /// </summary>
        public PathType SourcePath { get; set; }

        /// <summary>
        /// Write side: picks which field receives a successful Remap result, and for documents,
        /// drawings, segments and media it also selects which follow-up or fallback step runs.
        /// </summary>
        public PathType PathToMap { get; set; }

        #region Overrides of UploadRemapVisitorBase

        /// <summary>
        /// Remote fields are reached only through IAudioComment, so the Guard cast is needed on any
        /// path that touches AudioURLRemote.
        /// </summary>
        public override void VisitAudioComment(AudioComment comment)
        {
            Uri path;
            // Example: with SourcePath = RemotePath and PathToMap = LocalPath, AudioURLRemote is
            // remapped and the result lands in AudioURL, while AudioURLRemote keeps its old value.
            if (SourcePath == PathType.LocalPath)
            {
                path = comment.AudioURL;
            }
            else
            {
                // The Guard call yields an IAudioComment view of the comment, and that view is the
                // only way this code reaches AudioURLRemote.
                IAudioComment acomment =
                    Guard.ArgumentNullOrWrongType<IAudioComment>(
                        "AudioComment", comment);
                path = acomment.AudioURLRemote;
            }

            Uri outUri;
            // When Remap returns false neither field is touched, unlike drawings and segments
            // which reset on failure.
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping audio local path --> '{0}'",
                            outUri.OriginalString));

                    comment.AudioURL = outUri;
                }
                else
                {
                    // A second Guard call is needed because the read branch's view is scoped to
                    // its own block; with a local read and a remote write, this branch is reached
                    // with no earlier cast.
                    IAudioComment acomment =
                        Guard.ArgumentNullOrWrongType<IAudioComment>(
                            "AudioComment", comment);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping audio remote path --> '{0}'",
                            outUri.OriginalString));

                    acomment.AudioURLRemote = outUri;
                }
            }
        }

        /// <summary>
        /// Remaps the document thumbnail, then, when writing local paths, replaces MediaRootDir
        /// with the remote root dir.
        /// </summary>
        public override void VisitDocument(Document document)
        {
            string path;
            if (SourcePath == PathType.LocalPath)
            {
                path = document.Thumbnail;
            }
            else
            {
                IDocument doc =
                    Guard.ArgumentNullOrWrongType<IDocument>(
                        "Document", document);
                path = doc.ThumbnailRemote;
            }

            string outUri;
            // The thumbnail uses the string form of Remap, where the audio and drawing visits use
            // the Uri form; in either form a false result leaves both thumbnail fields as they
            // were.
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping document thumbnail local path --> '{0}'",
                            outUri));

                    document.Thumbnail = outUri;
                }
                else
                {
                    IDocument doc =
                        Guard.ArgumentNullOrWrongType<IDocument>(
                            "Document", document);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping document thumbnail remote path --> '{0}'",
                            outUri));

                    doc.ThumbnailRemote = outUri;
                }
            }

            // Remapping media root dir

            if (PathToMap == PathType.LocalPath)
            {
                // This step runs whether or not the thumbnail remap succeeded, and only when
                // writing local fields; with PathToMap = RemotePath both root dirs are left alone.
                var oldDir = document.MediaRootDir;
                // The as cast yields null instead of failing when the document does not implement
                // IDocument, so such a document simply keeps its MediaRootDir.
                var doc = document as IDocument;
                if (doc != null)
                {
                    // MediaRootDirRemote is copied as is; a null there clears MediaRootDir.
                    document.MediaRootDir = doc.MediaRootDirRemote;
                    // oldDir was read before the assignment so the log line can show the value
                    // before and after the swap.
                    LogHelper.LogInfo(Logger,
                                      String.Format(
                                          "UploadRemapVisitor: Remapping Media root dir '{0}' --> '{1}'",
                                          oldDir, document.MediaRootDir));
                }
            }
        }

        /// <summary>
        /// Works like the audio visit on ImageUri and ImageUriRemote, but a false Remap is not
        /// ignored: the else branch below either clears the local image or clears a remote one that
        /// merely duplicates it.
        /// </summary>
        public override void VisitDrawing(Drawing drawing)
        {
            Uri path;
            if (SourcePath == PathType.LocalPath)
            {
                path = drawing.ImageUri;
            }
            else
            {
                IDrawing checkedDrawing =
                    Guard.ArgumentNullOrWrongType<IDrawing>("Drawing", drawing);
                path = checkedDrawing.ImageUriRemote;
            }

            Uri outUri;
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping drawing local path --> '{0}'",
                            outUri.OriginalString));

                    drawing.ImageUri = outUri;
                }
                else
                {
                    IDrawing idrawing =
                        Guard.ArgumentNullOrWrongType<IDrawing>(
                            "Drawing", drawing);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping drawing remote path --> '{0}'",
                            outUri.OriginalString));

                    idrawing.ImageUriRemote = outUri;
                }
            }
            else
            {
                // Failure branch, reached whenever Remap returns false for the chosen source
                // field.
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Resetting drawing local path"
                        // nothing obvious to log here
                        ));

                    // A drawing whose path could not be mapped ends with no local image reference
                    // instead of keeping the unmapped one.
                    drawing.ImageUri = null;
                }
                else
                {
                    // If the drawing has not been remapped the image on the remote side is identical to the local one
                    // we still want to set the remote uri to show that the image has been resolved

                    IDrawing idrawing =
                        Guard.ArgumentNullOrWrongType<IDrawing>(
                            "Drawing", drawing);
                    // Uri equality here compares values, so a remote Uri built from the same
                    // string as the local one counts as equal.
                    if (idrawing.ImageUriRemote == idrawing.ImageUri)
                    {
                        // Only a remote value equal to the local one is cleared; a different
                        // remote value is kept. Example: both set to the same file URI makes the
                        // remote null, while local 'a.png' with remote 'b.png' stays unchanged.
                        idrawing.ImageUriRemote = null;
                    }
                }
            }
        }

        /// <summary>
        /// Moves an attachment's download URL between DownloadURL and DownloadURLRemote using the
        /// same read and write selection as the other visits; a false Remap leaves both fields
        /// untouched.
        /// </summary>
        public override void VisitFileDescriptionItem(FileDescriptionItem fileDescItem)
        {
            string downloadUrl;
            if (SourcePath == PathType.LocalPath)
            {
                downloadUrl = fileDescItem.DownloadURL;
            }
            else
            {
                IAttachedFile attachment =
                    Guard.ArgumentNullOrWrongType<IAttachedFile>(
                        "FileDescriptionItem", fileDescItem);
                downloadUrl = attachment.DownloadURLRemote;
            }

            string outUri;
            // Log text below says "document thumbnail" although the field is the attachment
            // download URL.
            if (Remap(downloadUrl, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping document thumbnail local path --> '{0}'",
                            outUri));

                    fileDescItem.DownloadURL = outUri;
                }
                else
                {
                    // Guard is called again here, since the view from the read branch is out of
                    // scope and does not exist at all when the source is local.
                    IAttachedFile attachment =
                        Guard.ArgumentNullOrWrongType<IAttachedFile>(
                            "FileDescriptionItem", fileDescItem);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping document thumbnail remote path --> '{0}'",
                            outUri));

                    attachment.DownloadURLRemote = outUri;
                }
            }
        }

        /// <summary>
        /// Remaps three media paths in turn (thumbnail, local URL, preview), each independently; a
        /// failed remap leaves that field as it was.
        /// </summary>
        public override void VisitMedia(Media media)
        {
            string path;
            if (SourcePath == PathType.LocalPath)
            {
                path = media.Thumbnail;
            }
            else
            {
                IMedia media1 =
                    Guard.ArgumentNullOrWrongType<IMedia>(
                        "Media", media);
                path = media1.ThumbnailRemote;
            }

            string outUri;
            // A failed thumbnail remap does not stop the method; the URL and preview steps below
            // still run.
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media thumbnail local path --> '{0}'",
                            outUri));

                    media.Thumbnail = outUri;
                }
                else
                {
                    IMedia media1 =
                        Guard.ArgumentNullOrWrongType<IMedia>(
                            "Media", media);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media thumbnail remote path --> '{0}'",
                            outUri));

                    media1.ThumbnailRemote = outUri;
                }
            }

            // Remap local URL
            if (SourcePath == PathType.LocalPath)
            {
                // Each step reads its own field afresh according to SourcePath, so a thumbnail
                // result never feeds the URL step even though the path variable is shared.
                path = media.LocalURL;
            }
            else
            {
                IMedia media1 =
                    Guard.ArgumentNullOrWrongType<IMedia>(
                        "Media", media);
                path = media1.LocalURLRemote;
            }

            // outUri is reused from the thumbnail step; it is only read when Remap returns true.
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media local url local path --> '{0}'",
                            outUri));

                    media.LocalURL = outUri;
                }
                else
                {
                    IMedia media1 =
                        Guard.ArgumentNullOrWrongType<IMedia>(
                            "Media", media);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media local url remote path --> '{0}'",
                            outUri));

                    media1.LocalURLRemote = outUri;
                }
            }

            // Remap previewpd
            if (SourcePath == PathType.LocalPath)
            {
                // The preview step follows the same pattern, and its outcome feeds the fallback
                // check at the end of the method.
                path = media.PreviewPDURL;
            }
            else
            {
                IMedia media1 =
                    Guard.ArgumentNullOrWrongType<IMedia>(
                        "Media", media);
                path = media1.PreviewPDURLRemote;
            }

            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media previewpd  local path --> '{0}'",
                            outUri));

                    media.PreviewPDURL = outUri;
                }
                else
                {
                    IMedia media1 =
                        Guard.ArgumentNullOrWrongType<IMedia>(
                            "Media", media);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media previewpd  remote path --> '{0}'",
                            outUri));

                    media1.PreviewPDURLRemote = outUri;
                }
            }

            // If we don't have a remote preveiwpd url set it tot the remote url

            if (PathToMap == PathType.LocalPath)
            {
                // This check runs after all three remaps, so a successful LocalURL remap is what
                // gets copied. Example: PreviewPDURL null and LocalURL remapped to 'x' leaves
                // PreviewPDURL as 'x'; if LocalURL is also null, the preview stays null.
                if (string.IsNullOrEmpty(media.PreviewPDURL))
                {
                    // fallback to local url
                    media.PreviewPDURL = media.LocalURL;
                }
            }
            else
            {
                // This fallback runs even when no remap in this visit succeeded, so it can also
                // fill a remote preview that was already empty before the visit.
                IMedia media1 =
                    Guard.ArgumentNullOrWrongType<IMedia>(
                        "Media", media);
                // Null and empty both count as missing, so an empty preview is overwritten too.
                if (string.IsNullOrEmpty(media1.PreviewPDURLRemote))
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping media previewpd remote path --> '{0}'",
                            media1.LocalURLRemote));

                    // LocalURLRemote is copied as it stands, which may itself be null or empty;
                    // the log line just before records the copied value.
                    media1.PreviewPDURLRemote = media1.LocalURLRemote;
                }
            }
        }

        /// <summary>
        /// Empty override: a scene's own fields are never changed by this visitor, whatever the two
        /// settings are.
        /// </summary>
        public override void VisitScene(Scene scene)
        {
            // Do nothing
        }

        /// <summary>
        /// Mirrors the drawing visit for thumbnails: success writes the chosen field, while failure
        /// clears Thumbnail when writing locally, or clears ThumbnailRemote only when it matches
        /// Thumbnail.
        /// </summary>
        public override void VisitSegment(Segment segment)
        {
            string path;
            if (SourcePath == PathType.LocalPath)
            {
                path = segment.Thumbnail;
            }
            else
            {
                ISegment seg =
                    Guard.ArgumentNullOrWrongType<ISegment>(
                        "Segment", segment);
                path = seg.ThumbnailRemote;
            }

            string outUri;
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping segment thumbnail local path --> '{0}'",
                            outUri));

                    segment.Thumbnail = outUri;
                }
                else
                {
                    ISegment seg =
                        Guard.ArgumentNullOrWrongType<ISegment>(
                            "Segment", segment);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping segment thumbnail remote path --> '{0}'",
                            outUri));

                    seg.ThumbnailRemote = outUri;
                }
            }
            else
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Resetting thumbnail local path"
                        // nothing obvious to log here
                        ));

                    // Clearing here means a segment whose thumbnail could not be mapped ends with
                    // no local thumbnail instead of the unmapped path.
                    segment.Thumbnail = null;
                }
                else
                {
                    // If the thumbnail has not been remapped the image on the remote side is identical to the local one
                    // we still want to set the remote uri to show that the image has been resolved

                    ISegment seg =
                        Guard.ArgumentNullOrWrongType<ISegment>(
                            "Segment", segment);
                    // These are strings, so == compares their content; two nulls also count as
                    // equal, which just sets ThumbnailRemote to null again.
                    if (seg.ThumbnailRemote == seg.Thumbnail)
                    {
                        seg.ThumbnailRemote = null;
                    }
                }
            }
        }

        /// <summary>
        /// Remaps the thumbnail with the same read and write selection; unlike segments, a false
        /// Remap leaves both thumbnail fields as they were.
        /// </summary>
        public override void VisitDeviceTrackProperty(DeviceTrackProperty dtp)
        {
           
            string path;
            if (SourcePath == PathType.LocalPath)
            {
                path = dtp.Thumbnail;
            }
            else
            {
                IDeviceTrackProperty dTp =
                    Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>(
                        "DeviceTrackProperty", dtp);
                path = dTp.ThumbnailRemote;
            }

            string outUri;
            if (Remap(path, out outUri))
            {
                if (PathToMap == PathType.LocalPath)
                {
                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping DeviceTrackProperty thumbnail local path --> '{0}'",
                            outUri));

                    dtp.Thumbnail = outUri;
                }
                else
                {
                    // Guard is repeated for the same reason as in the other visits: the read
                    // branch's view is block-scoped and absent when reading local fields.
                    IDeviceTrackProperty dTp =
                        Guard.ArgumentNullOrWrongType<IDeviceTrackProperty>(
                            "DeviceTrackProperty", dtp);

                    LogHelper.LogInfo(
                        Logger,
                        String.Format(
                            "UploadRemapVisitor: Mapping DeviceTrackProperty thumbnail remote path --> '{0}'",
                            outUri));

                    dTp.ThumbnailRemote = outUri;
                }
            }
        }

        /// <summary>
        /// Empty override: overlays keep all their fields, whatever SourcePath and PathToMap are
        /// set to.
        /// </summary>
        public override void VisitGraphicDataOverlay(GraphicDataOverlay go)
        {
        }
        #endregion

    }
}
