/*
 * Runs BackgroundWorker subclasses synchronously through Run and checks the end State, Progress,
 * Error and completion events for each outcome. The outcomes are retries that succeed, retries
 * that run out, a failure that is not retried, cancellation, and waiting for an asynchronous
 * response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class BackgroundWorkerTests
    {
        /// <summary>
        /// Each call of the retried action counts one attempt and throws Failure until
        /// FailuresBeforeSuccess attempts have failed. A hook then runs before the cancellation
        /// check, and Progress becomes 1 only if the work gets past that check.
        /// </summary>
        class Job : BackgroundWorker
        {
            public int Attempts;
            public int FailuresBeforeSuccess;
            public Func<Exception> Failure = () => new IOException("network");
            public Action BeforeCheck;

            protected override void DoWorkInternal()
            {
                // Both predicates accept only IOException, and 3 caps the attempts, as the tests
                // show. Any other exception leaves at once without a retry.
                RetryOnExceptionType(() =>
                {
                    Attempts++;
                    if (Attempts <= FailuresBeforeSuccess)
                        throw Failure();
                }, e => e is IOException, e => e is IOException, 3);
                if (BeforeCheck != null)
                    BeforeCheck();
                CheckUserRequest();
                Progress = 1;
            }
        }

        static List<string> Track(Job job)
        {
            List<string> events = new List<string>();
            job.BackgroundWorkCompleted += w => events.Add("completed");
            job.BackgroundWorkFailed += w => events.Add("failed");
            return events;
        }

        [Fact]
        public void RetriesRetryableFailuresThenCompletes()
        {
            // With 2 failures allowed and 3 attempts: attempts 1 and 2 throw, attempt 3 succeeds.
            // The work finishes, so only the completed event fires.
            Job job = new Job { FailuresBeforeSuccess = 2, WaitRetryTimeOut = 0 };
            List<string> events = Track(job);
            job.Run();
            Assert.Equal(3, job.Attempts);
            Assert.Equal(BackgroundWorkerState.Completed, job.State);
            Assert.Equal(1, job.Progress);
            Assert.Equal(new[] { "completed" }, events);
        }

        [Theory]
        [InlineData(false, 3, BackgroundWorkerState.Interrupted)]
        [InlineData(true, 1, BackgroundWorkerState.Error)]
        public void GivesUpAfterTheLastAttemptOrAtOnceOnOtherFailures(bool otherFailure, int attempts, BackgroundWorkerState end)
        {
            // Five failures outlast the 3 attempts. A repeated IOException stops after attempt 3
            // in Interrupted. InvalidOperationException fails the first predicate, so it stops
            // after 1 attempt in Error. Both cases set Error and fire only the failed event.
            Job job = new Job { FailuresBeforeSuccess = 5, WaitRetryTimeOut = 0 };
            if (otherFailure)
                job.Failure = () => new InvalidOperationException("bug");
            List<string> events = Track(job);
            job.Run();
            Assert.Equal(attempts, job.Attempts);
            Assert.Equal(end, job.State);
            Assert.NotNull(job.Error);
            Assert.Equal(new[] { "failed" }, events);
        }

        [Fact]
        public void CancelStopsTheWorkAtTheNextCheck()
        {
            Job job = new Job();
            // Cancel runs after the retried action succeeds and just before CheckUserRequest, so
            // the check stops the work before Progress is set. Neither the completed nor the
            // failed event fires.
            job.BeforeCheck = job.Cancel;
            List<string> events = Track(job);
            job.Run();
            Assert.Equal(BackgroundWorkerState.Cancelled, job.State);
            Assert.Equal(0, job.Progress);
            Assert.Empty(events);
        }

        class AsyncCallJob : BackgroundWorker
        {
            public Action StartCall;
            public bool Responded;

            /// <summary>
            /// Resetting comes before StartCall, so an acknowledgment that arrives before the wait
            /// begins is not wiped out. Responded is set only if the wait returns normally.
            /// </summary>
            protected override void DoWorkInternal()
            {
                ResetAsyncCallResponse();
                StartCall();
                WaitAsyncCallResponse(true);
                Responded = true;
            }

            public void Respond() { AcknowledgeAsyncCallResponse(); }
        }

        [Fact]
        public void WaitsForTheAsynchronousResponseUnlessCancelled()
        {
            AsyncCallJob job = new AsyncCallJob();
            // The response comes from a thread-pool thread 50 ms later, while Run is blocked in
            // the wait.
            job.StartCall = () => System.Threading.Tasks.Task.Delay(50).ContinueWith(t => job.Respond());
            job.Run();
            Assert.True(job.Responded);
            Assert.Equal(BackgroundWorkerState.Completed, job.State);

            AsyncCallJob cancelled = new AsyncCallJob();
            // Cancelling instead of responding ends the wait without reaching Responded, and the
            // job ends Cancelled.
            cancelled.StartCall = () => System.Threading.Tasks.Task.Delay(50).ContinueWith(t => cancelled.Cancel());
            cancelled.Run();
            Assert.False(cancelled.Responded);
            Assert.Equal(BackgroundWorkerState.Cancelled, cancelled.State);
        }
    }
}
