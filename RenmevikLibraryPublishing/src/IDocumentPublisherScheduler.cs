/*
 * Declares the scheduling side of publishing: a state enum and completion and failure callbacks
 * that receive the IDocumentPublisher job. It also declares a property-notifying scheduler
 * interface. That interface lists PublishingJobItem entries, schedules a document for a
 * collection, channel and keywords, and can reschedule one item or clear them all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Renmevik.Library.Base;


namespace Renmevik.Library.Publishing
{
    public delegate void PublishingJobCompletedHandler(IDocumentPublisher job);
    public delegate void PublishingJobFailedHandler(IDocumentPublisher job, Exception ex);

    public enum SchedulerState
    {
        Resuming,
        Running,
        Paused,
        Cancelled,
        Idle,
        Error
    }

    public interface IDocumentPublisherScheduler : INotifyPropertyChanged
    {
        event PublishingJobCompletedHandler PublishingJobCompleted;
        event PublishingJobFailedHandler PublishingJobFailed;

        SchedulerState State { get; }

        IReadOnlyList<PublishingJobItem> PublishingJobs { get; }

        Guid SchedulePublishingFor(
            Document document, long collectionId, long channelId, KeywordList keywords
        );

        void Reschedule(PublishingJobItem jobItem);

        void Clear();
    }
}
