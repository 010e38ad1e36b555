/*
 * Checks that a publishing job's view model lets a failed job be resumed and stops offering resume
 * once the job completes. FlakyJob throws on its first DoWorkInternal call and sets Progress to 1
 * on the next. A single AutoResetEvent is set by both the failed and the completed events, so each
 * Resume is followed by exactly one wait.
 */
using System;
using System.Threading;
using Renmevik.Common;
using Renmevik.Library.Base;
using Renmevik.ViewModel.Publisher;
using Xunit;

namespace Renmevik.Tests.Publishing
{
    public class PublishingJobViewModelTests
    {
        // A job that fails on its first run and completes on the next.
        class FlakyJob : PublishingJobImp
        {
            public int Runs;
            protected override void DoWorkInternal()
            {
                // Interlocked keeps the count exact even when the work runs on a worker thread;
                // only the first increment returns 1, so only that run throws.
                if (Interlocked.Increment(ref Runs) == 1)
                    throw new InvalidOperationException("first run fails");
                Progress = 1;
            }
        }

        [Fact]
        public void AFailedJobCanBeResumedUntilItCompletes()
        {
            var job = new FlakyJob();
            var viewModel = new PublishingJobViewModel { PublishingJob = job };
            var ended = new AutoResetEvent(false);
            job.BackgroundWorkFailed += w => ended.Set();
            job.BackgroundWorkCompleted += w => ended.Set();

            viewModel.Resume();
            Assert.True(ended.WaitOne(5000));
            Assert.Equal(BackgroundWorkerState.Error, viewModel.State);
            Assert.True(viewModel.CanResume);

            viewModel.Resume();
            Assert.True(ended.WaitOne(5000));
            Assert.Equal(BackgroundWorkerState.Completed, viewModel.State);
            Assert.False(viewModel.CanResume);
            // A third Resume after completion must not run the job again, so Runs stays at 2.
            viewModel.Resume();
            Assert.Equal(2, job.Runs);
        }
    }
}
