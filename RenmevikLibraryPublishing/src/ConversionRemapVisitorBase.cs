using System;
using System.IO;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.Model.Session;
using Renmevik.Publishing.MediaConversionService;

namespace Renmevik.Library.Publishing
{
    /// <summary>
    /// Base of the visitors that, after a conversion session, point a document's paths at the
    /// files its jobs converted.
    /// </summary>
    public abstract class ConversionRemapVisitorBase : ConversionVisitorBase
    {
        protected ConversionRemapVisitorBase(IMediaConversionManager conversionManager, IMediaManager mediaManager, Guid sessionId)
            : base(conversionManager, mediaManager, sessionId)
        {
        }

        #region Protected functions
        /// <summary>
        /// True, with the converted file, when a job of the session converted the path's file
        /// successfully; false otherwise.
        /// </summary>
        protected bool RemapPath(string path, out string newPath)
        {
            newPath = null;
            IMediaConversionJob job = FindCompletedJob(path);
            if (job == null)
                return false;
            newPath = job.Target;
            return true;
        }

        protected bool RemapPath(Uri path, out Uri newPath)
        {
            newPath = null;
            string converted;
            if (path == null || !RemapPath(path.IsAbsoluteUri ? path.LocalPath : path.OriginalString, out converted))
                return false;
            newPath = new Uri(converted, UriKind.Absolute);
            return true;
        }

        /// <summary>
        /// As RemapPath, also giving the properties of the converted video when its job has them
        /// (properties is left as it is otherwise).
        /// </summary>
        protected bool RemapPathAndProperties(string path, ref string newPath, ref MediaProperties properties)
        {
            IMediaConversionJob job = FindCompletedJob(path);
            if (job == null)
                return false;
            newPath = job.Target;
            if (job.OutputMediaProperties != null)
                properties = job.OutputMediaProperties;
            return true;
        }

        /// <summary>
        /// How many bytes the session's conversions added to the media (negative when they made
        /// them smaller).
        /// </summary>
        protected long MediaSizeDifferential()
        {
            long differential = 0;
            foreach (IMediaConversionJob job in m_conversionManager.GetJobsInSession(m_sessionId))
            {
                if (job.State == BackgroundWorkerState.Completed && File.Exists(job.Source) && File.Exists(job.Target))
                    differential += new FileInfo(job.Target).Length - new FileInfo(job.Source).Length;
            }
            return differential;
        }
        #endregion

        #region Private functions
        private IMediaConversionJob FindCompletedJob(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;
            IMediaConversionJob job = FindJobBySource(GetFullLocalPath(path));
            return job != null && job.State == BackgroundWorkerState.Completed ? job : null;
        }
        #endregion
    }
}
