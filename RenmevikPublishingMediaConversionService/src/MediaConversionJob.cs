/*
 * Runs one media conversion as a background publishing job. Assign sets the source and target and
 * readies the job, and Enqueue marks it as queued. DoWorkInternal, the worker body, converts into
 * a partial file beside the target. It moves that file over the target only after the converter
 * ended without failure or cancel and no stop was requested. The worker's completed, failed and
 * modified events are re-raised as the job's conversion events, and Progress stays at most 0.99
 * until the move is done.
 */
using System;
using System.IO;
using System.Threading;
using Renmevik.Common;
using Renmevik.Component.Media;
using Renmevik.Library.Base;

namespace Renmevik.Publishing.MediaConversionService
{
    /// <summary>
    /// Converts one file: a video through the media component's video converter (started on a
    /// conversion document, followed until it ends), an image through its image converter (resized
    /// to the image profile). The target is written beside as "NAME.part.EXT" and moved in place
    /// when done.
    /// </summary>
    public class MediaConversionJob : PublishingJobImp, IMediaConversionJob
    {
        public MediaConversionJob(Guid sessionId, MediaType mediaType, IVideoComponentFactory videoComponentFactory)
            : base(sessionId)
        {
            MediaType = mediaType;
            m_videoComponentFactory = videoComponentFactory;
            // Each worker event is re-raised with the job as sender, dropping the worker and the
            // property name; with no subscriber the null-conditional call does nothing.
            BackgroundWorkCompleted += worker => ConversionJobCompleted?.Invoke(this);
            BackgroundWorkFailed += worker => ConversionJobFailed?.Invoke(this);
            BackgroundWorkModified += (worker, propertyName) => ConversionJobModified?.Invoke(this);
        }

        #region IMediaConversionJob Members
        public event JobModifiedHandler ConversionJobModified;
        public event JobFailedHandler ConversionJobFailed;
        public event JobCompletedHandler ConversionJobCompleted;

        public MediaType MediaType { get; private set; }
        public string Source { get; private set; }
        public string Target { get; private set; }
        public IEncodingProfile EncodingProfile { get; set; }
        /// <summary>
        /// Set only by a video conversion that reached a success state; image conversions leave it
        /// as it was.
        /// </summary>
        public MediaProperties OutputMediaProperties { get; private set; }

        public void Assign(string source, string target)
        {
            // Refusing while alive keeps Source and Target fixed under a running conversion;
            // otherwise the state goes back to Ready, also after an earlier run.
            if (IsAlive)
                throw new InvalidOperationException("A running conversion can't be assigned again.");
            Source = source;
            Target = target;
            State = BackgroundWorkerState.Ready;
        }
        #endregion

        internal void Enqueue()
        {
            State = BackgroundWorkerState.Enqueued;
        }

        protected override void DoWorkInternal()
        {
            // Both checks run before any folder is created, so a job failing here writes nothing
            // to disk.
            if (!File.Exists(Source))
                throw new FileNotFoundException("File to convert not found", Source);
            if (m_videoComponentFactory == null)
                throw new InvalidOperationException("No media component to convert with");
            // A bare target such as "clip.mp4" gives an empty folder, so no directory is created
            // and the partial path is "clip.part.mp4" in the working directory; "out/clip.mp4"
            // gives "out/clip.part.mp4".
            string folder = Path.GetDirectoryName(Target);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // The converters give their output the profile's extension, so the partial file keeps it.
            string partial = Path.Combine(folder ?? string.Empty, Path.GetFileNameWithoutExtension(Target) + ".part" + Path.GetExtension(Target));
            if (MediaType == MediaType.Image)
            {
                // The converter is disposed as soon as ResizeImage returns; the profile goes
                // through an as-cast, so one that is not an image profile arrives as null.
                using (IImageConverter converter = m_videoComponentFactory.CreateImageConverter())
                    converter.ResizeImage(new Uri(Source), new Uri(Path.GetFullPath(partial)), EncodingProfile as IImageEncodingProfile);
            }
            else
            {
                ConvertVideo(partial);
            }
            // A last stop check between conversion and move: if it throws, the target keeps its
            // old content and the partial file stays where it is.
            CheckUserRequest();
            File.Move(partial, Target, true);
            // Progress reaches 1 only here, after the overwriting move, because video progress is
            // capped at 0.99.
            Progress = 1;
        }

        private void ConvertVideo(string partial)
        {
            using (IVideoConverter converter = m_videoComponentFactory.CreateVideoConverter())
            using (var ended = new ManualResetEventSlim(false))
            {
                // Attached before Start, so an end state reported during the run sets the event
                // that the loop waits on.
                converter.StateChanged += (c, document, oldState, newState) =>
                {
                    if (IsEndState(newState))
                        ended.Set();
                };
                converter.ProgressChanged += c => Progress = System.Math.Min(0.99, c.Progress.Ratio);
                ConversionDocument conversionDocument = new ConversionDocument
                {
                    InputPath = new Uri(Source),
                    OutputPath = new Uri(Path.GetFullPath(partial)),
                    EncodingProfile = EncodingProfile,
                };
                converter.Start(conversionDocument);
                // Waiting in 100 ms slices lets the loop check for a stop request about ten times
                // a second; the converter's State is also polled, so the loop ends even if no
                // StateChanged signal came.
                while (!ended.Wait(100))
                {
                    if (IsEndState(converter.State))
                        break;
                    try
                    {
                        CheckUserRequest();
                    }
                    catch
                    {
                        // The converter is cancelled before the exception goes on, so it stops
                        // writing the partial file.
                        converter.Cancel();
                        throw;
                    }
                }
                // Failure states throw with the converter's error as inner exception, cancel
                // states throw OperationCanceledException, and any other end state counts as
                // success.
                if (converter.State == MediaConverterState.Failed || converter.State == MediaConverterState.Error)
                    throw new Exception("Video conversion failed: " + Source, converter.Error);
                if (converter.State == MediaConverterState.Cancelled || converter.State == MediaConverterState.Canceled)
                    throw new OperationCanceledException("Video conversion cancelled: " + Source);
                OutputMediaProperties = conversionDocument.OutputMediaProperties;
            }
        }

        private static bool IsEndState(MediaConverterState state)
        {
            // Two names each for success, cancel and failure are end states; every other state
            // keeps the wait loop running.
            switch (state)
            {
                case MediaConverterState.Completed:
                case MediaConverterState.Finished:
                case MediaConverterState.Cancelled:
                case MediaConverterState.Canceled:
                case MediaConverterState.Failed:
                case MediaConverterState.Error:
                    return true;
                default:
                    return false;
            }
        }

        private readonly IVideoComponentFactory m_videoComponentFactory;
    }
}
