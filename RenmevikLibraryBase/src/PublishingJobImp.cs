using System;
using Renmevik.Common;
using Renmevik.Component.ReporterLib;
using Renmevik.Library.Publishing;

namespace Renmevik.Library.Base
{
    /// <summary>
    /// Base of the publishing and synchronization jobs: a background worker that needs the
    /// network unless told otherwise, can end a chain of jobs, and writes its log to Logger.
    /// </summary>
    public abstract class PublishingJobImp : BackgroundWorker, IPublishingJob
    {
        #region Constructors
        protected PublishingJobImp() { }

        protected PublishingJobImp(Guid sessionId) : base(sessionId) { }
        #endregion

        #region IPublishingJob Members
        public virtual bool RequiresNetwork
        {
            get { return true; }
        }

        public bool IsEndOfChain { get; set; }

        public IComponentLogger Logger { get; set; }
        #endregion

        #region Properties
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>
        /// Weight of this job in the progress of the job that runs it as one of its steps.
        /// </summary>
        public float WorkLoad { get; set; } = 1F;
        #endregion

        #region Retry
        /// <summary>
        /// True when the exception, or one it wraps, comes from the network (a failed or timed out
        /// web request, socket or service call); jobs retry those.
        /// </summary>
        protected bool IsNetworkException(Exception ex)
        {
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                if (e is System.Net.WebException || e is System.Net.Http.HttpRequestException ||
                    e is System.Net.Sockets.SocketException || e is TimeoutException ||
                    e is System.ServiceModel.CommunicationException)
                    return true;
            }
            return false;
        }
        #endregion

        #region Logging
        protected override void LogError(Exception ex)
        {
            LogHelper.LogException(Logger, GetType().Name, ex);
        }

        protected override void LogError(string msg, Exception ex)
        {
            LogHelper.LogException(Logger, GetType().Name + ": " + msg, ex);
        }

        protected override void LogError(string msg)
        {
            LogHelper.LogError(Logger, GetType().Name + ": " + msg);
        }

        protected override void LogWarning(string msg)
        {
            LogHelper.LogWarning(Logger, GetType().Name + ": " + msg);
        }

        protected override void LogInfo(string msg)
        {
            LogHelper.LogInfo(Logger, GetType().Name + ": " + msg);
        }

        protected override void LogVerbose(string msg)
        {
            LogHelper.LogVerbose(Logger, GetType().Name + ": " + msg);
        }
        #endregion
    }
}
