/*
 * Base contract that each job interface here extends, with two optional progress contracts. One
 * reports which contractor of several is running and its progress; the other exposes a
 * JobProgress.
 */
using Renmevik.Common;
using Renmevik.Component.ReporterLib;

namespace Renmevik.Library.Publishing
{
    public interface IPublishingJob : IBackgroundWorker
    {
        bool RequiresNetwork { get; }
        bool IsEndOfChain { get; set; }
        IComponentLogger Logger { get; set; }
    }

    public interface IPublishingJobContractor
    {
        int NbrOfContractors { get; }
        int CurrentContractor { get; }
        double CurrentContractorProgress { get; }
    }

    public interface IPublishingJobProgressAdvanced
    {
        JobProgress JobProgress { get; }
    }
}
