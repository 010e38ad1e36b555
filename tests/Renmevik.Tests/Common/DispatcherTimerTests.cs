/*
 * Checks the timers that run work on the shared UI dispatcher: a one-shot timer where each new
 * request replaces the pending one, a repeating interval timer, and a plain DispatcherTimer. Each
 * must stop ticking once cancelled or stopped.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Renmevik.Common;
using Xunit;

namespace Renmevik.Tests.Common
{
    public class DispatcherTimerTests
    {
        [Fact]
        public void LastActionTimerRunsOnlyTheLastRequestOnTheUIThread()
        {
            LastActionDispatcherTimer timer = new LastActionDispatcherTimer();
            List<string> ran = new List<string>();
            bool onUIThread = false;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // The second request replaces the first before its 300 ms pass, so only "second"
                // runs, and it runs on the dispatcher thread.
                timer.TimedInvoke(300, () => ran.Add("first"));
                timer.TimedInvoke(30, () => { ran.Add("second"); onUIThread = ExtendedDispatcher.Dispatcher.CheckAccess(); done.Set(); });
                Assert.True(done.Wait(5000));
            }
            // Waiting 500 ms, longer than the first request's 300 ms, shows the replaced action
            // never runs late.
            Thread.Sleep(500);
            Assert.Equal(new[] { "second" }, ran);
            Assert.True(onUIThread);

            timer.TimedInvoke(300, () => ran.Add("cancelled"));
            // Cancel drops the pending action, so the list still holds only "second".
            timer.Cancel();
            Thread.Sleep(500);
            Assert.Single(ran);
        }

        [Fact]
        public void IntervalTimerRepeatsUntilCancelled()
        {
            int ticks = 0;
            using (CountdownEvent three = new CountdownEvent(3))
            {
                IntervalDispatcherTimer timer = new IntervalDispatcherTimer(10, () => { ticks++; if (!three.IsSet) three.Signal(); });
                Assert.True(three.Wait(5000));
                // Cancel runs on the dispatcher thread, where ticks run, so the count read
                // afterwards is final. The 100 ms sleep shows that no further tick arrives.
                ExtendedDispatcher.Dispatcher.Invoke(timer.Cancel);
            }
            int atCancel = ticks;
            Thread.Sleep(100);
            Assert.Equal(atCancel, ticks);
        }

        [Fact]
        public void DispatcherTimerTicksWhileEnabled()
        {
            DispatcherTimer timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(10);
            int ticks = 0;
            using (CountdownEvent two = new CountdownEvent(2))
            {
                timer.Tick += (s, e) => { ticks++; if (!two.IsSet) two.Signal(); };
                timer.Start();
                Assert.True(timer.IsEnabled);
                Assert.True(two.Wait(5000));
                // Stop is also called on the dispatcher. IsEnabled turns false, and the count
                // stays where it was at the stop.
                ExtendedDispatcher.Dispatcher.Invoke(timer.Stop);
            }
            Assert.False(timer.IsEnabled);
            int atStop = ticks;
            Thread.Sleep(100);
            Assert.Equal(atStop, ticks);
        }
    }
}
